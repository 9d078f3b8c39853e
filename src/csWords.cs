/// <summary>
/// Save keys and name parts. Keys that take an id appended end in '_' so that no key plus id can
/// spell another key plus id ("RING_" + 25 and "RINGB_" + 5 stay apart).
/// </summary>
public static class csWords
{
	// name parts
	public const string clsStr = "ch_";				// class sprite: ch_ + class
	public const string wpnStr = "w_";				// weapon sprite and prefab: w_ + sprite
	public const string lvStr = "Lv.";
	public const string ani = "_ani";				// animation clip: id + _ani
	public const string APP_HOMEPAGE = "http://studio-site.example/game";

	// player
	public const string GOLD = "GOLD";
	public const string MAX_CHAR = "MAX_CHAR";
	public const string CLEAR_STAGE = "CLEAR_STAGE";	// tens = chapter, units = stages open
	public const string SPECIAL_CLEAR = "SPECIAL_CLEAR";
	public const string EVENT = "EVENT";
	public const string SPECIAL_EVENT = "SPECIAL_EVENT";
	public const string SAVE_QUEEN = "SAVE_QUEEN";
	public const string ENDING = "ENDING";
	public const string IS_THERE_KING = "IS_THERE_KING";
	public const string TUTORIAL_COMPLETE = "TUTORIAL_COMPLETE";
	public const string DUNGEON_KEY = "DUNGEON_KEY";

	// settings
	public const string SFX = "SFX";
	public const string MUSIC = "MUSIC";
	public const string BLOCK_DIR = "BLOCK_DIR";
	public const string NEVER_SHOW_AGAIN = "NEVER_SHOW_AGAIN";
	public const string AD_BANNER_REMOVED = "AD_BANNER_REMOVED";
	public const string AD_POPUP_REMOVED = "AD_POPUP_REMOVED";

	// totals
	public const string KILL = "KILL";
	public const string DEATH = "DEATH";
	public const string TOTAL_TAP = "TOTAL_TAP";
	public const string SUCCESS_TAP = "SUCCESS_TAP";
	public const string HIGHEST = "HIGHEST";

	// + unit id (1..MaxChar)
	public const string TRUE_ID = "TRUE_ID_";			// 1 = the slot holds a unit
	public const string CLASS = "CLASS_";
	public const string LEVEL = "LEVEL_";
	public const string CHARA_STAR = "STAR_";
	public const string HP = "HP_";
	public const string ATK = "ATK_";
	public const string DEF = "DEF_";
	public const string LCK = "LCK_";
	public const string TRAIT = "TRAIT_";				// trait ids joined by '/'
	public const string WEAPON_SPRITE = "W_SPRITE_";
	public const string WEAPON_LEVEL = "W_LEVEL_";
	public const string WEAPON_ATK = "W_ATK_";
	public const string WEAPON_DEF = "W_DEF_";
	public const string WEAPON_TRAIT = "W_TRAIT_";
	public const string RING = "RING_";				// equipped item id, 0 = none
	public const string RING2 = "RINGB_";
	public const string NECKLACE = "NECK_";
	public const string MEDAL = "MEDAL_";
	public const string POTION = "POTION_";

	// + deploy slot 0..5: the unit id placed there
	public const string LOCATION = "LOC_";

	// + item id: the count owned
	public const string MISC_QUANT = "MISCQ_";		// 0..8 resources, 9..17 jewels, 18 rabbit foot
	public const string RING_QUANT = "RINGQ_";
	public const string NECK_QUANT = "NECKQ_";
	public const string MEDA_QUANT = "MEDAQ_";
	public const string POTI_QUANT = "POTIQ_";
	public const string SCRO_QUANT = "SCROQ_";

	// + class: 1 once found
	public const string CLASS_DISCV = "CLASS_DISCV_";
	public const string SKILL_DISCV = "SKILL_DISCV_";

	// + medal id: 1 once granted for the kill total
	public const string MEDAL_GOT = "MEDAL_GOT_";

	// + dungeon hero class: stages cleared
	public const string DUNGEON_CLEAR_STAGE = "DUNGEON_CLEAR_";
}
