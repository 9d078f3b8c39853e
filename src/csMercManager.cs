/*
 * Runs the mercenary roster screen. It keeps one pooled list entry per occupied unit slot and
 * reads and writes each unit's saved level, class, stats, weapon, traits and accessories in
 * csData, keyed by slot id. The entry picked in the list is copied into a detail panel and cached
 * in casheMrcTmplt. Promote, WeaponUpgrade, FireYes, SetUnitCost and the skill-reset path all read
 * that cache, so Select or SetCashe must run first. Hiring, firing, slot expansion and skill
 * resets change saved data and then refresh the price and count labels. Gem purchases first
 * request the online balance, then poll csTapjoy.Inst.isConnect from a coroutine until it reports
 * success or failure.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csMercManager : MonoBehaviour {
    /// <summary>
    /// Filled lazily by Inst.
    /// </summary>
    static csMercManager inst;
    /// <summary>
    /// List entries bound to their buttons. ArrangeCharaInMrcBox fills entry n with the n-th
    /// occupied slot in ascending id order, and the layout code places entry n at y = 160 - 75 × n.
    /// </summary>
    List<csMercTemplate> mrcTemplates = new List<csMercTemplate>();
    /// <summary>
    /// Zero-based weapon-trait position picked for a skill reset, parsed from the clicked button's
    /// name. -1 means none is pending.
    /// </summary>
    int resetCode = -1;
    [SerializeField] UILabel[] traitLbls, wpnTraitLbls, rltLbls;
    [SerializeField] GameObject[] stars;
    [SerializeField] GameObject[] resetBtns;
    [SerializeField] Transform charaInMrcBx, windowTf;
    [SerializeField] GameObject charaInfoBox, resetBtn;
    public UILabel lvLbl, hpLbl, atkLbl, defLbl, lckLbl, wpLvlLbl, wpStarLbl, wpAtkLbl, wpDefLbl, ugoldLbl, wpgoldLbl, classLbl, addUnitGoldLbl, expandLbl, expandPriceLbl;
    public UISprite[] accesorySprs;
    public UISprite iconSpr, weaponSpr, stanceSpr;
    /// <summary>
    /// Set through SetRabbitFoot. While true, every stat roll in a unit level-up takes its top
    /// value, and each successful level-up uses one item counted under MISC_QUANT + 18. The
    /// Anti-Cheat ObscuredBool keeps the value encoded in memory.
    /// </summary>
    ObscuredBool rabbitFoot;
    csTransformer transformerBox;
    csKingMaker kingBox;
    /// <summary>
    /// The entry last picked in the list. It is null after a unit is fired, until the next Select
    /// or SetCashe.
    /// </summary>
    csMercTemplate casheMrcTmplt;
    public csTransformer TransformerBox
    {
        get
        {
            return transformerBox;
        }
    }
    public csKingMaker KingBox
    {
        get
        {
            return kingBox;
        }
    }
    public csMercTemplate CasheMrcTmplt
    {
        get
        {
            return casheMrcTmplt;
        }
    }
    public GameObject CharaInfoBox
    {
        get
        {
            return charaInfoBox;
        }
    }
    public GameObject[] ResetBtns
    {
        get
        {
            return resetBtns;
        }
    }
    public static csMercManager Inst
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed component as null, so the
            // scene is searched again in that case. It stays null if no instance exists.
            if (inst == null)
            {
                inst = FindObjectOfType<csMercManager>();
            }
            return inst;
        }
    }
    void Awake()
    {
        // English gets the "gem" suffix. Every other language falls through to the Korean one.
        expandPriceLbl.text = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? csInfo.Inst.ExpandPrice + " gem" : csInfo.Inst.ExpandPrice + " 보석";
        // Both helper panels are read from this same GameObject. Promote and WeaponUpgrade call
        // into them directly, so both components must be attached here.
        transformerBox = GetComponent<csTransformer>();
        kingBox = GetComponent<csKingMaker>();
    }
    void Start()
    {
        SettingInAdvance();
    }
    void SettingInAdvance()
    {
        // A slot counts as occupied when its TRUE_ID flag is 1. Slot ids run from 1 to MaxChar.
        int count = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                count++;
            }
        }
        // Takes one pooled object (pool index 1) per occupied slot. Unity's parent setter keeps
        // world scale, so localScale is reset afterwards to match the list.
        for (int i = 0; i < count; i++)
        {
            Transform go = csObjectPool.Inst.GetObj(1);
            go.parent = charaInMrcBx;
            go.localScale = Vector3.one;
            csMercTemplate mrT = go.GetComponent<csMercTemplate>();
            mrcTemplates.Add(mrT);
            UIButton btn = go.GetComponent<UIButton>();
            // NGUI invokes Select by name with this entry as its single argument, so each button
            // opens its own unit.
            EventDelegate ev = new EventDelegate(this, "Select");
            EventDelegate.Parameter pm = new EventDelegate.Parameter();
            pm.obj = mrT;
            pm.expectedType = typeof(csMercTemplate);
            ev.parameters[0] = pm;
            EventDelegate.Add(btn.onClick, ev);
        }
    }
    public void ArrangeCharaInMrcBox()
    {
        UpdatePriceAboutUnit();
        int index = 0;
        // Example: the third occupied unit (index 2) is placed at y = 160 - 2 × 75 = 10.
        int yPos = 160;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            // Needs at least as many entries in mrcTemplates as occupied slots. SettingInAdvance,
            // AddTemplate and HireBtn are what add them.
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                int lvl = csData.Inst.GetInt(csWords.LEVEL + i);
                int cls = csData.Inst.GetInt(csWords.CLASS + i);
                mrcTemplates[index].MrcTf.localPosition = new Vector2(0, yPos);
                mrcTemplates[index].SetID(i);
                mrcTemplates[index].SetLevel(lvl);
                mrcTemplates[index].SetClass(cls);
                // The unit's star comes from its class through GetStar, not from a per-unit key.
                mrcTemplates[index].SetStar(csData.Inst.GetStar(cls));

                int wpnSpr = csData.Inst.GetInt(csWords.WEAPON_SPRITE + i);
                int wpnLvl = csData.Inst.GetInt(csWords.WEAPON_LEVEL + i);
                mrcTemplates[index].SetWeaponSprite(wpnSpr);
                mrcTemplates[index].SetWeaponLevel(wpnLvl);
                mrcTemplates[index].SetWeaponStar(csData.Inst.GetWeaponStar(wpnSpr));

                // Accessory ids go in the order ring, necklace, second ring, medal, potion. An id
                // of 0 means the slot is empty.
                mrcTemplates[index].SetEquipmentStat(csData.Inst.GetInt(csWords.RING + i), csData.Inst.GetInt(csWords.NECKLACE + i), csData.Inst.GetInt(csWords.RING2 + i), csData.Inst.GetInt(csWords.MEDAL + i), csData.Inst.GetInt(csWords.POTION + i));
                mrcTemplates[index].SetTraits();

                mrcTemplates[index].SetWeaponStat(csData.Inst.GetFloat(csWords.WEAPON_ATK + i), csData.Inst.GetFloat(csWords.WEAPON_DEF + i));
                mrcTemplates[index].SetCharaStat(csData.Inst.GetFloat(csWords.HP + i), csData.Inst.GetFloat(csWords.ATK + i), csData.Inst.GetFloat(csWords.DEF + i), csData.Inst.GetFloat(csWords.LCK + i));
                mrcTemplates[index].SetDisplay();
                mrcTemplates[index].gameObject.SetActive(true);
                index++;
                yPos -= 75;
            }
        }
    }
    public void Select(csMercTemplate csmt)
    {
        // Cached first, because SetUnitCost below reads casheMrcTmplt.
        casheMrcTmplt = csmt;

        // Every reset button is hidden here. The weapon-trait pass below shows again only those
        // whose trait position holds a resettable code.
        for (int i = 0; i < resetBtns.Length; i++)
        {
            resetBtns[i].SetActive(false);
        }
        resetBtn.SetActive(false);
        charaInfoBox.SetActive(true);

        SetLevel(csmt.GetLevel());
        SetClass(csmt.GetClass());
        SetStar(csmt.GetStar());
        SetWeaponSprite(csmt.GetWeaponSprite());
        SetWeaponLevel(csmt.GetWeaponLevel());
        SetWeaponStar(csmt.GetWeaponStar());
        // The displayed stats array holds HP, ATK, DEF and LCK in indices 0 to 3 and weapon ATK
        // and DEF in 4 and 5, matching SetStat's parameters.
        float[] tmpStat = casheMrcTmplt.GetDisplayedStats();
        SetStat(tmpStat[0], tmpStat[1], tmpStat[2], tmpStat[3], tmpStat[4], tmpStat[5]);
        SetUnitCost(csmt.GetLevel());
        SetWeaponCost(csmt.GetWeaponLevel());
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC_VIEW;

        // Traits are stored as '/'-separated codes. An empty string splits into a single empty
        // element, which is passed on as is: the first label shows nothing and the rest are
        // cleared. Otherwise csInfo converts the codes to display text.
        string key = csData.Inst.GetString(csWords.TRAIT + csmt.GetID());
        string[] splitedString = key.Split('/');
        if (splitedString[0] == string.Empty)
        {
            SetTraitString(splitedString);
        }
        else
        {
            splitedString = csInfo.Inst.GetTraitString(splitedString);
            SetTraitString(splitedString);
        }

        key = csData.Inst.GetString(csWords.WEAPON_TRAIT + csmt.GetID());
        splitedString = key.Split('/');
        if (splitedString[0] == string.Empty)
        {
            SetWeaponTraitString(splitedString);
        }
        else
        {
            // Weapon trait position i maps to reset button i - 3, the same offset ResetedSkill
            // uses when it writes into position resetCode + 3. Only positions holding one of the
            // listed codes get a button.
            for (int i = 0; i < splitedString.Length; i++)
            {
                if (splitedString[i] == "40" || splitedString[i] == "50" || splitedString[i] == "59" || splitedString[i] == "60" || splitedString[i] == "69" || splitedString[i] == "70" || splitedString[i] == "78" || splitedString[i] == "79" || splitedString[i] == "80" || splitedString[i] == "88" || splitedString[i] == "89" || splitedString[i] == "90")
                {
                    resetBtns[i - 3].SetActive(true);
                }
            }
            splitedString = csInfo.Inst.GetWeaponTraitString(splitedString);
            SetWeaponTraitString(splitedString);
        }

        // Accessory sprite slots 0 to 4 are ring, second ring, necklace, medal and potion. Both
        // rings use the "ring" sprite prefix.
        int id = csData.Inst.GetInt(csWords.RING + csmt.GetID());
        SetAcc(0, id, "ring");

        id = csData.Inst.GetInt(csWords.RING2 + csmt.GetID());
        SetAcc(1, id, "ring");

        id = csData.Inst.GetInt(csWords.NECKLACE + csmt.GetID());
        SetAcc(2, id, "neck");

        id = csData.Inst.GetInt(csWords.MEDAL + csmt.GetID());
        SetAcc(3, id, "meda");

        id = csData.Inst.GetInt(csWords.POTION + csmt.GetID());
        SetAcc(4, id, "poti");

        // StanceChangeBtn moves the window between x = 0 and x = -1500, and -1000 separates the
        // two. The stance button shows the weapon sprite while the window is at 0 and the class
        // icon while it is at -1500, the same pairing StanceChangeBtn leaves behind.
        if (windowTf.localPosition.x > -1000f)
        {
            stanceSpr.spriteName = weaponSpr.spriteName;
        }
        else
        {
            stanceSpr.spriteName = iconSpr.spriteName;
        }
        csLobbyManager.Inst.ClickSound();
    }
    public void SetAcc(int num, int id, string str)
    {
        // An id of 0 shows "empty". Otherwise the sprite index is id - 1, e.g. necklace id 3
        // becomes "neck2".
        accesorySprs[num].spriteName = (id == 0) ? "empty" : str + (id - 1);
    }
    public void AddTemplate()
    {
        // Adds one bound entry, the same way SettingInAdvance does. It gets no data or position
        // here; ArrangeCharaInMrcBox fills and places it.
        Transform go = csObjectPool.Inst.GetObj(1);
        go.parent = charaInMrcBx;
        go.localScale = Vector3.one;
        csMercTemplate mrT = go.GetComponent<csMercTemplate>();
        mrcTemplates.Add(mrT);
        UIButton btn = go.GetComponent<UIButton>();
        EventDelegate ev = new EventDelegate(this, "Select");
        EventDelegate.Parameter pm = new EventDelegate.Parameter();
        pm.obj = mrT;
        pm.expectedType = typeof(csMercTemplate);
        ev.parameters[0] = pm;
        EventDelegate.Add(btn.onClick, ev);
    }
    public bool NoMoreRoom()
    {
        int count = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                count++;
            }
        }
        // True once occupied slots reach capacity. HireBtn and UpdatePriceAboutUnit repeat the
        // same counting loop.
        return count >= csData.Inst.MaxChar;
    }
    public void ExpandBtn()
    {
        // Gem spending depends on the online balance, so when offline this stops early with a
        // toast and the unavailable sound.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string words = csInfo.Inst.GetInternetReachablilty();
            AndroidToast.ShowToastNotification(words);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }

        // Expansion adds 5 slots and only proceeds when the result stays below MaxLimitUnit. With
        // MaxChar 20 and a limit of 25, 20 + 5 >= 25, so it returns silently.
        if (csData.Inst.MaxChar + 5 >= csData.Inst.MaxLimitUnit)
        {
            return;
        }
        // isConnect is reset before the balance request, so the coroutine acts only on a value set
        // after this call.
        csTapjoy.Inst.isConnect = 0;
        csTapjoy.Inst.GetCurrencyBalance();

        AndroidNativeUtility.ShowPreloader("", csInfo.Inst.GetGemCheckWord());
        // Started by name, so the coroutine runs once per frame until it sees an answer.
        StartCoroutine("Expanding");
    }
    IEnumerator Expanding()
    {
        // The loop ends only when isConnect becomes 1 or -1. Both exits reset it to 0 and hide the
        // preloader; while it stays 0, polling continues.
        while (true)
        {
            if (csTapjoy.Inst.isConnect == 1)
            {
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                Expanded();
                break;
            }
            else if (csTapjoy.Inst.isConnect == -1)
            {
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                AndroidMessage.Create("", csInfo.Inst.GetGemFailWord());
                break;
            }
            yield return null;
        }
    }
    void Expanded()
    {
        // The gem check runs after the balance answer arrives. On success the price is taken from
        // the local gem count and also spent through csTapjoy.
        int expandGem = csInfo.Inst.ExpandPrice;
        if (csData.Inst.Gem < expandGem)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GEM);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }

        csData.Inst.Gem -= expandGem;
        csTapjoy.Inst.SpendCurrency(expandGem);
        // The new capacity is saved. The label refresh then shows the hire price again instead of
        // MAX.
        csData.Inst.MaxChar += 5;
        csData.Inst.Set(csWords.MAX_CHAR, csData.Inst.MaxChar);
        UpdatePriceAboutUnit();
    }
    public void HireBtn()
    {
        int count = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                count++;
            }
        }
        if (count >= csData.Inst.MaxChar)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.MAXUNIT);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        // The hire price grows with the roster at count × 500; e.g. with 6 units the seventh costs
        // 3000 gold. The same count blocks hiring at capacity just above.
        if (csData.Inst.Gold < count * 500)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        csLobbyManager.Inst.ConsumeGold(count * 500);

        // Placed below the last list entry by list size. With 6 entries the new one sits at 160 -
        // 450 = -290.
        float yPos = 160;
        yPos -= mrcTemplates.Count * 75;
        Transform go = csObjectPool.Inst.GetObj(1);
        go.parent = charaInMrcBx;
        go.localPosition = new Vector2(0, yPos);
        go.localScale = Vector3.one;
        csMercTemplate mrT = go.GetComponent<csMercTemplate>();
        mrcTemplates.Add(mrT);

        // Takes the lowest slot id whose TRUE_ID flag is 0, so a fired unit's id is reused first.
        int id = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 0)
            {
                id = i;
                break;
            }
        }
        mrT.SetID(id);
        mrT.SetLevel(1);
        mrT.SetClass(0);
        mrT.SetStar(0);

        // Random.Range with int arguments excludes the maximum, so the weapon sprite is 1 to 10.
        mrT.SetWeaponSprite(Random.Range(1, 11));
        mrT.SetWeaponLevel(1);
        mrT.SetWeaponStar(1);

        // The entry and the saved keys get the same starting values: level 1, class 0, 55 HP, 10
        // ATK, 3 DEF, 5 LCK, and weapon level 1 with 5 ATK and 1 DEF.
        mrT.SetEquipmentStat(0, 0, 0, 0, 0);
        mrT.SetTraits();
        mrT.SetWeaponStat(5,1);
        mrT.SetCharaStat(55, 10, 3, 5);
        mrT.SetDisplay();

        csData.Inst.Set(csWords.TRUE_ID + id, 1);

        csData.Inst.Set(csWords.CLASS + id, 0);
        csData.Inst.Set(csWords.LEVEL + id, 1);
        csData.Inst.Set(csWords.HP + id, 55f);
        csData.Inst.Set(csWords.ATK + id, 10f);
        csData.Inst.Set(csWords.DEF + id, 3f);
        csData.Inst.Set(csWords.LCK + id, 5f);

        csData.Inst.Set(csWords.WEAPON_SPRITE + id, mrT.GetWeaponSprite());
        csData.Inst.Set(csWords.WEAPON_LEVEL + id, 1);
        csData.Inst.Set(csWords.WEAPON_ATK + id, 5f);
        csData.Inst.Set(csWords.WEAPON_DEF + id, 1f);

        // Removes trait and accessory keys left in this slot id by an earlier unit. FireYes only
        // deletes the TRUE_ID flag.
        csData.Inst.Delete(csWords.TRAIT + id);
        csData.Inst.Delete(csWords.WEAPON_TRAIT + id);
        csData.Inst.Delete(csWords.RING + id);
        csData.Inst.Delete(csWords.NECKLACE + id);
        csData.Inst.Delete(csWords.RING2 + id);
        csData.Inst.Delete(csWords.MEDAL + id);
        csData.Inst.Delete(csWords.POTION + id);

        mrT.gameObject.SetActive(true);
        // The button is bound only after the slot data is saved, so a click always opens a filled
        // entry.
        UIButton btn = go.GetComponent<UIButton>();
        EventDelegate ev = new EventDelegate(this, "Select");
        EventDelegate.Parameter pm = new EventDelegate.Parameter();
        pm.obj = mrT;
        pm.expectedType = typeof(csMercTemplate);
        ev.parameters[0] = pm;
        UpdatePriceAboutUnit();
        EventDelegate.Add(btn.onClick, ev);
        csLobbyManager.Inst.EventSound();
    }
    public void FireBtn(GameObject go)
    {
        int count = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                count++;
            }
        }
        // The confirm window opens only when at least 3 units exist; otherwise the click is
        // ignored with no sound.
        if (count <= 2)
        {
            return;
        }
        if (!go.activeSelf)
        {
            go.SetActive(true);
        }
    }
    void UpdatePriceAboutUnit()
    {
        int count = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                count++;
            }
        }
        // The hire label shows count × 500 gold in yellow NGUI colour markup, or MAX at capacity.
        // Languages other than Korean and English leave it unchanged. The expand label shows
        // count/capacity.
        switch (Linguist.Inst.currentLanguage)
        {
            case LanguageUID.KOREAN:
                Inst.addUnitGoldLbl.text = (count >= csData.Inst.MaxChar) ? "MAX" : "[ffff00]" + (count * 500).ToString("0") + " 골드[-]";
                break;
            case LanguageUID.ENGLISH:
                Inst.addUnitGoldLbl.text = (count >= csData.Inst.MaxChar) ? "MAX" : "[ffff00]" + (count * 500).ToString("0") + " gold[-]";
                break;
        }
        expandLbl.text = count + "/" + csData.Inst.MaxChar;
    }
    public void FireYes()
    {
        int count = 0;
        for (int i = 1; i <= csData.Inst.MaxChar; i++)
        {
            if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
            {
                count++;
            }
        }
        // Firing is refused while 4 or fewer units exist, so at least 4 remain after any fire.
        if (count <= 4)
        {
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        int id = casheMrcTmplt.GetID();
        // Clearing TRUE_ID frees the slot. The unit's other saved keys stay until HireBtn reuses
        // this id.
        csData.Inst.Delete(csWords.TRUE_ID + id);

        // Equipped ring, second ring, necklace and medal go back to the inventory by incrementing
        // the quantity stored under each item id. Both rings add to RING_QUANT.
        int q = 0;
        int t = csData.Inst.GetInt(csWords.RING + id);
        if (t != 0)
        {
            q = csData.Inst.GetInt(csWords.RING_QUANT + t);
            q++;
            csData.Inst.Set(csWords.RING_QUANT + t, q);
        }
        t = csData.Inst.GetInt(csWords.RING2 + id);
        if (t != 0)
        {
            q = csData.Inst.GetInt(csWords.RING_QUANT + t);
            q++;
            csData.Inst.Set(csWords.RING_QUANT + t, q);
        }
        t = csData.Inst.GetInt(csWords.NECKLACE + id);
        if (t != 0)
        {
            q = csData.Inst.GetInt(csWords.NECK_QUANT + t);
            q++;
            csData.Inst.Set(csWords.NECK_QUANT + t, q);
        }
        t = csData.Inst.GetInt(csWords.MEDAL + id);
        if (t != 0)
        {
            q = csData.Inst.GetInt(csWords.MEDA_QUANT + t);
            q++;
            csData.Inst.Set(csWords.MEDA_QUANT + t, q);
        }

        // The entry is removed and hidden, and the remaining entries are repositioned from y = 160
        // in steps of 75 to close the gap.
        mrcTemplates.Remove(casheMrcTmplt);
        casheMrcTmplt.gameObject.SetActive(false);
        int yPos = 160;
        for (int i = 0; i < mrcTemplates.Count; i++)
        {
            mrcTemplates[i].MrcTf.localPosition = new Vector2(0, yPos);
            yPos -= 75;
        }
        // Any of the six LOCATION keys that holds this unit's id is deleted, so none still refers
        // to the fired unit.
        for (int i = 0; i < 6; i++)
        {
            int tmp = csData.Inst.GetInt(csWords.LOCATION + i);
            if (id == tmp)
            {
                csData.Inst.Delete(csWords.LOCATION + i);
            }
        }
        // FindWithTag returns only an active object, so this hides the active "Player"-tagged
        // object if there is one.
        GameObject clone = GameObject.FindWithTag("Player");
        if (clone)
        {
            clone.SetActive(false);
        }
        
        CloseCharaInfo();
        csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.MERC;
        // Cleared after the panel closes. Any later call that reads casheMrcTmplt needs a new
        // Select first.
        casheMrcTmplt = null;

        csLobbyManager.Inst.EventSound();
        UpdatePriceAboutUnit();
    }
    public void SetRabbitFoot(bool boolean)
    {
        rabbitFoot = boolean;
    }
    public void Promote()
    {
        // The item count is read up front. It is decremented only after a level-up has been paid
        // for.
        int quant = csData.Inst.GetInt(csWords.MISC_QUANT + 18);
        // With the rabbit foot selected and none left, nothing is spent and the click is refused.
        if (rabbitFoot && quant <= 0)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_RABBITFOOT);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        /////////////////////////////////////////////////////////////////max level
        if (casheMrcTmplt.GetLevel() >= csData.Inst.MaxULevel + 10)
        {
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        ///////////////////////////////////////////////////////////// High class
        if (casheMrcTmplt.GetLevel() >= csData.Inst.MaxULevel)
        {
            // A king maker opens only when no king exists yet, the class is 0 or higher, and items
            // 9 to 17 are each held. If a king exists with class 0 or higher, or any of those
            // items is missing, the click does nothing and plays no sound.
            if (csData.Inst.GetInt(csWords.IS_THERE_KING) == 0 && casheMrcTmplt.GetClass() >= 0)
            {
                if (csData.Inst.GetInt(csWords.MISC_QUANT + 9) > 0 && csData.Inst.GetInt(csWords.MISC_QUANT + 10) > 0 && csData.Inst.GetInt(csWords.MISC_QUANT + 11) > 0 && csData.Inst.GetInt(csWords.MISC_QUANT + 12) > 0 && csData.Inst.GetInt(csWords.MISC_QUANT + 13) > 0 && csData.Inst.GetInt(csWords.MISC_QUANT + 14) > 0 && csData.Inst.GetInt(csWords.MISC_QUANT + 15) > 0 && csData.Inst.GetInt(csWords.MISC_QUANT + 16) > 0 && csData.Inst.GetInt(csWords.MISC_QUANT + 17) > 0)
                {
                    kingBox.SetUnitSprite(casheMrcTmplt.GetClass());
                    kingBox.PreSetUnit(casheMrcTmplt.GetID(), casheMrcTmplt.GetTrueStats());
                    kingBox.SetActive(true);
                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.KINGMAKER;
                }
            }
            //////////////////////////////////////////////////////////normalupgrade
            else if (casheMrcTmplt.GetClass() == -1)
            {
                int id = casheMrcTmplt.GetID();
                int lvl = casheMrcTmplt.GetLevel();
                // The cost is looked up from the level before the increment.
                int cost = csData.Inst.GetUnitLevelUpCost(lvl);
                // True stats hold HP, ATK, DEF and LCK in indices 0 to 3 and weapon ATK and DEF in
                // 4 and 5. Changes are saved explicitly below through Set and SetCharaStat.
                float[] tmpStat = casheMrcTmplt.GetTrueStats();
                if (csData.Inst.Gold < cost)
                {
                    csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
                    csLobbyManager.Inst.UnavailableSound();
                    return;
                }

                csLobbyManager.Inst.ConsumeGold(cost);
                lvl += 1;
                casheMrcTmplt.SetLevel(lvl);
                SetLevel(lvl);
                SetUnitCost(lvl);

                csData.Inst.Set(csWords.LEVEL + id, lvl);

                // HP, ATK and DEF each roll on their own and write their result label. Luck (index
                // 3) is carried over unchanged.
                tmpStat[0] += HPIncrement();
                tmpStat[1] += ATIncremnet();
                tmpStat[2] += DFIncremnet();
                if (rabbitFoot)
                {

                    quant--;
                    csData.Inst.Set(csWords.MISC_QUANT + 18, quant);
                }

                csData.Inst.Set(csWords.HP + id, tmpStat[0]);
                csData.Inst.Set(csWords.ATK + id, tmpStat[1]);
                csData.Inst.Set(csWords.DEF + id, tmpStat[2]);

                // The entry takes the new true stats first. SetDisplay then recomputes what is
                // shown, and the panel is refreshed from the displayed stats.
                casheMrcTmplt.SetCharaStat(tmpStat[0], tmpStat[1], tmpStat[2], tmpStat[3]);
                casheMrcTmplt.SetDisplay();
                tmpStat = casheMrcTmplt.GetDisplayedStats();
                SetStat(tmpStat[0], tmpStat[1], tmpStat[2], tmpStat[3], tmpStat[4], tmpStat[5]);
                // Restarts the one-second timer that clears the result labels.
                StartCoroutine("ResultLblStoper");
                csLobbyManager.Inst.EventSound();
            }
        }
        /////////////////////////////////////////////////////  Low class
        else
        {
            int id = casheMrcTmplt.GetID();
            float[] tmpStat = casheMrcTmplt.GetTrueStats();

            // Below MaxULevel, reaching the star threshold in IsPromotable opens the transformer
            // instead of spending gold. Otherwise this is a normal gold level-up.
            if (IsPromotable())
            {
                ///////////////////////////////////////////////transform
                int cls = casheMrcTmplt.GetClass();
                int charStar = csData.Inst.GetStar(cls);
                // A negative star from GetStar(cls) falls back to the star saved per unit under
                // CHARA_STAR. Both branches then set up the transformer the same way, with state
                // -1 for a unit (WeaponUpgrade uses 1 for a weapon).
                if (charStar < 0)
                {
                    charStar = csData.Inst.GetInt(csWords.CHARA_STAR + id);
                    transformerBox.PreSetUnit(id, charStar, tmpStat);
                    transformerBox.SetState(-1);
                    transformerBox.SetUnitSprite(cls, -1);
                    transformerBox.SetValue(csData.Inst.GetUnitValue(charStar));
                    transformerBox.SetActive(true);
                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TRANSFORM;
                }
                else
                {
                    transformerBox.PreSetUnit(id, charStar, tmpStat);
                    transformerBox.SetState(-1);
                    transformerBox.SetUnitSprite(cls, -1);
                    transformerBox.SetValue(csData.Inst.GetUnitValue(charStar));
                    transformerBox.SetActive(true);
                    csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TRANSFORM;
                }
            }
            //////////////////////////////////normalupgrade
            else
            {
                // Same steps as the class -1 level-up above: cost from the old level, the three
                // stat rolls, use of a rabbit-foot item, then saving and refreshing.
                int lvl = casheMrcTmplt.GetLevel();
                int cost = csData.Inst.GetUnitLevelUpCost(lvl);
                if (csData.Inst.Gold < cost)
                {
                    csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
                    csLobbyManager.Inst.UnavailableSound();
                    return;
                }

                csLobbyManager.Inst.ConsumeGold(cost);
                lvl += 1;
                casheMrcTmplt.SetLevel(lvl);
                SetLevel(lvl);
                SetUnitCost(lvl);

                csData.Inst.Set(csWords.LEVEL + id, lvl);

                tmpStat[0] += HPIncrement();
                tmpStat[1] += ATIncremnet();
                tmpStat[2] += DFIncremnet();
                if (rabbitFoot)
                {

                    quant--;
                    csData.Inst.Set(csWords.MISC_QUANT + 18, quant);
                }

                csData.Inst.Set(csWords.HP + id, tmpStat[0]);
                csData.Inst.Set(csWords.ATK + id, tmpStat[1]);
                csData.Inst.Set(csWords.DEF + id, tmpStat[2]);

                casheMrcTmplt.SetCharaStat(tmpStat[0], tmpStat[1], tmpStat[2], tmpStat[3]);
                casheMrcTmplt.SetDisplay();
                tmpStat = casheMrcTmplt.GetDisplayedStats();
                SetStat(tmpStat[0], tmpStat[1], tmpStat[2], tmpStat[3], tmpStat[4], tmpStat[5]);
                StartCoroutine("ResultLblStoper");
                csLobbyManager.Inst.EventSound();
            }
        }
    }
    /// <summary>
    /// The weapon's upgrade button: a gold level-up (+2 ATK, +1 DEF) until the level reaches the
    /// weapon star × 10, then the transformer adds a star. Level 99 is the cap.
    /// </summary>
    public void WeaponUpgrade()
    {
        int id = casheMrcTmplt.GetID();
        int lvl = casheMrcTmplt.GetWeaponLevel();
        // Weapon level 99 is refused with the unavailable sound; SetWeaponCost shows "max" at that
        // level.
        if (lvl >= 99)
        {
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        int star = casheMrcTmplt.GetWeaponStar();
        // Example: a 2-star weapon at level 20 reaches the threshold. The transformer is shown
        // current sprite index and index + 10, and no gold is spent.
        if (lvl >= star * 10)
        {
            int sprite = casheMrcTmplt.GetWeaponSprite();
            transformerBox.PreSetWeapon(id, star, casheMrcTmplt.GetTrueStats(), 0);
            transformerBox.SetWeaponSprite(sprite, sprite + 10);
            transformerBox.SetState(1);
            transformerBox.SetValue(csData.Inst.GetUnitValue(star));
            transformerBox.SetActive(true);
            csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.TRANSFORM;
            return;
        }
        // The cost is looked up from the level before the increment.
        int cost = csData.Inst.GetWeaponLevelUpCost(lvl);
        if (csData.Inst.Gold < cost)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GOLD);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }

        csLobbyManager.Inst.ConsumeGold(cost);
        lvl += 1;
        casheMrcTmplt.SetWeaponLevel(lvl);
        SetWeaponLevel(lvl);
        SetWeaponCost(lvl);
        csData.Inst.Set(csWords.WEAPON_LEVEL + id, lvl);

        // Indices 4 and 5 of the true stats are weapon ATK and DEF. The gains are fixed, with no
        // roll and no effect from the rabbit foot.
        float[] tmpStat = casheMrcTmplt.GetTrueStats();
        tmpStat[4] += 2;
        tmpStat[5] += 1;
        SetResultLabel(4, Color.green, "+2");
        SetResultLabel(5, Color.green, "+1");
        csData.Inst.Set(csWords.WEAPON_ATK + id, tmpStat[4]);
        csData.Inst.Set(csWords.WEAPON_DEF + id, tmpStat[5]);

        casheMrcTmplt.SetWeaponStat(tmpStat[4], tmpStat[5]);
        casheMrcTmplt.SetDisplay();
        tmpStat = casheMrcTmplt.GetDisplayedStats();
        SetStat(tmpStat[0], tmpStat[1], tmpStat[2], tmpStat[3], tmpStat[4], tmpStat[5]);
        StartCoroutine("ResultLblStoper");
        csLobbyManager.Inst.EventSound();
    }
    /// <summary>
    /// Result label slots 0 to 2 are used by the unit HP, ATK and DEF rolls, and 4 and 5 by weapon
    /// upgrades.
    /// </summary>
    public void SetResultLabel(int num, Color clr, string str)
    {
        rltLbls[num].color = clr;
        rltLbls[num].text = str;
    }
    int HPIncrement()
    {
        if (rabbitFoot)
        {
            SetResultLabel(0, Color.yellow, "perfect");
            return 22;
        }
        // Random.Range(0f, 1f) can return both ends. Below 0.3 is bad, below 0.95 is good, and the
        // rest is perfect: about 30%, 65% and 5%. Here that adds 18, 20 or 22 HP.
        float rand = Random.Range(0f, 1f);
        if (rand < 0.3f)
        {
            SetResultLabel(0, Color.red,"bad");
            return 18;
        }
        else if (rand < 0.95f)
        {
            SetResultLabel(0, Color.green, "good");
            return 20;
        }
        SetResultLabel(0, Color.yellow, "perfect");
        return 22;
    }
    /// <summary>
    /// Same odds and labels as HPIncrement, for ATK: 2, 3 or 4, always 4 with the rabbit foot.
    /// </summary>
    int ATIncremnet()
    {
        if (rabbitFoot)
        {
            SetResultLabel(1, Color.yellow, "perfect");
            return 4;
        }
        float rand = Random.Range(0f, 1f);
        if (rand < 0.3f)
        {
            SetResultLabel(1, Color.red, "bad");
            return 2;
        }
        else if (rand < 0.95f)
        {
            SetResultLabel(1, Color.green, "good");
            return 3;
        }
        SetResultLabel(1, Color.yellow, "perfect");
        return 4;
    }
    /// <summary>
    /// Same odds and labels again, for DEF: 1, 2 or 3, always 3 with the rabbit foot.
    /// </summary>
    int DFIncremnet()
    {
        if (rabbitFoot)
        {
            SetResultLabel(2, Color.yellow, "perfect");
            return 3;
        }
        float rand = Random.Range(0f, 1f);
        if (rand < 0.3f)
        {
            SetResultLabel(2, Color.red, "bad");
            return 1;
        }
        else if (rand < 0.95f)
        {
            SetResultLabel(2, Color.green, "good");
            return 2;
        }
        SetResultLabel(2, Color.yellow, "perfect");
        return 3;
    }
    IEnumerator ResultLblStoper()
    {
        // Stopping by name cancels a hider still waiting from an earlier upgrade. After the frame
        // ends a fresh one starts, so fast repeated clicks keep the labels visible for a full
        // second after the last click.
        StopCoroutine("ResultLblHider");
        yield return new WaitForEndOfFrame();
        StartCoroutine("ResultLblHider");
    }
    IEnumerator ResultLblHider()
    {
        yield return new WaitForSeconds(1.0f);
        // Clears every result label once the second has passed.
        for (int i = 0; i < rltLbls.Length; i++)
        {
            rltLbls[i].text = string.Empty;
        }
    }
    /// <summary>
    /// Star 0 needs level 5; star n needs level 10n, e.g. star 3 needs level 30.
    /// </summary>
    bool IsPromotable()
    {
        int star = casheMrcTmplt.GetStar();
        if (star == 0)
        {
            if (casheMrcTmplt.GetLevel() < 5)
            {
                return false;
            }
        }
        else
        {
            if (casheMrcTmplt.GetLevel() < star * 10)
            {
                return false;
            }
        }
        return true;
    }
    public void CloseCharaInfo()
    {
        charaInfoBox.gameObject.SetActive(false);
    }
    public void SetLevel(int lvl)
    {
        lvLbl.text = csWords.lvStr + lvl;
    }
    public void SetClass(int cls)
    {
        iconSpr.spriteName = csWords.clsStr + cls;
        classLbl.text = csInfo.Inst.GetClassName(cls);
    }
    public void SetStar(int star)
    {
        // 0 to 5 lights that many of the five star objects, starting from the first. Any other
        // value, including a negative one, lights all five.
        switch (star)
        {
            case 0:
                StarActivator(false, false, false, false, false);
                break;
            case 1:
                StarActivator(true, false, false, false, false);
                break;
            case 2:
                StarActivator(true, true, false, false, false);
                break;
            case 3:
                StarActivator(true, true, true, false, false);
                break;
            case 4:
                StarActivator(true, true, true, true, false);
                break;
            case 5:
                StarActivator(true, true, true, true, true);
                break;
            default:
                StarActivator(true, true, true, true, true);
                break;
        }
    }
    void StarActivator(bool bool0, bool bool1, bool bool2, bool bool3, bool bool4)
    {
        stars[0].SetActive(bool0);
        stars[1].SetActive(bool1);
        stars[2].SetActive(bool2);
        stars[3].SetActive(bool3);
        stars[4].SetActive(bool4);
    }
    public void SetWeaponSprite(int w)
    {
        weaponSpr.spriteName = csWords.wpnStr + w;
    }
    public void SetWeaponLevel(int l)
    {
        wpLvlLbl.text = csWords.lvStr + l.ToString();
    }
    public void SetWeaponStar(int w)
    {
        wpStarLbl.text = w.ToString();
    }
    /// <summary>
    /// Each value is rounded to a whole number by the "0" format and prefixed with the letter
    /// csInfo returns for the current language.
    /// </summary>
    public void SetStat(float hp, float at, float df, float lk, float wpat, float wpdf)
    {
        hpLbl.text = csInfo.Inst.GetHPLetter() + hp.ToString("0");
        atkLbl.text = csInfo.Inst.GetATLetter() + at.ToString("0");
        defLbl.text = csInfo.Inst.GetDFLetter() + df.ToString("0");
        lckLbl.text = csInfo.Inst.GetLKLetter() + lk.ToString("0");
        wpAtkLbl.text = csInfo.Inst.GetATLetter() + wpat.ToString("0");
        wpDefLbl.text = csInfo.Inst.GetDFLetter() + wpdf.ToString("0");
    }
    public void SetUnitCost(int lv)
    {
        // Shows "max" when lv equals MaxULevel for a class other than -1, or MaxULevel + 10 for
        // class -1. Otherwise the price uses the cached entry's level rather than lv, so
        // casheMrcTmplt must be set and already updated, as Promote does before calling this.
        if (lv == csData.Inst.MaxULevel && casheMrcTmplt.GetClass() != -1)
        {
            ugoldLbl.text = "max";
            return;
        }
        if (lv == csData.Inst.MaxULevel + 10 && casheMrcTmplt.GetClass() == -1)
        {
            ugoldLbl.text = "max";
            return;
        }
        int cost = csData.Inst.GetUnitLevelUpCost(casheMrcTmplt.GetLevel());
        ugoldLbl.text = cost.ToString("0") + csInfo.Inst.GetGoldLetter();
    }
    public void SetWeaponCost(int lv)
    {
        // Matches the weapon level cap in WeaponUpgrade.
        if (lv == 99)
        {
            wpgoldLbl.text = "max";
            return;
        }
        int cost = csData.Inst.GetWeaponLevelUpCost(lv);
        wpgoldLbl.text = cost.ToString("0") + csInfo.Inst.GetGoldLetter();
    }
    public void SetTraitString(string[] strs)
    {
        // Fills the labels in order in upper case and clears any label without a matching string;
        // strings beyond the label count are ignored.
        for (int i = 0; i < traitLbls.Length; i++)
        {
            if (i < strs.Length)
            {
                traitLbls[i].text = strs[i].ToUpper();
            }
            else
            {
                traitLbls[i].text = string.Empty;
            }
        }
    }
    public void SetWeaponTraitString(string[] strs)
    {
        // Same filling rule as SetTraitString, for the weapon trait labels.
        for (int i = 0; i < wpnTraitLbls.Length; i++)
        {
            if (i < strs.Length)
            {
                wpnTraitLbls[i].text = strs[i].ToUpper();
            }
            else
            {
                wpnTraitLbls[i].text = string.Empty;
            }
        }
    }
    public void StanceChangeBtn()
    {
        // Toggles the window between x = 0 and x = -1500 over 0.5 s with an overshooting ease. The
        // stance sprite switches as the move starts.
        if (windowTf.localPosition.x > -1000f)
        {
            stanceSpr.spriteName = iconSpr.spriteName;
            LeanTween.moveLocalX(windowTf.gameObject, -1500f, 0.5f).setEase(LeanTweenType.easeOutBack);
        }
        else
        {
            stanceSpr.spriteName = weaponSpr.spriteName;
            LeanTween.moveLocalX(windowTf.gameObject, 0f, 0.5f).setEase(LeanTweenType.easeOutBack);
        }
    }
    /// <summary>
    /// Sets the cache without refreshing the panel.
    /// </summary>
    public void SetCashe(csMercTemplate csmt)
    {
        casheMrcTmplt = csmt;
    }
    public void ResetCancel()
    {
        // Hides the reset confirm button and drops the pending position.
        resetBtn.SetActive(false);
        resetCode = -1;
        csLobbyManager.Inst.BackSound();
    }
    public void ReadyToResetSkill(GameObject go)
    {
        // The button's GameObject name must be an integer; int.Parse throws otherwise. Select
        // shows the button for position i under index i - 3, so its name carries that index.
        resetCode = int.Parse(go.name);
        resetBtn.SetActive(true);
        csLobbyManager.Inst.ClickSound();
    }
    public void ResetSkill()
    {
        // Same online balance flow as ExpandBtn: offline check, reset isConnect, request the
        // balance, then poll by name.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string words = csInfo.Inst.GetInternetReachablilty();
            AndroidToast.ShowToastNotification(words);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }

        csTapjoy.Inst.isConnect = 0;
        csTapjoy.Inst.GetCurrencyBalance();
        AndroidNativeUtility.ShowPreloader("", csInfo.Inst.GetGemCheckWord());
        csLobbyManager.Inst.ClickSound();
        StartCoroutine("ResetingSkill");
    }
    IEnumerator ResetingSkill()
    {
        while (true)
        {
            if (csTapjoy.Inst.isConnect == 1)
            {
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                ResetedSkill();
                break;
            }
            else if (csTapjoy.Inst.isConnect == -1)
            {
                // On failure the pending position is cleared; the confirm button stays as it was.
                resetCode = -1;
                csTapjoy.Inst.isConnect = 0;
                AndroidNativeUtility.HidePreloader();
                AndroidMessage.Create("", csInfo.Inst.GetGemFailWord());
                break;
            }
            yield return null;
        }
    }
    void ResetedSkill()
    {
        // On a gem shortfall this returns with resetCode and the confirm button unchanged.
        if (csData.Inst.Gem < csInfo.Inst.ResetPriceToSkill)
        {
            csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_GEM);
            csLobbyManager.Inst.UnavailableSound();
            return;
        }
        csData.Inst.Gem -= csInfo.Inst.ResetPriceToSkill;
        csTapjoy.Inst.SpendCurrency(csInfo.Inst.ResetPriceToSkill);
        int id = casheMrcTmplt.GetID();

        string key = csData.Inst.GetString(csWords.WEAPON_TRAIT + id);
        string[] splitedString = key.Split('/');
        // The new code is drawn from a block of ten for the chosen position. Example: resetCode 1
        // gives Random.Range(41, 51), so 41 to 50, written into trait position 4.
        int skill = Random.Range(10 * (resetCode + 3) + 1, 10 * (resetCode + 4) + 1);
        // The reset button for this position stays visible only if the new code is in the same
        // fixed set Select checks.
        if (skill == 40 || skill == 50 || skill == 59 || skill == 60 || skill == 69 || skill == 70 || skill == 78 || skill == 79 || skill == 80 || skill == 88 || skill == 89 || skill == 90)
        {
            resetBtns[resetCode].SetActive(true);
        }
        else
        {
            resetBtns[resetCode].SetActive(false);
        }
        splitedString[resetCode + 3] = skill.ToString();
        // Rebuilds the '/'-separated string with no trailing separator, the same result as
        // string.Join("/", splitedString), and saves it.
        key = string.Empty;
        for (int i = 0; i < splitedString.Length; i++)
        {
            if (i == splitedString.Length - 1)
            {
                key += splitedString[i];
                break;
            }
            key += splitedString[i] + "/";
        }
        csData.Inst.Set(csWords.WEAPON_TRAIT + id, key);
        splitedString = csInfo.Inst.GetWeaponTraitString(splitedString);
        SetWeaponTraitString(splitedString);

        // ResetCancel hides the confirm button, clears resetCode and plays the back sound before
        // the event sound.
        ResetCancel();
        csLobbyManager.Inst.EventSound();
    }
}
