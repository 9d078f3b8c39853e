using UnityEngine;

/// <summary>
/// One row of the hired-unit roster (lobby pool index 1). It holds the unit's saved values as
/// csMercManager sets them and shows them on the row; the manager saves, the row only mirrors.
/// </summary>
public class csMercTemplate : MonoBehaviour
{
	[SerializeField]
	UILabel lvLbl, wpLvLbl, statLbl, traitLbl;
	[SerializeField]
	UISprite iconSpr, weaponSpr;
	[SerializeField]
	GameObject[] starGos;

	int id, level, cls, star, wpSprite, wpLevel, wpStar;
	int ring, neck, ring2, medal, potion;
	float hp, atk, def, lck, wpAtk, wpDef;
	string[] traits;

	public Transform MrcTf { get { return transform; } }

	public void SetID(int i) { id = i; }
	public int GetID() { return id; }

	public void SetLevel(int l) { level = l; }
	public int GetLevel() { return level; }

	public void SetClass(int c) { cls = c; }
	public int GetClass() { return cls; }

	/// <summary>
	/// As in csDeployTemplate: a star below 0 means the class has none of its own, so the unit's
	/// saved CHARA_STAR is used. SetID must come first.
	/// </summary>
	public void SetStar(int s)
	{
		if (s < (int)StarEvent.Non)
		{
			s = csData.Inst.GetInt(csWords.CHARA_STAR + id);
		}
		star = s;
	}
	public int GetStar() { return star; }

	public void SetWeaponSprite(int w) { wpSprite = w; }
	public int GetWeaponSprite() { return wpSprite; }

	public void SetWeaponLevel(int l) { wpLevel = l; }
	public int GetWeaponLevel() { return wpLevel; }

	public void SetWeaponStar(int s) { wpStar = s; }
	public int GetWeaponStar() { return wpStar; }

	/// <summary>
	/// Item ids as saved (1-based, 0 = empty slot).
	/// </summary>
	public void SetEquipmentStat(int r, int n, int r2, int m, int p)
	{
		ring = r;
		neck = n;
		ring2 = r2;
		medal = m;
		potion = p;
	}

	/// <summary>
	/// Reads the unit's saved trait list ('/'-joined ids) as names; an empty save gives none.
	/// </summary>
	public void SetTraits()
	{
		string key = csData.Inst.GetString(csWords.TRAIT + id);
		traits = (key == string.Empty) ? new string[0] : csInfo.Inst.GetTraitString(key.Split('/'));
	}

	public void SetWeaponStat(float a, float d)
	{
		wpAtk = a;
		wpDef = d;
	}

	public void SetCharaStat(float h, float a, float d, float l)
	{
		hp = h;
		atk = a;
		def = d;
		lck = l;
	}

	/// <summary>
	/// {hp, atk, def, lck, weapon atk, weapon def} exactly as saved, as a fresh array the caller may
	/// change and save back.
	/// </summary>
	public float[] GetTrueStats()
	{
		return new float[] { hp, atk, def, lck, wpAtk, wpDef };
	}

	/// <summary>
	/// The true stats with the equipment added (AddEquipment).
	/// </summary>
	public float[] GetDisplayedStats()
	{
		float[] s = GetTrueStats();
		AddEquipment(s, ring, neck, ring2, medal, potion);
		return s;
	}

	/// <summary>
	/// The equipment's bonus on {hp, atk, def, lck, ...}, for the roster and for csStat in battle.
	/// Each item adds its own id: both rings to attack, the necklace to defence, the medal to luck,
	/// and the potion ten times its id to HP. So ring 3 and ring 5 on 10 attack show 18.
	/// </summary>
	public static void AddEquipment(float[] s, int ring, int neck, int ring2, int medal, int potion)
	{
		s[0] += potion * 10;
		s[1] += ring + ring2;
		s[2] += neck;
		s[3] += medal;
	}

	/// <summary>
	/// Shows level, class icon, stars, weapon, the displayed stats and the traits on the row.
	/// </summary>
	public void SetDisplay()
	{
		lvLbl.text = csWords.lvStr + level;
		iconSpr.spriteName = csWords.clsStr + cls;
		for (int i = 0; i < starGos.Length; i++)
		{
			starGos[i].SetActive(i < star);
		}
		weaponSpr.spriteName = csWords.wpnStr + wpSprite;
		wpLvLbl.text = csWords.lvStr + wpLevel;

		float[] s = GetDisplayedStats();
		statLbl.text = csInfo.Inst.GetHPLetter() + s[0].ToString("0") + " " + csInfo.Inst.GetATLetter() + s[1].ToString("0") + " " + csInfo.Inst.GetDFLetter() + s[2].ToString("0") + " " + csInfo.Inst.GetLKLetter() + s[3].ToString("0");
		traitLbl.text = string.Join(", ", traits);
	}
}
