using UnityEngine;

/// <summary>
/// A unit's fighting numbers: a hired unit's saved stats with its weapon, or a row of the enemy
/// tables. HP is the live value that falls as the unit is hit.
/// </summary>
public class csStat : MonoBehaviour
{
	int hp;
	int atk;
	int def;
	int lck;
	int gold;

	public int HP { get { return hp; } set { hp = value; } }
	public int ATK { get { return atk; } }
	public int DEF { get { return def; } }
	public int Gold { get { return gold; } }

	/// <summary>
	/// A hired unit (id 1..MaxChar): saved HP, ATK, DEF and LCK, the weapon adding to ATK and DEF,
	/// and the equipped items as the roster shows them (csMercTemplate.AddEquipment).
	/// </summary>
	public void SetStat(int id)
	{
		float[] s = { csData.Inst.GetFloat(csWords.HP + id), csData.Inst.GetFloat(csWords.ATK + id) + csData.Inst.GetFloat(csWords.WEAPON_ATK + id),
			csData.Inst.GetFloat(csWords.DEF + id) + csData.Inst.GetFloat(csWords.WEAPON_DEF + id), csData.Inst.GetFloat(csWords.LCK + id) };
		csMercTemplate.AddEquipment(s, csData.Inst.GetInt(csWords.RING + id), csData.Inst.GetInt(csWords.NECKLACE + id), csData.Inst.GetInt(csWords.RING2 + id), csData.Inst.GetInt(csWords.MEDAL + id), csData.Inst.GetInt(csWords.POTION + id));
		hp = Mathf.FloorToInt(s[0]);
		atk = Mathf.FloorToInt(s[1]);
		def = Mathf.FloorToInt(s[2]);
		lck = Mathf.FloorToInt(s[3]);
		gold = 0;
	}

	/// <summary>
	/// An enemy row. Only hp, atk, def, lck and gold take part in the fight; the status and attack
	/// kinds are carried by the table but used by nothing.
	/// </summary>
	public void SetStat(int hp, int atk, int def, int lck, int gold, int sleep, int paral, int berser, float addDmg, float cri, float heal, float poison, float bleed, int douatk, int rowatk, int colatk, int ignatk, int vnpatk, int trhatk, int excatk, int gutatk, int allatk)
	{
		this.hp = hp;
		this.atk = atk;
		this.def = def;
		this.lck = lck;
		this.gold = gold;
	}

	/// <summary>
	/// A boss row: the first 17 fields, gold before lck.
	/// </summary>
	public void SetStat(int hp, int atk, int def, int gold, int lck, int sleep, int paral, int berser, float addDmg, float cri, float heal, float poison, float bleed, int douatk, int rowatk, int colatk, int ignatk)
	{
		this.hp = hp;
		this.atk = atk;
		this.def = def;
		this.gold = gold;
		this.lck = lck;
	}
}
