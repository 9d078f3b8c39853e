/*
 * Runs the confirm panel that raises a mercenary's weapon one star (state 1) or promotes the
 * mercenary to a new class (state -1). A caller sets the mode with SetState, stores the target
 * with PreSetWeapon or PreSetUnit, fills the icons with SetWeaponSprite or SetUnitSprite, writes
 * the cost with SetValue, then shows box. Transformer pays with resources and gold. GemTransformer
 * instead waits for a remote currency balance, after which GemTransformed pays with gems. Both
 * payment paths save the new star, trait, sprite or class and stats through csData, mirror them
 * onto csMercManager and its cached template, hide the panel and return the lobby to MERC_VIEW.
 */
using UnityEngine;
using System.Collections;

public class csTransformer : MonoBehaviour 
{
	/// <summary>
	/// Index 0 shows the current sprite and index 1 the sprite after the upgrade or promotion.
	/// </summary>
	public UISprite[] changeSprs;
	
	/// <summary>
	/// One label per comma-separated cost given to SetValue; the last label holds the gold cost.
	/// </summary>
	[SerializeField] UILabel[] valueLbls;
	/// <summary>
	/// Backgrounds for the nine resource costs: SetValue resets them to black, and Transformer
	/// tints each one green or red.
	/// </summary>
	[SerializeField] UISprite[] valueSprs;
	[SerializeField] UILabel gemLbl;
	[SerializeField] GameObject box;

	public GameObject Box { get { return box; } }

	/// <summary>
	/// Costs parsed by SetValue. Entries 0 to 8 are resource counts compared with the MISC_QUANT
	/// store and entry 9 is gold, so Transformer needs at least ten entries.
	/// </summary>
	int[] values;
	/// <summary>
	/// star is the level before the step. sprID is the weapon sprite or unit class id that the step
	/// advances from. blessedORcurced is only read on the resource-paid weapon path.
	/// </summary>
	int state = 0,						// 1 weapon upgrade, 0 none, -1 promotion
		star = 0,
		trID = 0,
		sprID = 0,
		blessedORcurced;
	/// <summary>
	/// Six values: 0 to 3 are the unit's HP, attack, defence and luck, and 4 and 5 are weapon
	/// attack and defence, matching the csData keys they are written to.
	/// </summary>
	float[] stats;

	csMercManager mercSc;

	void Awake ()
	{
		// Found once here, and every upgrade path writes through it, so a csMercManager must exist
		// in the scene when this panel wakes.
		mercSc = FindObjectOfType<csMercManager> ();
	}

	public void SetState (int a)
	{
		state = a;
	}

	public void SetWeaponSprite (int a, int b)
	{
		sprID = a;
		// sprID keeps the current id so an upgrade can advance it by ten; b only drives the
		// preview icon.
		changeSprs [0].spriteName = csWords.wpnStr + a;
		changeSprs[1].spriteName = csWords.wpnStr + b;
	}

    public void SetUnitSprite(int a, int b)
    {
        sprID = a;
        changeSprs[0].spriteName = csWords.clsStr + a;
        // A b of -1 shows the sprite named empty instead of a class icon.
        changeSprs[1].spriteName = b == -1 ? "empty" : csWords.clsStr + b;
    }

	public void SetValue (string str)
	{
		// The gem price depends on the current star; with state 0 the gem label is left as it was.
		switch (state) 
		{
		case 1: 
			gemLbl.text = csInfo.Inst.GemValueForWeapon (star) + csInfo.Inst.GetGemLetter ();
			break;

		case -1:
			gemLbl.text = csInfo.Inst.GemValueForChara (star) + csInfo.Inst.GetGemLetter ();
			break;

		}

		// Each part of str must parse as an int or int.Parse throws. With "3,0,500", label 0 shows
		// the owned count over 3 and the last label shows 500 followed by the gold letter.
		string[] ss = str.Split (',');
		values = new int[ss.Length];

		// Colours are reset before the labels are filled, so a red mark from a failed Transformer
		// call does not stay on screen.
		for (int i = 0; i < valueSprs.Length; i++)
		{
			valueSprs [i].color = Color.black;
		}

		for (int i = 0; i < ss.Length; i++)
		{
			values [i] = int.Parse (ss [i]);
			
			if (i == ss.Length - 1)
			{
				valueLbls [i].text = ss[i] + csInfo.Inst.GetGoldLetter();
			}
			else 
			{ 
				// Non-last entries show owned/needed, with the owned count read from the same
				// MISC_QUANT key that Transformer later spends.
				int val = csData.Inst.GetInt (csWords.MISC_QUANT + i);
				valueLbls [i].text = val + "/" + ss [i];
			}
		}
	}

	public void SetActive (bool b)
	{
		box.SetActive (b);
	}

	public void PreSetWeapon (int ti, int st, float[] stts, int bl)
	{
		trID = ti;
		star = st;
		stats = stts;
		blessedORcurced = bl;
	}
    
	public void PreSetUnit (int ti, int st, float[] stts)
	{
		trID = ti;
		star = st;
		stats = stts;
	}

	/// <summary>
	/// Pays the cost set by SetValue and applies the upgrade or promotion chosen by state.
	/// </summary>
	public void Transformer ()
	{
		int[] quants = new int[9];
		bool wait = false;
		// All nine resources are checked before returning, so every short resource turns red at
		// once, not only the first.
		for (int i = 0; i < quants.Length; i++)
		{
			quants [i] = csData.Inst.GetInt(csWords.MISC_QUANT + i);
			valueSprs [i].color = Color.green;
			if(quants[i] < values[i])
			{
				csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_RESOURCE);
				valueSprs[i].color = Color.red; 
				wait = true;
			}
		}

		if (wait)
		{
			csLobbyManager.Inst.UnavailableSound();
			return;
		}

		// Gold is checked only after the resources pass, so a player short of both sees the
		// resource message.
		if (csData.Inst.Gold < values [9])
		{
			csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
			csLobbyManager.Inst.UnavailableSound ();
			return;
		}

		// Spending happens only after both checks, so a failed attempt never leaves resources
		// partly spent.
		for (int i = 0; i < quants.Length; i++)
		{
			quants[i] -= values[i];
			csData.Inst.Set(csWords.MISC_QUANT + i, quants[i]);
		}

		csLobbyManager.Inst.ConsumeGold (values [9]);

		switch (state)
		{
		case 1:
			star++;
			mercSc.SetWeaponStar(star);
			mercSc.CasheMrcTmplt.SetWeaponStar(star);

            // star is already the new level here. The roll covers the ten traits (star-1)*10-9 to
            // (star-1)*10 because the int Random.Range excludes its upper bound; star 5, for
            // example, gives 31 to 40.
            int trait = Random.Range((star - 1) * 10 - 9, (star - 1) * 10 + 1);

            // None of the listed values can come up below star 5 (star 4 rolls 21 to 30), so star
            // - 5 is at least 0 when ResetBtns is indexed.
            if (trait == 40 || trait == 50 || trait == 59 || trait == 60 || trait == 69 || trait == 70 || trait == 78 || trait == 79 || trait == 80 || trait == 88 || trait == 89 || trait == 90)
            {
                csMercManager.Inst.ResetBtns[star - 5].SetActive(true);
            }

			string str = csData.Inst.GetString (csWords.WEAPON_TRAIT + trID);
			// Traits build up as a slash-separated list, one per upgrade: an empty entry becomes
			// "31", and a later roll of 47 makes it "31/47".
			str = (str == string.Empty) ? "" + trait : str + "/" + trait;
			csData.Inst.Set (csWords.WEAPON_TRAIT + trID, str);

			string[] wpnTrait = str.Split ('/');
			wpnTrait = csInfo.Inst.GetWeaponTraitString(wpnTrait);
			mercSc.SetWeaponTraitString(wpnTrait);
            
			// Sprite ids step by ten per star, and the new id is both shown and saved under
			// WEAPON_SPRITE.
			sprID += 10;
			mercSc.SetWeaponSprite(sprID);
			mercSc.CasheMrcTmplt.SetWeaponSprite(sprID);

			csData.Inst.Set(csWords.WEAPON_SPRITE + trID, sprID);

			// The factor is drawn separately for attack and defence, and each draw shows its own
			// result label at stats index 4 or 5.
			stats[4] *= GetWeaponUpgradeChance(blessedORcurced, 4);
			stats[5] *= GetWeaponUpgradeChance(blessedORcurced, 5);

			csData.Inst.Set(csWords.WEAPON_ATK + trID, stats[4]);
			csData.Inst.Set(csWords.WEAPON_DEF + trID, stats[5]);

			mercSc.CasheMrcTmplt.SetWeaponStat(stats[4], stats[5]);
			mercSc.CasheMrcTmplt.SetDisplay();

			// stats is reassigned to the template's displayed totals, which are then pushed to the
			// manager's view.
			stats = mercSc.CasheMrcTmplt.GetDisplayedStats();

			mercSc.SetStat(stats[0], stats[1], stats[2], stats[3],
			               stats[4], stats[5]);

			SetActive(false);
			csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
			mercSc.StartCoroutine("ResultLblStoper");
			break;

		case -1:
			// The new class is derived from sprID, which on this path holds the unit's current
			// class id from SetUnitSprite.
			int cls = GetClassPromoted();
			
			csData.Inst.Set(csWords.CLASS_DISCV + cls, 1);
			csData.Inst.Set(csWords.CLASS + trID, cls);
			csData.Inst.DiscoverSkill(cls);

			mercSc.SetClass(cls);
			mercSc.CasheMrcTmplt.SetClass(cls);

			star++;
			mercSc.SetStar(star);

			mercSc.CasheMrcTmplt.SetStar(star);
			// Promotion resets the level to 1, both on screen and in storage.
			mercSc.SetLevel(1);
			mercSc.CasheMrcTmplt.SetLevel(1);

			csData.Inst.Set(csWords.LEVEL + trID, 1);
			
			mercSc.SetUnitCost (90);
			
			if (cls < 70)
			{
				// trait and str are the variables declared in case 1, since all switch sections
				// share one scope. Star 2 rolls traits 36 to 70.
				trait = Random.Range(star * 35 - 34, star * 35 + 1);
				str = csData.Inst.GetString (csWords.TRAIT + trID);
				str = (str == string.Empty) ? "" + trait : str + "/" + trait;
				csData.Inst.Set (csWords.TRAIT + trID, str);

				string[] traits = str.Split ('/');
				traits = csInfo.Inst.GetTraitString(traits);
				mercSc.SetTraitString(traits);
				mercSc.CasheMrcTmplt.SetTraits();
			}

			// The factors are 0.85, 0.9 or 0.95, so HP, attack and defence are scaled by less than
			// 1, while luck gains a flat 3 to 5.
			stats[0] *= GetPromoteFactorChance(0, false);
			stats[1] *= GetPromoteFactorChance(1, false);
			stats[2] *= GetPromoteFactorChance(2, false);
			stats[3] += LCKIncremnet(false);

			csData.Inst.Set(csWords.HP + trID, stats[0]);
			csData.Inst.Set(csWords.ATK + trID, stats[1]);
			csData.Inst.Set(csWords.DEF + trID, stats[2]);
			csData.Inst.Set(csWords.LCK + trID, stats[3]);
			csData.Inst.Set(csWords.CHARA_STAR + trID, star);

			mercSc.CasheMrcTmplt.SetCharaStat(stats[0], stats[1], stats[2], stats[3]);
			mercSc.CasheMrcTmplt.SetDisplay();
            
			stats = mercSc.CasheMrcTmplt.GetDisplayedStats();

			mercSc.SetStat(stats[0], stats[1], stats[2], stats[3],
			               stats[4], stats[5]);
			SetActive(false);
			csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
			mercSc.StartCoroutine("ResultLblStoper");
			break;
		}
		
		csLobbyManager.Inst.EventSound ();
	}

	/// <summary>
	/// Starts a gem purchase. Without a network it shows a toast and stops; otherwise it clears the
	/// connection flag, asks for the remote currency balance, shows a preloader and leaves the rest
	/// to GemTransforming.
	/// </summary>
	public void GemTransformer ()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string str = csInfo.Inst.GetInternetReachablilty();
			AndroidToast.ShowToastNotification(str);
			csLobbyManager.Inst.UnavailableSound ();
			return;
		}

		// The flag is zeroed before the request, so a result left over from an earlier request
		// cannot end the wait early.
		csTapjoy.Inst.isConnect = 0;
		csTapjoy.Inst.GetCurrencyBalance ();
		AndroidNativeUtility.ShowPreloader (string.Empty, csInfo.Inst.GetGemCheckWord ());
		StartCoroutine ("GemTransforming");
	}

	/// <summary>
	/// Polls once per frame until the balance request reports 1 (go on to GemTransformed) or -1
	/// (show the failure message). Each of these ends by zeroing the flag and hiding the preloader;
	/// any other value keeps the loop waiting.
	/// </summary>
	IEnumerator GemTransforming ()
	{
		while (true) 
		{
			if (csTapjoy.Inst.isConnect == 1)
			{
				csTapjoy.Inst.isConnect = 0;
				AndroidNativeUtility.HidePreloader();
				GemTransformed ();
				break;
			}
			else if (csTapjoy.Inst.isConnect == - 1)
			{
				csTapjoy.Inst.isConnect = 0;
				AndroidNativeUtility.HidePreloader();
				AndroidMessage.Create (string.Empty, csInfo.Inst.GetGemFailWord ());
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Gives the same outcome as Transformer but paid in gems: the local gem count is checked and
	/// reduced, and then the same amount is spent remotely.
	/// </summary>
	public void GemTransformed ()
	{
		switch (state) 
		{
		case 1:
			int val = csInfo.Inst.GemValueForWeapon(star);
			
			if (csData.Inst.Gem < val)
			{
				csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GEM);
				csLobbyManager.Inst.UnavailableSound();
				return;
			}
			
			csData.Inst.Gem -= val;
			
			csTapjoy.Inst.SpendCurrency(val);
			
			star++;
			mercSc.SetWeaponStar(star);
			mercSc.CasheMrcTmplt.SetWeaponStar(star);

            int trait = Random.Range((star - 1) * 10 - 9, (star - 1) * 10 + 1);

            if (trait == 40 || trait == 50 || trait == 59 || trait == 60 || trait == 69 || trait == 70 || trait == 78 || trait == 79 || trait == 80 || trait == 88 || trait == 89 || trait == 90)
            {
                csMercManager.Inst.ResetBtns[star - 5].SetActive(true);
            }

			string str = csData.Inst.GetString (csWords.WEAPON_TRAIT + trID);
			str = (str == string.Empty) ? "" + trait : str + "/" + trait;
			csData.Inst.Set (csWords.WEAPON_TRAIT + trID, str);

			string[] wpnTrait = str.Split ('/');
			wpnTrait = csInfo.Inst.GetWeaponTraitString(wpnTrait);
			mercSc.SetWeaponTraitString(wpnTrait);

			sprID += 10;
			mercSc.SetWeaponSprite(sprID);
			mercSc.CasheMrcTmplt.SetWeaponSprite(sprID);

			csData.Inst.Set(csWords.WEAPON_SPRITE + trID, sprID);

			// The literal 1 ignores the stored blessedORcurced, so both stats get the 1.2 perfect
			// factor.
			stats[4] *= GetWeaponUpgradeChance(1, 4);
			stats[5] *= GetWeaponUpgradeChance(1, 5);

			csData.Inst.Set(csWords.WEAPON_ATK + trID, stats[4]);
			csData.Inst.Set(csWords.WEAPON_DEF + trID, stats[5]);

			mercSc.CasheMrcTmplt.SetWeaponStat(stats[4], stats[5]);
			mercSc.CasheMrcTmplt.SetDisplay();

			stats = mercSc.CasheMrcTmplt.GetDisplayedStats();

			mercSc.SetStat(stats[0], stats[1], stats[2], stats[3],
			               stats[4], stats[5]);

			SetActive(false);
			csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
			mercSc.StartCoroutine("ResultLblStoper");
			break;
			
		case -1:
			val = csInfo.Inst.GemValueForChara(star);

			if (csData.Inst.Gem < val)
			{
				csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GEM);
				csLobbyManager.Inst.UnavailableSound();
				return;
			}

			csData.Inst.Gem -= val;

			csTapjoy.Inst.SpendCurrency(val);

			int cls = GetClassPromoted();

			csData.Inst.Set(csWords.CLASS_DISCV + cls, 1);
			csData.Inst.DiscoverSkill(cls);
			csData.Inst.Set(csWords.CLASS + trID, cls);

			mercSc.SetClass(cls);
			mercSc.CasheMrcTmplt.SetClass(cls);

			star++;
			mercSc.SetStar(star);

			mercSc.CasheMrcTmplt.SetStar(star);
			mercSc.SetLevel(1);
			mercSc.CasheMrcTmplt.SetLevel(1);

			csData.Inst.Set(csWords.LEVEL + trID, 1);

            // Unlike Transformer, this path rolls a trait for every promoted class, with no cls <
            // 70 test.
            trait = Random.Range(star * 35 - 34, star * 35 + 1);
			str = csData.Inst.GetString (csWords.TRAIT + trID);
			str = (str == string.Empty) ? "" + trait : str + "/" + trait;
			csData.Inst.Set (csWords.TRAIT + trID, str);

			string[] traits = str.Split ('/');
			traits = csInfo.Inst.GetTraitString(traits);
			mercSc.SetTraitString(traits);
            
			// bless true fixes each factor at 0.95 and the luck gain at 5.
			stats[0] *= GetPromoteFactorChance(0, true);
			stats[1] *= GetPromoteFactorChance(1, true);
			stats[2] *= GetPromoteFactorChance(2, true);
			stats[3] += LCKIncremnet(true);

			csData.Inst.Set(csWords.HP + trID, stats[0]);
			csData.Inst.Set(csWords.ATK + trID, stats[1]);
			csData.Inst.Set(csWords.DEF + trID, stats[2]);
			csData.Inst.Set(csWords.LCK + trID, stats[3]);
			csData.Inst.Set(csWords.CHARA_STAR + trID, star);

			mercSc.CasheMrcTmplt.SetTraits();
			mercSc.CasheMrcTmplt.SetCharaStat(stats[0], stats[1], stats[2], stats[3]);
			mercSc.CasheMrcTmplt.SetDisplay();

			stats = mercSc.CasheMrcTmplt.GetDisplayedStats();

			mercSc.SetStat(stats[0], stats[1], stats[2], stats[3],
			               stats[4], stats[5]);
			SetActive(false);
			mercSc.SetUnitCost (90);
			csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;
			mercSc.StartCoroutine("ResultLblStoper");
			break;
		}

		csLobbyManager.Inst.EventSound ();
	}

	/// <summary>
	/// Returns a stat multiplier and shows a matching label at index fct. Unblessed rolls come out
	/// 25% bad (0.85), 65% good (0.9) and 10% perfect (0.95); a roll of 0.5, for example, gives
	/// 0.9.
	/// </summary>
	float GetPromoteFactorChance (int fct, bool bless)
	{
		if (bless)
		{
			mercSc.SetResultLabel(fct, Color.yellow, "perfect");
			return 0.95f;
		}

		float factor = Random.Range (0f, 1f);

		if (factor < 0.25f)
		{
			mercSc.SetResultLabel(fct, Color.red, "bad");
			factor = 0.85f;
		}
		else if (factor < 0.9f)
		{
			mercSc.SetResultLabel(fct, Color.green, "good");
			factor = 0.9f;
		}
		else
		{
			mercSc.SetResultLabel(fct, Color.yellow, "perfect");
			factor = 0.95f;
		}
		return factor;
	}

	/// <summary>
	/// Uses the same bands as GetPromoteFactorChance but returns an additive luck gain of 3, 4 or
	/// 5, labelled at index 3; the float holding it is cast back to int.
	/// </summary>
	int LCKIncremnet (bool bless)
	{
		if (bless)
		{
			mercSc.SetResultLabel(3, Color.yellow, "perfect");
			return 5;
		}

		float factor = Random.Range (0f, 1f);
		
		if (factor < 0.25f)
		{
			mercSc.SetResultLabel(3, Color.red, "bad");
			factor = 3;
		}
		else if (factor < 0.9f)
		{
			mercSc.SetResultLabel(3, Color.green, "good");
			factor = 4;
		}
		else
		{
			mercSc.SetResultLabel(3, Color.yellow, "perfect");
			factor = 5;
		}
		return (int) factor;
	}

	/// <summary>
	/// Maps the current class id to the promoted one. Negative ids come back unchanged, some ids
	/// branch at random among two or three successors, and any id not listed returns 0.
	/// </summary>
	int GetClassPromoted ()
	{
		int sprite = sprID;

		if (sprite < 0)
			return sprite;

		int facter = 0;

		// The int Random.Range(0, 2) yields 0 or 1, so each of the two successors has an even
		// chance.
		if (sprite == 0)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 10 : 11;
			return sprite;
		}
		
		if (sprite == 10)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 20 : 21;
			return sprite;
		}

		if (sprite == 11)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 22 : 23;
			return sprite;
		}

		// These four ids each have a single successor, ten higher.
		if (sprite == 20 || 
		    sprite == 21 ||
		    sprite == 22 || 
		    sprite == 23)
		{
			return sprite + 10;
		}

		if (sprite == 30)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 40 : 41;
			return sprite;
		}

		if (sprite == 31)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 42 : 43;
			return sprite;
		}

		if (sprite == 32)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 44 : 45;
			return sprite;
		}

		if (sprite == 33)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 46 : 47;
			return sprite;
		}
		
		if (sprite == 40)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 50 : 51;
			return sprite;
		}

		if (sprite == 41)
		{
			// Random.Range(11, 14) adds 11, 12 or 13, so 41 becomes 52, 53 or 54.
			facter = Random.Range(11, 14);
			return sprite + facter;
		}
			
		if (sprite == 42)
		{
			// 42 becomes 55, 56 or 57.
			facter = Random.Range(13, 16);
			return sprite + facter;
		}
		
		if (sprite == 43)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 58 : 59;
			return sprite;
		}
		
		if (sprite == 44)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 60 : 61;
			return sprite;
		}

		if (sprite == 45)
		{
			// 45 becomes 62, 63 or 64; the case for 46 below gives 65, 66 or 67.
			facter = Random.Range(17, 20);
			return sprite + facter;
		}
			
		if (sprite == 46)
		{
			facter = Random.Range(19, 22);
			return sprite + facter;
		}
		if (sprite == 47)
		{
			facter = Random.Range(0, 2);
			sprite = (facter == 0) ? 68 : 69;
			return sprite;
		}

		return 0;
	}

	/// <summary>
	/// The parameter shadows the field of the same name. A value of 1 always returns 1.2 and -1
	/// always returns 1.0. Any other value rolls 25% bad (1.0), 65% good (1.1) or 10% perfect
	/// (1.2), labelled at index fct.
	/// </summary>
	float GetWeaponUpgradeChance (int blessedORcurced, int fct)
	{
		if (blessedORcurced == 1)
		{
			mercSc.SetResultLabel(fct, Color.yellow, "perfect");
			return 1.2f;
		}
		else if (blessedORcurced == -1)
		{
			mercSc.SetResultLabel(fct, Color.red, "bad");
			return 1f;
		}

		float factor = Random.Range (0f, 1f);
		
		if (factor < 0.25f)
		{
			mercSc.SetResultLabel(fct, Color.red, "bad");
			factor = 1f;
		}
		else if (factor < 0.9f)
		{
			mercSc.SetResultLabel(fct, Color.green, "good");
			factor = 1.1f;
		}
		else
		{
			mercSc.SetResultLabel(fct, Color.yellow, "perfect");
			factor = 1.2f;
		}
		return factor;
	}
}
