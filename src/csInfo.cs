using System;

/// <summary>
/// Fixed game facts: prices, class names and base stats, trait names, today's dungeon hero, and
/// the messages in the current language.
/// </summary>
public class csInfo
{
	static csInfo inst;
	public static csInfo Inst
	{
		get
		{
			if (inst == null)
			{
				inst = new csInfo();
			}
			return inst;
		}
	}

	public readonly string PKGName = "com.examplestudio.tapbattle";

	// gem prices
	public readonly int DungeonKeyPrice = 10;
	public readonly int ExpandPrice = 100;
	public readonly int ResetPriceToSkill = 100;

	bool En { get { return Linguist.Inst.currentLanguage == LanguageUID.ENGLISH; } }

	public int GemValueForChara(int star)
	{
		return 50 * (star + 1);
	}

	public int GemValueForWeapon(int star)
	{
		return 50 * star;
	}

	public string GetHPLetter() { return En ? "HP " : "체력 "; }
	public string GetATLetter() { return En ? "ATK " : "공격 "; }
	public string GetDFLetter() { return En ? "DEF " : "방어 "; }
	public string GetLKLetter() { return En ? "LCK " : "행운 "; }
	public string GetGemLetter() { return En ? " gem" : " 보석"; }
	public string GetGoldLetter() { return En ? " gold" : " 골드"; }

	/// <summary>
	/// Base hp, atk, def, lck of a class, rising with its tier (class / 10): class 0 is the hired
	/// knight's 55, 10, 3, 5.
	/// </summary>
	public float[] GetCharaStats(int cls)
	{
		int tier = cls / 10;
		return new float[] { 55 + 30 * tier, 10 + 5 * tier, 3 + 2 * tier, 5 + tier };
	}

	public string GetClassName(int cls)
	{
		if (cls == 0)
		{
			return En ? "Knight" : "기사";
		}
		if (cls == -1)
		{
			return En ? "King" : "왕";
		}
		return (En ? "Class " : "클래스 ") + cls;
	}

	public string[] GetTraitString(string[] ids)
	{
		string[] strs = new string[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			strs[i] = (En ? "Trait " : "특성 ") + ids[i];
		}
		return strs;
	}

	public string[] GetWeaponTraitString(string[] ids)
	{
		string[] strs = new string[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			strs[i] = (En ? "Skill " : "스킬 ") + ids[i];
		}
		return strs;
	}

	/// <summary>
	/// The dungeon hero of the weekday: Monday 70 .. Sunday 76.
	/// </summary>
	public int TodayOfDungeonID()
	{
		return 70 + ((int)DateTime.Now.DayOfWeek + 6) % 7;
	}

	public string GetInternetReachablilty()
	{
		return En ? "Connect to the internet and try again" : "인터넷에 연결한 뒤 다시 시도해 주세요";
	}

	public string GetReadyToAD()
	{
		return En ? "No video is ready yet. Try again later" : "아직 준비된 영상이 없습니다. 잠시 후 다시 시도해 주세요";
	}

	public string GetGemCheckWord()
	{
		return En ? "Checking your gems..." : "보석을 확인하는 중...";
	}

	public string GetGemFailWord()
	{
		return En ? "Your gems could not be checked. Try again later" : "보석을 확인하지 못했습니다. 잠시 후 다시 시도해 주세요";
	}
}
