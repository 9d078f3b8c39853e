/*
 * Drives the lobby screen: it opens and closes panels, keeps the gold, gem and settings widgets in
 * sync with csData, and routes the hardware back key. The uiState field records which panel is in
 * front. Button handlers toggle it and the matching box together, and Update reads it each frame
 * to decide what the back key or the Quit flag closes. Stage, special and dungeon selection write
 * the chosen chapter and stage into csData and then call Ready, which opens the deploy box.
 * Several coroutines and Invoke chains are started by string name, so renaming those methods
 * breaks them silently.
 */
using System.Collections;
using UnityEngine;

public class csLobbyManager : MonoBehaviour
{
    public UILabel goldLbl;
    public UILabel infoLbl;
    public UILabel redgemLbl;
    public UILabel awardLbl;

    public UISprite awardSpr;

    public UISprite sfxSpr;
    public UISprite mscSpr;
    public UISprite blockDirSpr;

    /// <summary>
    /// Indexed by the special-clear count, clamped to 3 in ChapterBtn, so at least four entries are
    /// expected.
    /// </summary>
    public Transform[] chapterTfs;

    [SerializeField]
    GameObject deployBox;
    [SerializeField]
    GameObject mercBox;
    [SerializeField]
    GameObject chapterBox;
    [SerializeField]
    GameObject stageBox;
    [SerializeField]
    GameObject itemBox;
    [SerializeField]
    GameObject creditBox;
    [SerializeField]
    GameObject quitBox;
    [SerializeField]
    GameObject soundBox;
    [SerializeField]
    GameObject skillBox;
    [SerializeField]
    GameObject statBox;
    [SerializeField]
    GameObject redgemBox;
    [SerializeField]
    GameObject infiniteBtn;
    [SerializeField]
    GameObject kingsload;
    [SerializeField]
    GameObject warningBox;
    [SerializeField]
    GameObject sellswordBox;
    [SerializeField]
    GameObject dungeonChapterBox;

    /// <summary>
    /// Index 0 marks the current chapter and index 1 the current stage inside it; ChapterBtn
    /// re-parents both, and Start hides both once the ending is reached.
    /// </summary>
    public GameObject[] newStagePointers;

    csSkillManager sklSc;

    /// <summary>
    /// Indices 0 to 6 cover the seven stages of the selected chapter and are managed by SelectStage
    /// and Unlock; indices from 7 up are special-chapter locks removed in Start.
    /// </summary>
    [SerializeField]
    GameObject[] locks;
    /// <summary>
    /// Indexed by dungeon stage; DungeonChapterBtn re-locks every entry and then unlocks at most
    /// seven.
    /// </summary>
    [SerializeField]
    GameObject[] dungeonLocks;

    public enum UISTATE { CHAPTER, STAGE, DEPLOY ,MERC, MERC_VIEW, LOBBY, ITEM, TRANSFORM, CREDIT, QUIT, SOUND, SKILL, EQUIP, STAT, TUTORIAL, KINGMAKER, REDGEM, SELLSWORD, DUNGEON}

    public UISTATE uiState = UISTATE.LOBBY;
    /// <summary>
    /// Remembered by RedgemBtn so that closing the gem shop returns to whichever panel opened it.
    /// </summary>
    private UISTATE preState = UISTATE.LOBBY;

    public GameObject MercBox
    {
        get
        {
            return mercBox;
        }
    }
    public GameObject StageBox
    {
        get
        {
            return stageBox;
        }
    }
    public GameObject ChapterBox
    {
        get
        {
            return chapterBox;
        }
    }

    static csLobbyManager inst;
    /// <summary>
    /// Lazily finds the scene's lobby manager on first access and caches it, so other scripts can
    /// reach it without a serialized reference.
    /// </summary>
    public static csLobbyManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = (csLobbyManager)FindObjectOfType(typeof(csLobbyManager));
            }
            return inst;
        }
    }

    /// <summary>
    /// While the tutorial is unfinished the state starts as TUTORIAL, which has no case in Update,
    /// so the back key does nothing until something else changes uiState.
    /// </summary>
    void Awake()
    {
        sklSc = GetComponent<csSkillManager>();

        if (csData.Inst.GetBool(csWords.TUTORIAL_COMPLETE))
        {
            GameObject tut = GameObject.FindWithTag("Tutorial");
            Destroy(tut);
        }
        else
        {
            uiState = UISTATE.TUTORIAL;
        }
    }
	/// <summary>
	/// Order matches BuyGem's button indices 0 to 5, so label i shows the price of the product that
	/// button i buys.
	/// </summary>
	public UILabel[] payLbls = new UILabel[6];

	public void PayInfo()
	{
        // Until the purchase manager reports it is initialised, the labels keep whatever text they
        // already have.
        if(csPay.Inst.isInited == true)
        {
            payLbls[0].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p1000).LocalizedPrice;
            payLbls[1].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p5000).LocalizedPrice;
            payLbls[2].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p10000).LocalizedPrice;
            payLbls[3].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p20000).LocalizedPrice;
            payLbls[4].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p30000).LocalizedPrice;
            payLbls[5].text = SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(csPay.Inst.p50000).LocalizedPrice;
        }
	}
    void Start()
    {
        // Runs when the lobby scene starts, which is where leftover objects and assets from the
        // previous scene can be released.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        PayInfo();

        sfxSpr.spriteName = csData.Inst.IsSFXMute ? "audioOff" : "audioOn";
        mscSpr.spriteName = csData.Inst.IsMscMute ? "musicOff" : "musicOn";
        blockDirSpr.spriteName = csData.Inst.IsDownward ? "arrowDown" : "arrowUp";

        if (csData.Inst.IsSFXMute)
        {
            csSoundManager.Inst.StopSound();
        }

        // Each cleared special chapter removes one lock starting at index 7; for example a count
        // of 2 hides locks[7] and locks[8], and the loop stops early once the index would pass the
        // end of the array.
        int lv_SC = csData.Inst.GetInt(csWords.SPECIAL_CLEAR);
        if (lv_SC > 0)
        {
            for (int i = 0; i < lv_SC; i++)
            {
                if ((i + 7) > locks.Length - 1)
                {
                    break;
                }
                else
                {
                    locks[i + 7].SetActive(false);
                }
            }
        }
        int lv_Ending = csData.Inst.GetInt(csWords.ENDING);
        if (lv_Ending > 0)
        {
            infiniteBtn.SetActive(true);

            newStagePointers[0].SetActive(false);
            newStagePointers[1].SetActive(false);
        }

        int lv_Kingsload = csData.Inst.GetInt(csWords.IS_THERE_KING);
        if (lv_Kingsload > 0)
        {
            kingsload.SetActive(true);
        }

        GoldUpdate();
        GemUpdate(csData.Inst.Gem);

        csTapjoy.Inst.GetCurrencyBalance();

        if (!csData.Inst.GetBool(csWords.AD_BANNER_REMOVED))
        {
            csAdManager.Inst.CreateBannerBottomCenter();
        }

        // The intro animation plays only on the first lobby entry of the session; the flag lives
        // in csData, so it survives scene reloads.
        if (!csData.Inst.isLobbyEntered)
        {
            csData.Inst.isLobbyEntered = true;

            GameObject title = GameObject.Find("TitlePanel-1");

            GameObject infoPanelGO = GameObject.Find("InfoPanel10");
            GameObject btnPanelGO = GameObject.Find("ButtonPanel-1");

            // Places the title lower, at 75, so that EnteringLobby can slide it up to 235 while
            // the panels fade in from alpha 0.
            title.transform.localPosition = Vector3.up * 75;

            UIPanel infoPanel = infoPanelGO.GetComponent<UIPanel>();
            infoPanel.alpha = 0;

            UIPanel btnPanel = btnPanelGO.GetComponent<UIPanel>();
            btnPanel.alpha = 0;

            StartCoroutine(EnteringLobby(title, infoPanel, btnPanel));
        }
    }

    /// <summary>
    /// The panel alpha follows elapsed time, so both panels reach about full opacity after roughly
    /// one second, matching the one-second title tween. The last frame can push alpha slightly
    /// above 1.
    /// </summary>
    IEnumerator EnteringLobby(GameObject title, UIPanel infoPanel, UIPanel btnPanel)
    {
        yield return new WaitForSeconds(0.1f);
        float t = 0;
        LeanTween.moveLocalY(title, 235, 1);
        while (true)
        {
            if (t >= 1)
            {
                break;
            }

            t += Time.deltaTime;
            
            infoPanel.alpha = t;
            btnPanel.alpha = t;

            yield return null;
        }
    }

    /// <summary>
    /// Same flow as DisplayAward but with the item icon. Both start the GemEnd1 to GemEnd3 chain:
    /// the label springs to y 0, stays for a second, springs up to y 1000, and is hidden a second
    /// later.
    /// </summary>
    public void DisplayFoot(int num)
    {
        awardLbl.gameObject.SetActive(true);
        awardLbl.text = '+' + num.ToString();
        awardSpr.spriteName = "itm_150";
        LeanTween.moveLocalY(awardLbl.gameObject, 0, 1).setEase(LeanTweenType.easeSpring).setOnComplete(GemEnd1);
    }
    public void DisplayAward(int num)
    {
        awardLbl.gameObject.SetActive(true);
        awardLbl.text = '+' + num.ToString();
        awardSpr.spriteName = "redgem";
        LeanTween.moveLocalY(awardLbl.gameObject, 0, 1).setEase(LeanTweenType.easeSpring).setOnComplete(GemEnd1);
    }
    void GemEnd1()
    {
        // Invoke looks the method up by its string name, so GemEnd2 and GemEnd3 must keep these
        // exact names.
        Invoke("GemEnd2", 1);
    }
    void GemEnd2()
    {
        LeanTween.moveLocalY(awardLbl.gameObject, 1000, 1).setEase(LeanTweenType.easeSpring);
        Invoke("GemEnd3", 1);
    }
    void GemEnd3()
    {
        awardLbl.gameObject.SetActive(false);
    }

    public void GoldUpdate()
    {
        goldLbl.text = csData.Inst.Gold.ToString("0");
    }

    public void GemUpdate(int redgem)
    {
        redgemLbl.text = redgem.ToString("0");
    }

    /// <summary>
    /// Writes both the in-memory gold and its saved value before refreshing the label, so the
    /// display always reflects the stored amount.
    /// </summary>
    public void ConsumeGold(int gd)
    {
        csData.Inst.Gold -= gd;
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);

        Inst.GoldUpdate();
    }

    public void AddGold(int gd)
    {
        csData.Inst.Gold += gd;
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);

        Inst.GoldUpdate();
    }

    // android backbutton exit
    bool quit = false;

    void Update()
    {
        // Each case handles one front panel. Most cases close that panel and step back one level,
        // for example STAGE goes back to CHAPTER, MERC_VIEW to MERC and EQUIP to MERC_VIEW.
        switch (uiState)
        {
            case UISTATE.KINGMAKER:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    uiState = UISTATE.MERC_VIEW;
                    csMercManager.Inst.KingBox.SetActive(false);

                    BackSound();
                }
                break;
            case UISTATE.REDGEM:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    // No BackSound here, because RedgemBtn plays it itself when closing.
                    RedgemBtn();
                }
                break;
            case UISTATE.SELLSWORD:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    SellswordBtn();

                    BackSound();
                }
                break;

            case UISTATE.SKILL:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    SkillBtn();

                    BackSound();
                }
                break;

            case UISTATE.SOUND:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    SoundBtn();

                    BackSound();
                }
                break;

            case UISTATE.TRANSFORM:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;

                    // A transformer box can be opened from the mercenary view or from the skill
                    // box. The open one is checked, with the mercenary box first, and the state
                    // returns to that box's parent.
                    if (csMercManager.Inst.TransformerBox.Box.activeSelf)
                    {
                        uiState = UISTATE.MERC_VIEW;
                        csMercManager.Inst.TransformerBox.SetActive(false);
                    }
                    else if (sklSc.TransformerBox.activeSelf)
                    {
                        uiState = UISTATE.SKILL;
                        sklSc.TransformerBox.SetActive(false);
                    }

                    BackSound();
                }
                break;

            case UISTATE.ITEM:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    ItemBtn();

                    BackSound();
                }
                break;
            case UISTATE.CHAPTER:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    ChapterBtn();

                    BackSound();
                }
                break;
            case UISTATE.DUNGEON:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;
                    DungeonChapterBtn();

                    BackSound();
                }
                break;
            case UISTATE.STAGE:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;

                    stageBox.SetActive(false);
                    uiState = UISTATE.CHAPTER;

                    BackSound();
                }
                break;
            case UISTATE.DEPLOY:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;

                    deployBox.gameObject.SetActive(false);
                    // Leaving the deploy box saves the current deployment, so changes made there
                    // persist even when no battle is started.
                    csDeployBoxManager.Inst.SaveDeploy();
                    uiState = UISTATE.LOBBY;

                    BackSound();
                }
                break;
            case UISTATE.MERC:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;

                    MercBtn();

                    BackSound();
                }
                break;
            case UISTATE.MERC_VIEW:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;

                    // Hides the tagged Player object, if one is present, before closing the
                    // character info, so no character stays visible in the mercenary list.
                    GameObject player = GameObject.FindWithTag("Player");
                    if (player)
                    {
                        player.SetActive(false);
                    }
                    csMercManager.Inst.CloseCharaInfo();
                    uiState = UISTATE.MERC;

                    BackSound();
                }
                break;
            case UISTATE.LOBBY:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;

                    // The first back press in the lobby opens the quit box instead of exiting.
                    // Unless popup ads were removed, it also flags the ad manager that the player
                    // wants to exit and shows an interstitial.
                    uiState = UISTATE.QUIT;
                    StartCoroutine("OpenQuitBox");

                    if (!csData.Inst.GetBool(csWords.AD_POPUP_REMOVED))
                    {
                        csAdManager.Inst.wantToExit = true;
                        csAdManager.Inst.ShowInterstitialAd();
                    }
                }
                break;
            case UISTATE.QUIT:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;

                    quitBox.SetActive(false);

                    // Cancelling the quit clears both exit flags, so a later QuitYes will not
                    // treat the earlier interstitial as finished.
                    csAdManager.Inst.wantToExit = false;
                    csAdManager.Inst.isCloseReady = false;

                    uiState = UISTATE.LOBBY;

                    BackSound();
                }
                break;
            case UISTATE.EQUIP:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;

                    uiState = UISTATE.MERC_VIEW;
                    csItemManager.Inst.Init();
                    itemBox.SetActive(false);

                    BackSound();
                }
                break;
            case UISTATE.STAT:
                if (Input.GetKeyDown("escape") || quit)
                {
                    quit = false;

                    StatisticBtn();

                    BackSound();
                }
                break;
        }
    }

    public void EventSound()
    {
        // Sound indices: 0 is click, 1 is unavailable, 2 is event and 3 is back, going by these
        // wrapper names.
        csSoundManager.Inst.PlaySound(2, false, 1f);
    }

    public void ClickSound()
    {
        csSoundManager.Inst.PlaySound(0, false, 1f);
    }

    public void UnavailableSound()
    {
        csSoundManager.Inst.PlaySound(1, false, 1f);
    }

    public void BackSound()
    {
        csSoundManager.Inst.PlaySound(3, false, 1f);
    }

    public void OnNeverShowAgain(bool boolean)
    {
        csData.Inst.Set(csWords.NEVER_SHOW_AGAIN, boolean);
    }

    /// <summary>
    /// The box opens a tenth of a second after the key press. The warning part is shown unless the
    /// player has ticked never-show-again through OnNeverShowAgain.
    /// </summary>
    IEnumerator OpenQuitBox()
    {
        yield return new WaitForSeconds(0.1f);
        bool never = csData.Inst.GetBool(csWords.NEVER_SHOW_AGAIN);
        warningBox.SetActive(!never);
        quitBox.SetActive(true);
    }

    /// <summary>
    /// With popup ads active, pressing yes does nothing until the ad manager sets isCloseReady, so
    /// the exit waits on the interstitial flow that the lobby back press started.
    /// </summary>
    public void QuitYes()
    {
        if (csData.Inst.GetBool(csWords.AD_POPUP_REMOVED))
        {
            Application.Quit();
        }
        else
        {
            if (csAdManager.Inst.isCloseReady)
            {
                Application.Quit();
            }
        }
    }

    void ShowInterstitialAd()
    {
        csAdManager.Inst.ShowInterstitialAd();
    }

    /// <summary>
    /// Toggles the flag, its arrow icon and its saved value together; the stored value is 1 for
    /// downward and 0 for upward.
    /// </summary>
    public void BlockDirection()
    {
        if (csData.Inst.IsDownward)
        {
            csData.Inst.IsDownward = false;
            blockDirSpr.spriteName = "arrowUp";
            csData.Inst.Set(csWords.BLOCK_DIR, 0);
        }
        else
        {
            csData.Inst.IsDownward = true;
            blockDirSpr.spriteName = "arrowDown";
            csData.Inst.Set(csWords.BLOCK_DIR, 1);
        }
    }

    /// <summary>
    /// The saved value 1 means muted and 0 means unmuted, which is the reverse sense of an "on"
    /// flag.
    /// </summary>
    public void SFXSpeaker()
    {
        if (csData.Inst.IsSFXMute)
        {
            csData.Inst.IsSFXMute = false;
            sfxSpr.spriteName = "audioOn";
            csSoundManager.Inst.ResumeSound();
            csData.Inst.Set(csWords.SFX, 0);
        }
        else
        {
            csData.Inst.IsSFXMute = true;
            sfxSpr.spriteName = "audioOff";
            csSoundManager.Inst.StopSound();
            csData.Inst.Set(csWords.SFX, 1);
        }
    }

    public void MusicSpeaker()
    {
        if (csData.Inst.IsMscMute)
        {
            csData.Inst.IsMscMute = false;
            mscSpr.spriteName = "musicOn";
            csMusic.Inst.PlaySound();
            csData.Inst.Set(csWords.MUSIC, 0);
        }
        else
        {
            csData.Inst.IsMscMute = true;
            mscSpr.spriteName = "musicOff";
            csMusic.Inst.StopSound();
            csData.Inst.Set(csWords.MUSIC, 1);
        }
    }

    public void ItemBtn()
    {
        if (uiState == UISTATE.ITEM)
        {
            uiState = UISTATE.LOBBY;

            // Init is called before the box is hidden so that the item manager is reset for the
            // next opening.
            csItemManager.Inst.Init();
            itemBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.ITEM;

            itemBox.SetActive(true);
            // The arrange coroutine is started on the item manager itself, so it keeps running
            // even if the lobby stops its own coroutines.
            csItemManager.Inst.StartCoroutine("ArrangeItemInDplBox");
        }
    }

    public void SkillBtn()
    {
        if (uiState == UISTATE.SKILL)
        {
            uiState = UISTATE.LOBBY;

            skillBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.SKILL;

            skillBox.SetActive(true);
            sklSc.StartCoroutine("ArrangeSkillInDplBox");
        }
    }

    public void SoundBtn()
    {
        if (uiState == UISTATE.SOUND)
        {
            uiState = UISTATE.LOBBY;

            soundBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.SOUND;

            soundBox.SetActive(true);
        }
    }

    public void MercBtn()
    {
        if (uiState == UISTATE.MERC)
        {
            uiState = UISTATE.LOBBY;
            mercBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.MERC;
            mercBox.SetActive(true);
            csMercManager.Inst.ArrangeCharaInMrcBox();
        }
    }

    /// <summary>
    /// Opens the chapter list with pointer 0 on the highest chapter unlocked by special clears and
    /// pointer 1 on the row for the current clear stage.
    /// </summary>
    public void ChapterBtn()
    {
        if (uiState == UISTATE.CHAPTER)
        {
            uiState = UISTATE.LOBBY;

            chapterBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.CHAPTER;

            chapterBox.SetActive(true);

            int currentChp = csData.Inst.GetInt(csWords.SPECIAL_CLEAR);
            if (currentChp > 3)
            {
                currentChp = 3;
            }

            Transform newSpriteTransform = newStagePointers[0].transform;
            // Parenting the pointer and zeroing its local position pins it to the chapter button;
            // the OnClick message then makes that chapter behave as if it had been tapped.
            newSpriteTransform.parent = chapterTfs[currentChp].transform;
            newSpriteTransform.localPosition = Vector3.zero;
            chapterTfs[currentChp].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            newSpriteTransform = newStagePointers[1].transform;

            UIToggledObjects activator = chapterTfs[currentChp].GetComponent<UIToggledObjects>();

            int currentstg = csData.Inst.GetInt(csWords.CLEAR_STAGE);
            // The clear stage is bucketed by tens into a child name; for example a clear stage of
            // 47 gives 4, so the pointer goes under the child named "4".
            int curstgtens = Mathf.FloorToInt(currentstg / 10f);
            Transform target = activator.activate[0].transform.FindChild(curstgtens.ToString());
            // When no child matches the bucket, the exact thresholds 91, 181, 271 and 331 map to
            // special entries s1 to s3. At 331, the special-clear count 3 to 6 picks s4 to s7.
            if (target == null)
            {
                if(currentstg == 91)
                {
                    target = activator.activate[0].transform.FindChild("s1");
                }
                else if(currentstg == 181)
                {
                    target = activator.activate[0].transform.FindChild("s2");
                }
                else if (currentstg == 271)
                {
                    target = activator.activate[0].transform.FindChild("s3");
                }
                else if (currentstg == 331)
                {
                    int spc = csData.Inst.GetInt(csWords.SPECIAL_CLEAR);
                    Debug.Log(spc);
                    if(spc == 3)
                    {
                        target = activator.activate[0].transform.FindChild("s4");
                    }
                    else if(spc == 4)
                    {
                        target = activator.activate[0].transform.FindChild("s5");
                    }
                    else if (spc == 5)
                    {
                        target = activator.activate[0].transform.FindChild("s6");
                    }
                    else if (spc == 6)
                    {
                        target = activator.activate[0].transform.FindChild("s7");
                    }
                }
            }
            newSpriteTransform.parent = target;
            newSpriteTransform.localPosition = Vector3.zero;
        }
    }
    public void DungeonChapterBtn()
    {
        if (uiState == UISTATE.DUNGEON)
        {
            uiState = UISTATE.LOBBY;

            dungeonChapterBox.SetActive(false);

            csDungeon.Inst.End();
        }
        else
        {
            // Entering dungeons needs a network connection. Without one, a toast is shown and the
            // state stays unchanged.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                string noConnect = csInfo.Inst.GetInternetReachablilty();
                AndroidToast.ShowToastNotification(noConnect, 0);
                csLobbyManager.Inst.UnavailableSound();
                return;
            }

            for (int i = 0; i < dungeonLocks.Length; i++)
            {
                dungeonLocks[i].SetActive(true);
            }

            uiState = UISTATE.DUNGEON;

            // The saved clear count is keyed by today's dungeon id, so each dungeon keeps its own
            // progress. One more stage than cleared is unlocked, capped at 7; for example 2
            // cleared gives 3, so locks 0 to 2 open.
            int currentstg = csData.Inst.GetInt(csWords.DUNGEON_CLEAR_STAGE + csInfo.Inst.TodayOfDungeonID()) + 1;
            if (currentstg > 7)
            {
                currentstg = 7;
            }

            for (int i = 0; i < currentstg; i++)
            {
                dungeonLocks[i].SetActive(false);
            }

            csDungeon.Inst.Init();

            dungeonChapterBox.SetActive(true);
        }
    }
    /// <summary>
    /// Stage is the label number minus one. Stages 0 and 1 need 1 key, 2 and 3 need 2, 4 and 5 need
    /// 3, and any higher stage needs 4 plus a free unit slot. Keys are only checked here; this
    /// method does not deduct them.
    /// </summary>
    public void SelectDungeon(UILabel lbl)
    {
        csData.Inst.Stage = int.Parse(lbl.text) - 1;

        if (csData.Inst.Stage == 0 || csData.Inst.Stage == 1)
        {
            if (csDungeon.Inst.DungeonKey < 1)
            {
                // 키부족
                SetInfoLabel(StringUID.INFO_KEY);
                return;
            }
        }
        else if (csData.Inst.Stage == 2 || csData.Inst.Stage == 3)
        {
            if (csDungeon.Inst.DungeonKey < 2)
            {
                // 키부족
                SetInfoLabel(StringUID.INFO_KEY);
                return;
            }
        }
        else if (csData.Inst.Stage == 4 || csData.Inst.Stage == 5)
        {
            if (csDungeon.Inst.DungeonKey < 3)
            {
                // 키부족
                SetInfoLabel(StringUID.INFO_KEY);
                return;
            }
        }
        else
        {
            if (csMercManager.Inst.NoMoreRoom())
            {
                Inst.SetInfoLabel(StringUID.MAXUNIT);
                Inst.UnavailableSound();
                return;
            }

            if (csDungeon.Inst.DungeonKey < 4)
            {
                // 키부족
                SetInfoLabel(StringUID.INFO_KEY);
                return;
            }
        }

        // IsDungeon tells later code that the deploy and battle belong to a dungeon run rather
        // than a chapter stage.
        csData.Inst.IsDungeon = true;
        dungeonChapterBox.SetActive(false);
        Ready();
        ClickSound();
        uiState = UISTATE.DEPLOY;
    }

    /// <summary>
    /// Clears the dungeon and special modes so that the stage picked next counts as a normal
    /// chapter stage, then relocks all seven stage buttons before Unlock opens the allowed ones.
    /// </summary>
    public void SelectStage(GameObject go)
    {
        if (csData.Inst.IsDungeon)
        {
            csData.Inst.IsDungeon = false;
        }

        if(csData.Inst.Special > 0)
        {
            csData.Inst.Special = 0;
        }

        // The chapter number comes from the button's GameObject name, so each chapter button must
        // be named with a plain integer.
        csData.Inst.Chapter = int.Parse(go.name);

        for (int i = 0; i < 7; i++)
        {
            locks[i].SetActive(true);
        }

        StartCoroutine("Unlock");
        ClickSound();
    }

    /// <summary>
    /// Waits for the end of the frame before unlocking. Each chapter covers ten clear-stage values;
    /// for example clear stage 35 in chapter 3 leaves 5, so locks 0 to 4 open, while in chapter 2
    /// it leaves 15, which is capped to 7. A negative remainder unlocks nothing.
    /// </summary>
    IEnumerator Unlock()
    {
        yield return new WaitForEndOfFrame();

        int clr = csData.Inst.GetInt(csWords.CLEAR_STAGE);

        clr -= (csData.Inst.Chapter * 10);

        if (clr > 7)
        {
            clr = 7;
        }

        for (int i = 0; i < clr; i++)
        {
            locks[i].SetActive(false);
        }

        stageBox.SetActive(true);
        uiState = UISTATE.STAGE;
    }
    public void SelectStage2(UILabel lbl)
    {
        // The label shows stages counted from one, so label "5" stores Stage 4.
        csData.Inst.Stage = int.Parse(lbl.text) - 1;

        stageBox.SetActive(false);
        chapterBox.SetActive(false);
        uiState = UISTATE.DEPLOY;

        Ready();
        ClickSound();
    }

    public void CreditBtn()
    {
        uiState = UISTATE.CREDIT;
        creditBox.SetActive(true);
        Transform tr = creditBox.transform;
        Transform trChild = tr.FindChild("Label");
        StartCoroutine("CreditLabel", trChild);
    }
    /// <summary>
    /// Scrolls the credits upward until the first tap. It then hides the box, resets the label to y
    /// -800 for the next run and returns the state to SOUND, the panel the credits are opened from.
    /// </summary>
    IEnumerator CreditLabel(Transform lblTf)
    {
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                creditBox.SetActive(false);
                lblTf.localPosition = new Vector3(0, -800, 0);
                uiState = UISTATE.SOUND;
                break;
            }
            lblTf.Translate(Vector3.up * Time.deltaTime * 0.05f);
            yield return null;
        }
    }
    public void StatisticBtn()
    {
        if (uiState == UISTATE.STAT)
        {
            uiState = UISTATE.LOBBY;
            statBox.SetActive(false);
            // The banner is hidden while statistics are open and shown again on close, with the
            // Google Plus button created and hidden in step.
            csAdManager.Inst.ShowBanner();
            csGooglePlusButton.Inst.HideBtn();
        }
        else
        {
            uiState = UISTATE.STAT;
            statBox.SetActive(true);
            csStatistic.Inst.SetStatistic();
            csAdManager.Inst.HideBanner();
            csGooglePlusButton.Inst.Create();
        }
    }
    public void RedgemBtn()
    {
        if (uiState == UISTATE.REDGEM)
        {
            uiState = preState;
            BackSound();
            redgemBox.SetActive(false);
        }
        else
        {
            preState = uiState;
            uiState = UISTATE.REDGEM;
            redgemBox.SetActive(true);
        }
    }
    public void SellswordBtn()
    {
        if (uiState == UISTATE.SELLSWORD)
        {
            uiState = UISTATE.LOBBY;
            sellswordBox.SetActive(false);
        }
        else
        {
            uiState = UISTATE.SELLSWORD;
            sellswordBox.SetActive(true);
            csSellsword.Inst.Init();
        }
    }
    /// <summary>
    /// The special number comes from the button name after its first character; for example "s3"
    /// gives 3. Specials 1 to 4 need clear stage 91, 181, 271 or 331, otherwise Special is reset to
    /// 0 and nothing opens. Numbers above 4 have no requirement.
    /// </summary>
    public void SpecialBtn(GameObject go)
    {
        csData.Inst.IsDungeon = false;
        csData.Inst.Special = int.Parse(go.name.Substring(1));

        // 잠김 조건
        switch(csData.Inst.Special)
        {
            case 1:
                if (csData.Inst.GetInt(csWords.CLEAR_STAGE) < 91)
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
            case 2:
                if (csData.Inst.GetInt(csWords.CLEAR_STAGE) < 181)
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
            case 3:
                if (csData.Inst.GetInt(csWords.CLEAR_STAGE) < 271)
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
            case 4:
                if (csData.Inst.GetInt(csWords.CLEAR_STAGE) < 331)
                {
                    csData.Inst.Special = 0;
                    return;
                }
                break;
        }

        chapterBox.SetActive(false);
        uiState = UISTATE.DEPLOY;

        Ready();
    }
    public void Ready()
    {
        deployBox.gameObject.SetActive(true);
        csDeployBoxManager.Inst.StartCoroutine("ArrangeCharaInDplBox");
    }
    public void SetInfoLabel(StringUID suid)
    {
        infoLbl.gameObject.SetActive(true);
        infoLbl.text = Linguist.Inst.GetString(suid);
        StartCoroutine("InfoLblStoper");
    }
    /// <summary>
    /// Calls from SetInfoLabel in quick succession each stop the pending hider and start a new one,
    /// so the label stays for two seconds after the most recent message. Stopping by name only
    /// affects coroutines that were started by name.
    /// </summary>
    IEnumerator InfoLblStoper()
    {
        StopCoroutine("InfoLblHider");
        yield return new WaitForEndOfFrame();
        StartCoroutine("InfoLblHider");
    }
    IEnumerator InfoLblHider()
    {
        yield return new WaitForSeconds(2);
        infoLbl.gameObject.SetActive(false);
    }
    public void Acheivement()
    {
        csGooglePlay.Inst.ShowAchievement();
    }
    public void Leaderboard()
    {
        csGooglePlay.Inst.ShowLeaderBoards();
    }
    public void BuyGem(GameObject go)
    {
        // The button's name gives the product index 0 to 5, matching the order of payLbls; any
        // other number buys nothing.
        int num = int.Parse(go.name);

        switch (num)
        {
            case 0:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p1000);
                break;
            case 1:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p5000);
                break;
            case 2:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p10000);
                break;
            case 3:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p20000);
                break;
            case 4:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p30000);
                break;
            case 5:
                SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(csPay.Inst.p50000);
                break;
        }
    }
    public void ShowOfferWall()
    {
        csTapjoy.Inst.ShowOffer();
    }
    #region REWARDVIDEO
    public void ShowAd()
    {
        // Plays a rewarded video only when the ad manager reports one is ready; otherwise a toast
        // tells the player no ad is available.
        if (csAdManager.Inst.GetReadyToRewardAD())
        {
            csAdManager.Inst.ShowAd("rewardedVideo");
        }
        else
        {
            string readyToAD = csInfo.Inst.GetReadyToAD();
            AndroidToast.ShowToastNotification(readyToAD, 0);
        }
    }
    #endregion

    public void ItemBoxOpen()
    {
        itemBox.SetActive(true);
    }
    /// <summary>
    /// Returns to the mercenary view rather than the lobby, matching the EQUIP back-key branch.
    /// </summary>
    public void ItemBoxClose()
    {
        uiState = UISTATE.MERC_VIEW;
        csItemManager.Inst.Init();
        itemBox.SetActive(false);
    }
    public void OpenKingsload()
    {
        kingsload.SetActive(true);
    }
    public void Homepage()
    {
        Application.OpenURL(csWords.APP_HOMEPAGE);
    }
    public void Instagram()
    {
        Application.OpenURL("https://instagram.com/examplestudio");
    }
    public void Twitter()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }
    public void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }
    public void GooglePlayStore()
    {
        // Builds the store page address from the app's package name.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + csInfo.Inst.PKGName);
    }
    public void TormeVexHomepage()
    {
        Application.OpenURL("http://publisher-site.example");
    }
    public void TormeVexFacebook()
    {
        Application.OpenURL("https://www.facebook.com/examplepublisher");
    }
    public void TormeVexTwitter()
    {
        Application.OpenURL("https://twitter.com/examplepublisher");
    }
    public void Quit()
    {
        quit = true;
    }
}
