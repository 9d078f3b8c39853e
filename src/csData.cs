using System;
using UnityEngine;

/// <summary>
/// The save (PlayerPrefs) and the state the screens share. Lives through level loads; a fresh
/// instance (first use, or after the engine was reset) loads the save, and starts a new game when
/// there is none.
/// </summary>
public class csData : MonoBehaviour
{
	static csData inst;
	public static csData Inst
	{
		get
		{
			if (inst == null)
			{
				GameObject go = new GameObject("csData");
				DontDestroyOnLoad(go);
				inst = go.AddComponent<csData>();
				inst.Load();
			}
			return inst;
		}
	}

	// limits
	public readonly int MaxULevel = 50;				// promotion needs star * 10 levels; the king gets 10 more
	public readonly int MaxLimitUnit = 30;			// roster slots can grow to below this
	public readonly float MaxLimitTime = 0.5f;		// seconds to answer a panel
	public readonly int NumberOfScroll = 9;			// scroll ids 0..9

	// equipment tiers: [min, max) item ids (rings, necklaces and potions alike)
	public readonly int[] EQUIP0 = { 1, 5 };
	public readonly int[] EQUIP1 = { 5, 9 };
	public readonly int[] EQUIP2 = { 9, 13 };
	public readonly int[] EQUIP3 = { 13, 17 };
	public readonly int[] EQUIP4 = { 17, 21 };
	public readonly int[] EQUIP5 = { 21, 25 };

	// kills that grant medals 1..5, once each
	readonly int[] medalKills = { 50, 200, 1000, 5000, 20000 };

	// saved state, loaded by Load
	public int Gold;
	public int Gem;			// the currency service's balance, set by csTapjoy; not saved
	public int MaxChar;
	public bool IsDownward;
	public bool IsSFXMute;
	public bool IsMscMute;
	public int[] Locs = new int[(int)Location.Num];	// unit id per deploy slot, 0 = empty

	// this session's choice
	public int Chapter;
	public int Stage;
	public int Special;
	public bool IsDungeon;
	public bool IsBoss;
	public bool isLobbyEntered;
	public string sceneName = "setting";		// the level "load" goes on to

	string[] enemyRows, bossRows;

	void Load()
	{
		if (!PlayerPrefs.HasKey(csWords.MAX_CHAR))
		{
			NewGame();
		}

		Gold = GetInt(csWords.GOLD);
		MaxChar = GetInt(csWords.MAX_CHAR);
		IsDownward = GetInt(csWords.BLOCK_DIR) == 1;
		IsSFXMute = GetInt(csWords.SFX) == 1;
		IsMscMute = GetInt(csWords.MUSIC) == 1;
		for (int i = 0; i < Locs.Length; i++)
		{
			Locs[i] = GetInt(csWords.LOCATION + i);
		}
	}

	/// <summary>
	/// Six units hired as HireBtn makes them and placed in the six slots, stage 1 open, full
	/// dungeon keys with the key clock started.
	/// </summary>
	void NewGame()
	{
		Set(csWords.GOLD, 1000);
		Set(csWords.MAX_CHAR, 10);
		Set(csWords.CLEAR_STAGE, 1);

		for (int id = 1; id <= 6; id++)
		{
			Set(csWords.TRUE_ID + id, 1);
			Set(csWords.CLASS + id, 0);
			Set(csWords.LEVEL + id, 1);
			Set(csWords.HP + id, 55f);
			Set(csWords.ATK + id, 10f);
			Set(csWords.DEF + id, 3f);
			Set(csWords.LCK + id, 5f);
			Set(csWords.WEAPON_SPRITE + id, UnityEngine.Random.Range(1, 11));
			Set(csWords.WEAPON_LEVEL + id, 1);
			Set(csWords.WEAPON_ATK + id, 5f);
			Set(csWords.WEAPON_DEF + id, 1f);

			Set(csWords.LOCATION + (id - 1), id);
		}

		// as csDungeon.SaveNow writes it
		Set(csWords.DUNGEON_KEY, 10);
		DateTime now = DateTime.Now;
		Set("YEAR", now.Year);
		Set("MONTH", now.Month);
		Set("DAY", now.Day);
		Set("HOUR", now.Hour);
		Set("MINUTE", now.Minute);
		Set("SECOND", now.Second);
	}

	public int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key, 0f);
	}

	public string GetString(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	public bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	public void Set(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public void Set(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public void Set(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public void Set(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public void Delete(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	/// <summary>
	/// The star of a class: 0 → 0, 10..11 → 1, 20..23 → 2, 30..33 → 3, 40..47 → 4, 50..69 → 5.
	/// -1 for the king (-1) and the dungeon heroes (70+), whose star is their own CHARA_STAR.
	/// </summary>
	public int GetStar(int cls)
	{
		if (cls < 0 || cls >= 70)
		{
			return -1;
		}
		if (cls >= 50)
		{
			return 5;
		}
		return cls / 10;
	}

	/// <summary>
	/// Weapon sprites 1..10 are star 1; each upgrade adds 10 to the sprite and one star.
	/// </summary>
	public int GetWeaponStar(int sprite)
	{
		return (sprite - 1) / 10 + 1;
	}

	/// <summary>
	/// Promotion price at a star: "nine resource costs,gold". Resources 0..star cost 2 × (star + 1)
	/// each, gold 500 × (star + 1).
	/// </summary>
	public string GetUnitValue(int star)
	{
		string str = string.Empty;
		for (int i = 0; i < 9; i++)
		{
			str += (i <= star ? 2 * (star + 1) : 0) + ",";
		}
		return str + 500 * (star + 1);
	}

	public int GetUnitLevelUpCost(int lvl)
	{
		return 50 * lvl;
	}

	public int GetWeaponLevelUpCost(int lvl)
	{
		return 30 * lvl;
	}

	/// <summary>
	/// Records the class's skill as found; the skill box lists the classes with SKILL_DISCV + class = 1.
	/// </summary>
	public void DiscoverSkill(int cls)
	{
		Set(csWords.SKILL_DISCV + cls, 1);
	}

	/// <summary>
	/// Grants medal n (one to the stock) once, when the saved kill total reaches its threshold.
	/// </summary>
	public void DiscoverMedal()
	{
		int kill = GetInt(csWords.KILL);
		for (int i = 0; i < medalKills.Length; i++)
		{
			int n = i + 1;
			if (kill >= medalKills[i] && !GetBool(csWords.MEDAL_GOT + n))
			{
				Set(csWords.MEDAL_GOT + n, true);
				Set(csWords.MEDA_QUANT + n, GetInt(csWords.MEDA_QUANT + n) + 1);
			}
		}
	}

	/// <summary>
	/// Enemy row (0..329): hp, atk, def, lck, gold, sleep, paral, berser, addDmg, cri, heal,
	/// poison, bleed, then the nine attack kinds.
	/// </summary>
	public string[] GetEnemyStat(int row)
	{
		if (enemyRows == null)
		{
			enemyRows = ReadRows("EnemyStat");
		}
		return enemyRows[row].Split(',');
	}

	/// <summary>
	/// Special boss row (0..6, Special - 1): the first 17 fields of an enemy row.
	/// </summary>
	public string[] GetSpecialBossStat(int row)
	{
		if (bossRows == null)
		{
			bossRows = ReadRows("SpecialBossStat");
		}
		return bossRows[row].Split(',');
	}

	string[] ReadRows(string file)
	{
		TextAsset ta = Resources.Load<TextAsset>(file);
		return ta.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
	}
}
