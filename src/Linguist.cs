using UnityEngine;

public enum LanguageUID
{
	ENGLISH = 0,
	KOREAN,
}

/// <summary>
/// Ids of the texts GetString gives: lobby messages and the csLocalize captions.
/// </summary>
public enum StringUID
{
	INFO_DEPLOY,
	INFO_GEM,
	INFO_GOLD,
	INFO_KEY,
	INFO_RABBITFOOT,
	INFO_RESOURCE,
	MAXUNIT,
	START,
	HIRE,
	BACK,
}

/// <summary>
/// The device language (Korean, else English) and the texts in it.
/// </summary>
public class Linguist
{
	static Linguist inst;
	public static Linguist Inst
	{
		get
		{
			if (inst == null)
			{
				inst = new Linguist();
			}
			return inst;
		}
	}

	public LanguageUID currentLanguage
	{
		get { return Application.systemLanguage == SystemLanguage.Korean ? LanguageUID.KOREAN : LanguageUID.ENGLISH; }
	}

	public string GetString(StringUID id)
	{
		bool en = currentLanguage == LanguageUID.ENGLISH;
		switch (id)
		{
		case StringUID.INFO_DEPLOY:
			return en ? "Deploy a unit in every slot" : "모든 자리에 유닛을 배치하세요";
		case StringUID.INFO_GEM:
			return en ? "Not enough gems" : "보석이 부족합니다";
		case StringUID.INFO_GOLD:
			return en ? "Not enough gold" : "골드가 부족합니다";
		case StringUID.INFO_KEY:
			return en ? "Not enough keys" : "열쇠가 부족합니다";
		case StringUID.INFO_RABBITFOOT:
			return en ? "No rabbit's foot left" : "토끼발이 없습니다";
		case StringUID.INFO_RESOURCE:
			return en ? "Not enough resources" : "재료가 부족합니다";
		case StringUID.MAXUNIT:
			return en ? "No room for another unit" : "더 이상 유닛을 둘 자리가 없습니다";
		case StringUID.START:
			return en ? "Start" : "시작";
		case StringUID.HIRE:
			return en ? "Hire" : "고용";
		case StringUID.BACK:
			return en ? "Back" : "뒤로";
		}
		return string.Empty;
	}
}
