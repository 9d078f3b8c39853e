/*
 * Collects chest drops during a battle and pays them out at the end. CreateTreasure rolls whether
 * a wave yields a chest, shows a pooled chest and stores a separate loot roll for it.
 * TreasureResult turns each stored roll into gold, runes, jewels, scrolls or equipment, depending
 * on stage and chapter, and fills the per-kind lists. DisplayTreasure then shows every entry in
 * the shared slot arrays and adds it to the csData counts. Stages 2 and 6 use their own spawn and
 * loot odds.
 */
using UnityEngine;

public class csTreasureManager : MonoBehaviour 
{
	static csTreasureManager inst;
	/// <summary>
	/// Resolved with a scene search on first use and cached afterwards; while no instance exists it
	/// returns null.
	/// </summary>
	public static csTreasureManager Inst 
	{
		get 
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csTreasureManager> ();
			}
			return inst;
		}
	}

	public UISprite[] treasureSprs;
	public UILabel[] treasureLbls;

	/// <summary>
	/// Holds one loot roll in [0, 1] per spawned chest, drawn apart from the chest's spawn roll so
	/// every band in TreasureResult can come up.
	/// </summary>
	BetterList<float> treasureNums = new BetterList<float> ();

	/// <summary>
	/// golds only counts gold drops, each entry being -1, and the amounts sit in goldQuant at the
	/// same index; runeQuant pairs with runes the same way.
	/// </summary>
	BetterList<int> golds = new BetterList<int>();
	BetterList<int> rings = new BetterList<int>();
	BetterList<int> necks = new BetterList<int>();
	BetterList<int> potis = new BetterList<int>();
	BetterList<int> jewels = new BetterList<int>();
	BetterList<int> runes = new BetterList<int>();
	BetterList<int> scrolls = new BetterList<int>();
	BetterList<int> goldQuant = new BetterList<int>();
	BetterList<int> runeQuant = new BetterList<int>();

	public void TreasureResult ()
	{
		foreach (float chestPer in treasureNums)
		{
			// Stages 2 and 6 give 40% item, 30% gold and 30% runes; other stages give 15% scroll,
			// 35% item, 30% gold and 20% runes.
			if (csData.Inst.Stage == 2 || csData.Inst.Stage == 6)
			{
				if (chestPer < 0.4f)
				{
					// From chapter 9 on, 5% of item rolls become a jewel id from 9 to 18 instead.
					if (csData.Inst.Chapter < 9)
					{
						RootItem();
					}
					else
					{
						float chance = Random.Range (0f, 1f);
						if (chance < 0.95f) 
						{
							RootItem ();
						}
						else
						{
							int a = Random.Range(9, 19);
							jewels.Add(a);
						}
					}
				}
				else if (chestPer < 0.7f)
				{
					golds.Add(-1);
					// Gold is drawn from 50*chapter + 20*stage + 10*wave up to just under
					// 100*(chapter+1) + 30*stage + 15*wave; chapter 2, stage 3, wave 4 gives 200
					// to 449.
					goldQuant.Add(Random.Range (50 * csData.Inst.Chapter + csData.Inst.Stage * 20 + csBattleManager.Inst.Wave * 10, 100 * (csData.Inst.Chapter + 1) + csData.Inst.Stage * 30 + csBattleManager.Inst.Wave * 15));
				}
				else 
				{
					runes.Add (GetRuneType ());
					// The stage bonus is truncated, so stage 2 adds 1 and stage 6 adds 3.
					runeQuant.Add (GetItemQuant () + (int) (csData.Inst.Stage * 0.5f));
				}
			}
			else
			{
				if (chestPer < 0.15)
				{
					// The upper bound is NumberOfScroll + 1 and the int range excludes it, so
					// scroll ids run from 0 to NumberOfScroll.
					scrolls.Add (Random.Range(0, csData.Inst.NumberOfScroll + 1));
				}
				else if (chestPer < 0.5f)
				{
					RootItem();
				}
				else if (chestPer < 0.8f)
				{
					golds.Add(-1);
					goldQuant.Add(Random.Range (50 * csData.Inst.Chapter + csData.Inst.Stage * 20 + csBattleManager.Inst.Wave * 10, 100 * (csData.Inst.Chapter + 1) + csData.Inst.Stage * 30 + csBattleManager.Inst.Wave * 15));
				}
				else 
				{
					runes.Add (GetRuneType ());
					runeQuant.Add (GetItemQuant ());
				}
			}
		}
		DisplayTreasure ();
	}

	/// <summary>
	/// Writes rewards into treasureSprs and treasureLbls in the order gold, runes, jewels, rings,
	/// necklaces, potions, scrolls through the shared index j. Both arrays therefore need at least
	/// as many slots as there are rewards in total. Each reward is added to its stored count as it
	/// is shown.
	/// </summary>
	void DisplayTreasure ()
	{
		int j = 0;
		for (int i = 0; i < golds.size; i++)
		{
			treasureSprs[j].spriteName = "gold";
			treasureLbls[j].text = goldQuant[i].ToString();
			// Gold is added to the in-memory total for each drop and saved once, at the end.
			csData.Inst.Gold += goldQuant[i];
			j++;
		}
		
		for (int i = 0; i < runes.size; i++)
		{
			treasureSprs[j].spriteName = "misc" + runes[i];
			treasureLbls[j].text = runeQuant[i].ToString();
			int _t = csData.Inst.GetInt(csWords.MISC_QUANT + runes[i]);
			_t += runeQuant[i];
			csData.Inst.Set(csWords.MISC_QUANT + runes[i], _t);
			j++;
		}

		for (int i = 0; i < jewels.size; i++)
		{
			treasureSprs[j].spriteName = "misc" + jewels[i];
			treasureLbls[j].text = "1";
			int _t = csData.Inst.GetInt(csWords.MISC_QUANT + jewels[i]);
			_t++;
			csData.Inst.Set(csWords.MISC_QUANT + jewels[i], _t);
			j++;
		}
		
		for (int i = 0; i < rings.size; i++)
		{
			// Ring, necklace and potion ids are stored as drawn, while their sprite names use the
			// id minus one.
			treasureSprs[j].spriteName = "ring" + (rings[i] - 1);
			treasureLbls[j].text = "1";
			int _t = csData.Inst.GetInt(csWords.RING_QUANT + rings[i]);
			_t ++;
			csData.Inst.Set(csWords.RING_QUANT + rings[i], _t);
			j++;
		}
		
		for (int i = 0; i < necks.size; i++)
		{
			treasureSprs[j].spriteName = "neck" + (necks[i] - 1);
			treasureLbls[j].text = "1";
			int _t = csData.Inst.GetInt(csWords.NECK_QUANT + necks[i]);
			_t ++;
			csData.Inst.Set(csWords.NECK_QUANT + necks[i], _t);
			j++;
		}

		for (int i = 0; i < potis.size; i++)
		{
			treasureSprs[j].spriteName = "poti" + (potis[i] - 1);
			treasureLbls[j].text = "1";
			int _t = csData.Inst.GetInt(csWords.POTI_QUANT + potis[i]);
			_t ++;
			csData.Inst.Set(csWords.POTI_QUANT + potis[i], _t);
			j++;
		}

		for (int i = 0; i < scrolls.size; i++)
		{
			treasureSprs[j].spriteName = "scroll";
			treasureLbls[j].text = "1";
			int _t = csData.Inst.GetInt(csWords.SCRO_QUANT + scrolls[i]);
			_t ++;
			csData.Inst.Set(csWords.SCRO_QUANT + scrolls[i], _t);
			j++;
		}
		
		csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
	}

	/// <summary>
	/// Stages 2 and 6 spawn a chest 70% of the time and other stages 65%. Each spawned chest gets
	/// its loot roll stored for TreasureResult.
	/// </summary>
	public void CreateTreasure (int wave)
	{
		float chestPercent = Random.Range (0f, 1f);

		if (csData.Inst.Stage == 2 || csData.Inst.Stage == 6)
		{
			if (chestPercent < 0.3f)
			{
				return;
			}
			else
			{
				ChestPop();
				treasureNums.Add (Random.Range (0f, 1f));
			}
		}
		else
		{
			if (chestPercent < 0.35f)
				return;

			ChestPop();
			treasureNums.Add (Random.Range (0f, 1f));
		}
	}

	void ChestPop ()
	{
		// The chest comes from the shared object pool and is placed at a fixed grid position.
		Transform cachedChest = csObjectPool.Inst.GetObj (6);
		cachedChest.position = csGrid.Inst.GridVecs[8];
		cachedChest.gameObject.SetActive(true);
	}

	/// <summary>
	/// Chooses an equipment drop by chapter. Chapter 0 gives runes instead, and each band after it
	/// unlocks one more tier: 1-5, 6-11, 12-17, 18-23 and 24 on. Within a band the item is a ring
	/// 50% of the time, a necklace 25% and a potion 25%.
	/// </summary>
	void RootItem ()
	{
		float chance = Random.Range (0f, 1f);
		
		if (csData.Inst.Chapter < 1)
		{
			runes.Add (GetRuneType ());
			runeQuant.Add (GetItemQuant ());
		}
		else if (csData.Inst.Chapter >= 1 && csData.Inst.Chapter < 6)
		{
			if (chance < 0.5f)
			{
				Drop1EquipItem (ref rings);
			}
			else if (chance < 0.75f)
			{
				Drop1EquipItem (ref necks);
			}
			else
			{
				Drop1EquipItem (ref potis);
			}
		}
		else if (csData.Inst.Chapter >= 6 && csData.Inst.Chapter < 12)
		{
			if (chance < 0.5f)
			{
				Drop2EquipItem (ref rings);
			}
			else if (chance < 0.75f)
			{
				Drop2EquipItem (ref necks);
			}
			else
			{
				Drop2EquipItem (ref potis);
			}
		}
		else if (csData.Inst.Chapter >= 12 && csData.Inst.Chapter < 18)
		{
			if (chance < 0.5f)
			{
				Drop3EquipItem (ref rings);
			}
			else if (chance < 0.75f)
			{
				Drop3EquipItem (ref necks);
			}
			else
			{
				Drop3EquipItem (ref potis);
			}
		}
		else if (csData.Inst.Chapter >= 18 && csData.Inst.Chapter < 24)
		{
			if (chance < 0.5f)
			{
				Drop4EquipItem (ref rings);
			}
			else if (chance < 0.75f)
			{
				Drop4EquipItem (ref necks);
			}
			else
			{
				Drop4EquipItem (ref potis);
			}
		}
		else
		{
			if (chance < 0.5f)
			{
				Drop5EquipItem (ref rings);
			}
			else if (chance < 0.75f)
			{
				Drop5EquipItem (ref necks);
			}
			else
			{
				Drop5EquipItem (ref potis);
			}
		}
	}

	/// <summary>
	/// Each DropN draws an id from one of EQUIP0 up to EQUIP(N-1); the int Random.Range excludes
	/// the second bound of each pair.
	/// </summary>
	void Drop1EquipItem (ref BetterList<int> intList)
	{
		float chance = Random.Range (0f, 1f);
		intList.Add (Random.Range (csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
	}

	/// <summary>
	/// 90% EQUIP0, 10% EQUIP1.
	/// </summary>
	void Drop2EquipItem (ref BetterList<int> intList)
	{
		float chance = Random.Range (0f, 1f);

		if (chance < 0.9)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
		}
		else
		{
			intList.Add(Random.Range (csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
		}
	}

	/// <summary>
	/// 70% EQUIP0, 20% EQUIP1, 10% EQUIP2.
	/// </summary>
	void Drop3EquipItem (ref BetterList<int> intList)
	{
		float chance = Random.Range (0f, 1f);

		if (chance < 0.7)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
		}
		else if (chance < 0.9)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
		}
		else
		{
			intList.Add(Random.Range (csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
		}
	}

	/// <summary>
	/// 45.1%, 31.6%, 18.3% and 5% for EQUIP0 to EQUIP3.
	/// </summary>
	void Drop4EquipItem (ref BetterList<int> intList)
	{
		float chance = Random.Range (0f, 1f);

		if (chance < 0.451)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
		}
		else if (chance < 0.767)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
		}
		else if (chance < 0.95)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
		}
		else
		{
			intList.Add(Random.Range (csData.Inst.EQUIP3[0], csData.Inst.EQUIP3[1]));
		}
	}

	/// <summary>
	/// 39%, 29.5%, 20%, 10.5% and 1% for EQUIP0 to EQUIP4.
	/// </summary>
	void Drop5EquipItem (ref BetterList<int> intList)
	{
		float chance = Random.Range (0f, 1f);
		
		if (chance < 0.39)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
		}
		else if (chance < 0.685)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
		}
		else if (chance < 0.885)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
		}
		else if (chance < 0.99)
		{
			intList.Add(Random.Range (csData.Inst.EQUIP3[0], csData.Inst.EQUIP3[1]));
		}
		else
		{
			intList.Add(Random.Range (csData.Inst.EQUIP4[0], csData.Inst.EQUIP4[1]));
		}
	}

	/// <summary>
	/// Chapter n allows rune types 0 to n, capped at 8, and chapters above 8 or below 0 use the
	/// chapter 8 table. Chapter 2, for example, gives 60% type 0, 30% type 1 and 10% type 2.
	/// </summary>
	int GetRuneType ()
	{
		float chance = Random.Range (0f, 1f);
		switch (csData.Inst.Chapter)
		{
		case 0:
			return 0;

		case 1:
			if (chance < 0.8) return 0;
			return 1;

		case 2:
			if (chance < 0.6) return 0;
			if (chance < 0.9) return 1;
			return 2;

		case 3:
			if (chance < 0.4) return 0;
			if (chance < 0.7) return 1;
			if (chance < 0.9) return 2;
			return 3;

		case 4:
			if (chance < 0.39) return 0;
			if (chance < 0.685) return 1;
			if (chance < 0.885) return 2;
			if (chance < 0.99) return 3;
			return 4;

		case 5:
			if (chance < 0.33) return 0;
			if (chance < 0.59) return 1;
			if (chance < 0.787) return 2;
			if (chance < 0.921) return 3;
			if (chance < 0.992) return 4;
			return 5;

		case 6:
			if (chance < 0.289) return 0;
			if (chance < 0.52) return 1;
			if (chance < 0.706) return 2;
			if (chance < 0.847) return 3;
			if (chance < 0.943) return 4;
			if (chance < 0.994) return 5;
			return 6;

		case 7:
			if (chance < 0.258) return 0;
			if (chance < 0.466) return 1;
			if (chance < 0.64) return 2;
			if (chance < 0.78) return 3;
			if (chance < 0.886) return 4;
			if (chance < 0.958) return 5;
			if (chance < 0.996) return 6;
			return 7;
			
		case 8:
			if (chance < 0.228) return 0;
			if (chance < 0.419) return 1;
			if (chance < 0.583) return 2;
			if (chance < 0.72) return 3;
			if (chance < 0.83) return 4;
			if (chance < 0.913) return 5;
			if (chance < 0.969) return 6;
			if (chance < 0.998) return 7;
			return 8;

		default:
			if (chance < 0.228) return 0;
			if (chance < 0.419) return 1;
			if (chance < 0.583) return 2;
			if (chance < 0.72) return 3;
			if (chance < 0.83) return 4;
			if (chance < 0.913) return 5;
			if (chance < 0.969) return 6;
			if (chance < 0.998) return 7;
			return 8;
		}
	}

	/// <summary>
	/// Returns 3 with 60% chance, 4 with 30% and 5 with 10%.
	/// </summary>
	int GetItemQuant ()
	{
		float chance = Random.Range (0f, 1f);

		if (chance < 0.6f)
			return 3;
		if (chance < 0.9f)
			return 4;
		return 5;
	}
}
