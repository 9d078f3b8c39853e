/*
 * Runs one special-mode or dungeon battle: Start spawns enemies or a boss from csData stat tables,
 * then places the saved party on csGrid, and a boss's two-second entry tween calls ReadyToBattle,
 * which fills the six-slot panel queue and switches csBattleStat into FIGHT. During a fight each
 * tap below the top 30% of the screen goes through ExcuteBlock, which compares its side with the
 * front panel and starts either that panel's player attacks or the enemy attacks, then shifts the
 * queue. MoveForward and MoveForward2 advance the run: respawn the boss with scaled stats, deploy
 * a fresh wave, or declare victory. On victory, CreateTreasure rolls rewards into parallel lists
 * and DisplayTreasure shows them and writes them into csData. The wave counter, the isReady flag
 * and bossSc carry state between these steps, and pausing works by setting Time.timeScale close to
 * zero.
 */
using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class csSpecial : MonoBehaviour
{
    /// <summary>
    /// Set only in the non-dungeon branch of MoveForward2. BackBtn reads it to decide whether a won
    /// Special 6 run opens the "invite" scene.
    /// </summary>
    private bool victory = false;
    /// <summary>
    /// Set by Quit and consumed on the next Update, which clears it and pauses. A UI button can
    /// therefore pause through the same path as the escape key.
    /// </summary>
    private bool quit = false;
    /// <summary>
    /// Guards ReadyToBattle so panel setup, the wave increment and the TimeCal start happen once
    /// per wave. ReadyToBattle sets it, and it is cleared whenever MoveForward or MoveForward2
    /// deploys a new wave.
    /// </summary>
    private bool isReady = false;
    /// <summary>
    /// In dungeons, ReadyToBattle increments this at the start of each fight, so it is 1 during the
    /// first fight and MoveForward2 declares victory once it reaches 6. In other modes, MoveForward
    /// increments it after each cleared wave. It also offsets dungeon enemy stat rows and scales
    /// reward gold.
    /// </summary>
    private int wave = 0;
    /// <summary>
    /// Counts the enemies spawned in Special &gt;= 8 mode and is never reset within the scene. It
    /// selects each enemy's look and stat row and raises its stats, so every wave of six starts six
    /// higher than the last.
    /// </summary>
    private int monsterNum = 0;
    /// <summary>
    /// The boss unit created by DeployEnemy. RespawnEnemy reactivates and re-stats this same object
    /// for later boss phases instead of spawning a new one.
    /// </summary>
    private csUnit bossSc;

    /// <summary>
    /// Reward lists filled by CreateTreasure and emptied into csData by DisplayTreasure. golds
    /// stores -1 for each gold drop, so its size counts the drops while goldQuant holds the amount
    /// at the same index. runes and runeQuant are paired the same way. rings, necks, potis and
    /// jewels hold one item id per drop, each worth quantity 1.
    /// </summary>
    private BetterList<int> golds = new BetterList<int>();
    private BetterList<int> rings = new BetterList<int>();
    private BetterList<int> necks = new BetterList<int>();
    private BetterList<int> potis = new BetterList<int>();
    private BetterList<int> jewels = new BetterList<int>();
    private BetterList<int> runes = new BetterList<int>();
    /// <summary>
    /// Only its size is read: any entry makes DisplayTreasure grant today's dungeon hero as a new
    /// character.
    /// </summary>
    private BetterList<int> heros = new BetterList<int>();
    private BetterList<int> goldQuant = new BetterList<int>();
    private BetterList<int> runeQuant = new BetterList<int>();
    /// <summary>
    /// The panel queue. Index 0 is the front panel that a tap is checked against. ExcuteBlock
    /// shifts the others toward index 0 and refills the last index, and ReadyToBattle fills any
    /// empty index.
    /// </summary>
    [HideInInspector]
    public csPanel[] panelScs = new csPanel[6]; // maxpanel
    /// <summary>
    /// Local position of each queue slot, 72 units apart. Here slot 0 sits at y 36 and each later
    /// slot sits lower, down to -324. panelVecs2 is used when csData.IsDownward is set and runs the
    /// other way: slot 0 at -252, climbing to 108. Both tables need one entry per panelScs slot.
    /// </summary>
    private readonly Vector2[] panelVecs = { new Vector2(0, 36), new Vector2(0, -36), new Vector2(0, -108), new Vector2(0, -180), new Vector2(0, -252), new Vector2(0, -324) };
    private readonly Vector2[] panelVecs2 = { new Vector2(0, -252), new Vector2(0, -180), new Vector2(0, -108), new Vector2(0, -36), new Vector2(0, 36), new Vector2(0, 108) };
    /// <summary>
    /// Every player unit spawned by DeployPlayer, in spawn order.
    /// </summary>
    private BetterList<csUnit> players = new BetterList<csUnit>();
    public BetterList<csUnit> Players
    {
        get { return players; }
        set { players = value; }
    }

    /// <summary>
    /// Reward display slots, filled front to back by DisplayTreasure. A single CreateTreasure roll
    /// yields at most six entries, so these arrays need at least six elements.
    /// </summary>
    [SerializeField] private UISprite[] treasureSprs;
    [SerializeField] private UILabel[] treasureLbls;
    /// <summary>
    /// Shows "current/total" in dungeons and the plain wave number in other modes.
    /// </summary>
    [SerializeField] private UILabel waveLbl;
    [SerializeField] private GameObject pauseBox;
    [SerializeField] private GameObject replayBtn;

    /// <summary>
    /// Component on the same GameObject, fetched in Awake. ExcuteBlock starts its SkillAttack
    /// coroutine by name when the skill gauge fills.
    /// </summary>
    private csSkillAttack skAtkSc;

    private static csSpecial inst;
    /// <summary>
    /// The first access searches the scene and caches the result. While no csSpecial exists it
    /// returns null and searches again on the next access.
    /// </summary>
    public static csSpecial Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csSpecial>();
            }

            return inst;
        }
    }

    /// <summary>
    /// Sets up the wave label before Start deploys anything. Dungeon stage 6 is a single boss
    /// fight, so its total is 1, and other stages have 6 waves. The replay button is hidden in
    /// dungeons, so ReplayBtn can only be reached outside them.
    /// </summary>
    void Awake()
    {
        skAtkSc = GetComponent<csSkillAttack>();

        if (csData.Inst.IsDungeon)
        {
            waveLbl.text = (csData.Inst.Stage == 6) ? "0/1" : "0/6";
            replayBtn.SetActive(false);
        }
        else
            waveLbl.text = "1";
    }

    /// <summary>
    /// Enemies are deployed before players. In the boss branches, ReadyToBattle runs only when the
    /// two-second tween finishes, and by then DeployPlayer has filled the player grid slots whose
    /// animations ReadyToBattle stops.
    /// </summary>
    void Start()
    {
        DeployEnemy();
        DeployPlayer();
    }

    /// <summary>
    /// Both branches spawn the "Unit/p" prefab, attach a weapon prefab to the right hand, register
    /// the unit in players and csGrid.GridUnits, and load its stats from a saved character slot.
    /// Each spawn raises csBattleStat's NumOfPlayer and TotalAtkOfChara.
    /// </summary>
    void DeployPlayer()
    {
        // Special 9 fields a single hero at grid slot 4 instead of the saved formation.
        if (csData.Inst.Special == 9)
        {
            for (int i = 1; i <= csData.Inst.MaxChar; i++)
            {
                // Scans saved character slots 1..MaxChar. TRUE_ID 1 marks a used slot, and the
                // first used slot whose class is -1 is chosen. The break stops the loop after one
                // unit; if no slot matches, no player is spawned.
                if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 1)
                {
                    int classId = csData.Inst.GetInt(csWords.CLASS + i);
                    if (classId == -1)
                    {
                        csBattleStat.Inst.NumOfPlayer++;

                        int weaponSprite = csData.Inst.GetInt(csWords.WEAPON_SPRITE + i);

                        GameObject chara = (GameObject)Instantiate(Resources.Load("Unit/p"));
                        Transform charaTf = chara.transform;
                        charaTf.localPosition = csGrid.Inst.GridVecs[4];
                        csUnit charaSc = charaTf.GetComponent<csUnit>();
                        players.Add(charaSc);
                        // ReadyToBattle and MoveForward2 scan GridUnits slots 0..5 to stop and
                        // restart player animations, so the unit must be registered here as well
                        // as in players.
                        csGrid.Inst.GridUnits[4] = charaSc;
                        charaSc.TkAnim.Play(classId + csWords.ani);
                        charaSc.loc = 4;

                        // The weapon prefab is chosen by the saved sprite number. DisplayTreasure
                        // gives new heroes a number from 1 to 10, matching prefabs "Weapon/w_1"
                        // through "Weapon/w_10".
                        GameObject weapon = (GameObject)Instantiate(Resources.Load("Weapon/w_" + weaponSprite));
                        Transform weaponTf = weapon.transform;
                        weaponTf.parent = charaSc.GetRightHand();
                        // Reparenting under the hand bone and zeroing the local position puts the
                        // weapon exactly on the hand's anchor.
                        weaponTf.localPosition = Vector3.zero;

                        charaSc.classID = classId;
                        // The stats come from the character slot number i, not from the grid slot
                        // the unit stands on.
                        charaSc.GetStatSc().SetStat(i);

                        csBattleStat.Inst.TotalAtkOfChara += charaSc.GetStatSc().ATK;

                        break;
                    }
                }
            }
        }
        else
        {
            // Grid slot i takes the character saved in slot LOCATION+i, and a value of 0 or less
            // leaves the grid slot empty. Example: LOCATION+2 = 3 places character slot 3 at grid
            // position 2, reading its class, weapon and stats from the keys ending in 3.
            for (int i = 0; i < csData.Inst.Locs.Length; i++)
            {
                int loc = csData.Inst.GetInt(csWords.LOCATION + i);

                if (loc > 0)
                {
                    csBattleStat.Inst.NumOfPlayer++;

                    // The class and weapon are keyed by the character slot loc, while position,
                    // GridUnits and charaSc.loc use the grid index i.
                    int classId = csData.Inst.GetInt(csWords.CLASS + loc);
                    int weaponSprite = csData.Inst.GetInt(csWords.WEAPON_SPRITE + loc);

                    GameObject chara = (GameObject)Instantiate(Resources.Load("Unit/p"));
                    Transform charaTf = chara.transform;
                    charaTf.localPosition = csGrid.Inst.GridVecs[i];
                    csUnit charaSc = charaTf.GetComponent<csUnit>();
                    players.Add(charaSc);
                    csGrid.Inst.GridUnits[i] = charaSc;
                    charaSc.TkAnim.Play(classId + csWords.ani);
                    charaSc.loc = i;

                    GameObject weapon = (GameObject)Instantiate(Resources.Load("Weapon/w_" + weaponSprite));
                    Transform weaponTf = weapon.transform;
                    weaponTf.parent = charaSc.GetRightHand();
                    weaponTf.localPosition = Vector3.zero;

                    charaSc.classID = classId;
                    charaSc.GetStatSc().SetStat(loc);

                    csBattleStat.Inst.TotalAtkOfChara += charaSc.GetStatSc().ATK;
                }
            }
        }
    }

    /// <summary>
    /// Adds a stage offset to a weekday offset, and the result is the base for dungeon enemy looks.
    /// Example: stage 2 on a Wednesday gives 100 + 20 = 120, and DeployEnemy then picks looks
    /// 120..129. Stage 6 and unknown stages add nothing for the stage. DateTime.Now uses the
    /// device's local clock, so the weekday follows the device's time zone.
    /// </summary>
    int GetDungeonMonsterLook()
    {
        int baseLook = 0;

        switch (csData.Inst.Stage)
        {
            case 1:
                baseLook += 50;
                break;
            case 2:
                baseLook += 100;
                break;
            case 3:
                baseLook += 150;
                break;
            case 4:
                baseLook += 200;
                break;
            case 5:
                baseLook += 260;
                break;
            default:
                break;
        }

        DateTime now = DateTime.Now;
        switch (now.DayOfWeek)
        {
            case DayOfWeek.Monday:
                break;
            case DayOfWeek.Tuesday:
                baseLook += 10;
                break;
            case DayOfWeek.Wednesday:
                baseLook += 20;
                break;
            case DayOfWeek.Thursday:
                baseLook += 30;
                break;
            case DayOfWeek.Friday:
                baseLook += 40;
                break;
            case DayOfWeek.Saturday:
                baseLook += 50;
                break;
            case DayOfWeek.Sunday:
                baseLook += 60;
                break;
            default:
                break;
        }

        return baseLook;
    }

    /// <summary>
    /// First enemy stat row for a dungeon stage. DeployEnemy adds the wave to it, and
    /// CreateTreasure divides it by 10 to scale gold. Stage 6 and unknown stages get 0.
    /// </summary>
    int GetDungeonMonsterStat()
    {
        switch (csData.Inst.Stage)
        {
            case 1:
                return 65;
            case 2:
                return 130;
            case 3:
                return 195;
            case 4:
                return 260;
            case 5:
                return 320;       
        }
        return 0;
    }

    /// <summary>
    /// Chooses one of three setups: a six-enemy dungeon wave or the dungeon boss, an endless
    /// six-enemy wave for Special &gt;= 8, or a single special boss. Every unit comes from
    /// csObjectPool and is counted in csBattleStat.NumOfEnemy. Only the boss branches tween into
    /// place and call ReadyToBattle, and the six-enemy branches rely on isReady being cleared by
    /// their callers so a later ReadyToBattle call runs again.
    /// </summary>
    public void DeployEnemy()
    {
        if (csData.Inst.IsDungeon)
        {
            if (csData.Inst.Stage != 6)
            {
                int lookBase = GetDungeonMonsterLook();
                int statBase = GetDungeonMonsterStat();

                // Enemy grid slots begin right after the player slots, at index Locs.Length, and
                // this branch fills six of them.
                for (int i = csData.Inst.Locs.Length; i < csData.Inst.Locs.Length + 6; i++)
                {
                    Transform enemyTf = csObjectPool.Inst.GetObj(7); // enemy
                    // Placed 13 units to the right of its grid position.
                    enemyTf.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 13;
                    enemyTf.gameObject.SetActive(true);

                    // The integer Random.Range excludes its upper bound, so look is
                    // lookBase..lookBase+9. The clip played is look + 1000 followed by
                    // csWords.ani.
                    int look = UnityEngine.Random.Range(lookBase, lookBase + 10);

                    csUnit enemySc = enemyTf.GetComponent<csUnit>();
                    enemySc.TkAnim.Play((look + 1000) + csWords.ani);
                    enemySc.loc = i;

                    // The wave value here is the one from before ReadyToBattle increments it.
                    // Stage 1 therefore reads rows 65 through 70 across its six deployments: 65 at
                    // wave 0, and 70 when the sixth wave deploys at wave 5.
                    string[] eachStats = csData.Inst.GetEnemyStat(statBase + wave);

                    // The row has 22 columns: core stats, status chances, bonus percentages and
                    // special attack flags. int.Parse and float.Parse throw on a malformed cell,
                    // and float.Parse follows the current culture's decimal separator.
                    int hp = int.Parse(eachStats[0]);
                    int atk = int.Parse(eachStats[1]);
                    int def = int.Parse(eachStats[2]);
                    int lck = int.Parse(eachStats[3]);
                    int gold = int.Parse(eachStats[4]);
                    int sleep = int.Parse(eachStats[5]);
                    int paral = int.Parse(eachStats[6]);
                    int berser = int.Parse(eachStats[7]);
                    float addDmg = float.Parse(eachStats[8]);
                    float cri = float.Parse(eachStats[9]);
                    float heal = float.Parse(eachStats[10]);
                    float poison = float.Parse(eachStats[11]);
                    float bleed = float.Parse(eachStats[12]);
                    int douatk = int.Parse(eachStats[13]);
                    int rowatk = int.Parse(eachStats[14]);
                    int colatk = int.Parse(eachStats[15]);
                    int ignatk = int.Parse(eachStats[16]);
                    int vnpatk = int.Parse(eachStats[17]);
                    int trhatk = int.Parse(eachStats[18]);
                    int excatk = int.Parse(eachStats[19]);
                    int gutatk = int.Parse(eachStats[20]);
                    int allatk = int.Parse(eachStats[21]);

                    csStat enemyStatSc = enemySc.GetStatSc();
                    enemyStatSc.SetStat(hp, atk, def, lck, gold, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk, vnpatk, trhatk, excatk, gutatk, allatk);
                    // Refreshes the HP display after SetStat has replaced the stats.
                    enemySc.UpdateHP();

                    csBattleStat.Inst.NumOfEnemy++;
                }
            }
            else
            {
                //boss
                Transform enemyTf = csObjectPool.Inst.GetObj(3);
                // The dungeon boss occupies centre enemy slot 8. It starts 10 units to the right
                // and the tween at the end of this branch moves it onto the slot.
                enemyTf.localPosition = csGrid.Inst.GridVecs[8] + Vector3.right * 10;
                enemyTf.gameObject.SetActive(true);

                bossSc = enemyTf.GetComponent<csUnit>();
                // The boss's look comes from today's dungeon id rather than from the stage.
                bossSc.TkAnim.Play(csInfo.Inst.TodayOfDungeonID() + csWords.ani);
                tk2dSprite temp = enemyTf.GetComponentInChildren<tk2dSprite>();
                // The boss sprite is drawn at twice normal size.
                temp.scale = Vector3.one * 2f;

                csGrid.Inst.GridUnits[8] = bossSc;
                bossSc.loc = 8;

                // Uses special boss row 5, with HP multiplied by 5 and gold by 4.
                string[] eachStats = csData.Inst.GetSpecialBossStat(5);

                int hp = int.Parse(eachStats[0]) * 5;
                int atk = int.Parse(eachStats[1]);
                int def = int.Parse(eachStats[2]);
                int lck = int.Parse(eachStats[3]);
                int gold = int.Parse(eachStats[4]) * 4;
                int sleep = int.Parse(eachStats[5]);
                int paral = int.Parse(eachStats[6]);
                int berser = int.Parse(eachStats[7]);
                float addDmg = float.Parse(eachStats[8]);
                float cri = float.Parse(eachStats[9]);
                float heal = float.Parse(eachStats[10]);
                float poison = float.Parse(eachStats[11]);
                float bleed = float.Parse(eachStats[12]);
                int douatk = int.Parse(eachStats[13]);
                int rowatk = int.Parse(eachStats[14]);
                int colatk = int.Parse(eachStats[15]);
                int ignatk = int.Parse(eachStats[16]);

                csStat bossStatSc = bossSc.GetStatSc();
                // Uses the 17-argument overload, which takes the row's first 17 columns only.
                bossStatSc.SetStat(hp, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk);
                bossSc.UpdateHP();

                csBattleStat.Inst.NumOfEnemy++;

                // LeanTween moves the boss onto its slot over 2 seconds with csBattleStat's ease
                // type, and its completion callback ReadyToBattle starts the fight.
                LeanTween.move(enemyTf.gameObject, csGrid.Inst.GridVecs[8], 2).setEase(csBattleStat.Inst.easeMoveType).setOnComplete(ReadyToBattle);
            }
        }
        else if (csData.Inst.Special >= 8)
        {
            // The endless branch: six enemies per wave whose strength rises with monsterNum.
            for (int i = csData.Inst.Locs.Length; i < csData.Inst.Locs.Length + 6; i++)
            {
                Transform enemyTf = csObjectPool.Inst.GetObj(7); // enemy
                enemyTf.localPosition = csGrid.Inst.GridVecs[i] + Vector3.right * 10;
                enemyTf.gameObject.SetActive(true);

                // Looks and status rows cycle through 0..329. Example: the 331st enemy (monsterNum
                // 330) reuses look 0.
                int look = monsterNum % 330;

                csUnit enemySc = enemyTf.GetComponent<csUnit>();
                enemySc.TkAnim.Play((look + 1000) + csWords.ani);
                enemySc.loc = i;

                // Core stats grow from row 0 with the running count, while status and special
                // attack values come from the look row. Example: monsterNum 12 gives row-0 HP +
                // 360, ATK + 24, DEF + 12 and gold + 12, with row 12's other columns.
                string[] baseStats = csData.Inst.GetEnemyStat(0);
                string[] eachStats = csData.Inst.GetEnemyStat(look);

                int hp = int.Parse(baseStats[0]) + monsterNum * 30;
                int atk = int.Parse(baseStats[1]) + monsterNum * 2;
                int def = int.Parse(baseStats[2]) + monsterNum;
                int lck = int.Parse(baseStats[3]);
                int gold = int.Parse(baseStats[4]) + monsterNum;
                int sleep = int.Parse(eachStats[5]);
                int paral = int.Parse(eachStats[6]);
                int berser = int.Parse(eachStats[7]);
                float addDmg = float.Parse(eachStats[8]);
                float cri = float.Parse(eachStats[9]);
                float heal = float.Parse(eachStats[10]);
                float poison = float.Parse(eachStats[11]);
                float bleed = float.Parse(eachStats[12]);
                int douatk = int.Parse(eachStats[13]);
                int rowatk = int.Parse(eachStats[14]);
                int colatk = int.Parse(eachStats[15]);
                int ignatk = int.Parse(eachStats[16]);
                int vnpatk = int.Parse(eachStats[17]);
                int trhatk = int.Parse(eachStats[18]);
                int excatk = int.Parse(eachStats[19]);
                int gutatk = int.Parse(eachStats[20]);
                int allatk = int.Parse(eachStats[21]);

                csStat enemyStatSc = enemySc.GetStatSc();
                enemyStatSc.SetStat(hp, atk, def, lck, gold, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk, vnpatk, trhatk, excatk, gutatk, allatk);
                enemySc.UpdateHP();

                csBattleStat.Inst.NumOfEnemy++;

                // Each enemy advances the counter, so one wave adds 6.
                monsterNum++;
            }
        }
        else
        {
            // Special boss modes: a single boss at slot 8 that tweens in, like the dungeon boss.
            Transform enemyTf = csObjectPool.Inst.GetObj(3); // boss
            enemyTf.localPosition = csGrid.Inst.GridVecs[8] + Vector3.right * 10;
            enemyTf.gameObject.SetActive(true);

            bossSc = enemyTf.GetComponent<csUnit>();

            // Special 5 starts on its "_0" clip, which RespawnEnemy alternates with "_1". Special
            // 6 is drawn at double scale, and other values play Special + 3000.
            if (csData.Inst.Special == 5)//specail
            {
                bossSc.TkAnim.Play("3005_0" + csWords.ani);
            }
            else if (csData.Inst.Special == 6)
            {
                bossSc.TkAnim.Play((csData.Inst.Special + 3000) + csWords.ani);
                tk2dSprite temp = enemyTf.GetComponentInChildren<tk2dSprite>();
                temp.scale = Vector3.one * 2f;
            }
            else
            {
                bossSc.TkAnim.Play((csData.Inst.Special + 3000) + csWords.ani);
            }

            csGrid.Inst.GridUnits[8] = bossSc;
            bossSc.loc = 8;

            // Boss rows are zero-based: Special 1 reads row 0 and Special 5 reads row 4. Stats are
            // taken unscaled for the first phase.
            string[] eachStats = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);

            int hp = int.Parse(eachStats[0]);
            int atk = int.Parse(eachStats[1]);
            int def = int.Parse(eachStats[2]);
            int lck = int.Parse(eachStats[3]);
            int gold = int.Parse(eachStats[4]);
            int sleep = int.Parse(eachStats[5]);
            int paral = int.Parse(eachStats[6]);
            int berser = int.Parse(eachStats[7]);
            float addDmg = float.Parse(eachStats[8]);
            float cri = float.Parse(eachStats[9]);
            float heal = float.Parse(eachStats[10]);
            float poison = float.Parse(eachStats[11]);
            float bleed = float.Parse(eachStats[12]);
            int douatk = int.Parse(eachStats[13]);
            int rowatk = int.Parse(eachStats[14]);
            int colatk = int.Parse(eachStats[15]);
            int ignatk = int.Parse(eachStats[16]);

            csStat bossStatSc = bossSc.GetStatSc();
            bossStatSc.SetStat(hp, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk);
            bossSc.UpdateHP();

            csBattleStat.Inst.NumOfEnemy++;

            LeanTween.move(enemyTf.gameObject, csGrid.Inst.GridVecs[8], 2).setEase(csBattleStat.Inst.easeMoveType).setOnComplete(ReadyToBattle);
        }
    }

    /// <summary>
    /// Brings the same boss back for another phase. MoveForward starts this by name after stopping
    /// TimeCal, and this coroutine restarts TimeCal when done.
    /// </summary>
    IEnumerator RespawnEnemy()
    {
        // wave has already been incremented by MoveForward, so after the first clear the label
        // shows 2.
        waveLbl.text = (wave + 1).ToString();

        switch (csData.Inst.Special)
        {
            case 5:
                // Reactivates the boss and alternates two clips over 0.5 + 0.3 + 0.2 + 0.1 + 0.1 =
                // 1.2 seconds. WaitForSeconds uses scaled time, so a pause near timeScale 0
                // freezes this sequence.
                bossSc.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.5f); //wave 1
                bossSc.TkAnim.Play("3005_1" + csWords.ani);
                yield return new WaitForSeconds(0.3f);
                bossSc.TkAnim.Play("3005_0" + csWords.ani);
                yield return new WaitForSeconds(0.2f);
                bossSc.TkAnim.Play("3005_1" + csWords.ani);
                yield return new WaitForSeconds(0.1f);
                bossSc.TkAnim.Play("3005_0" + csWords.ani);
                yield return new WaitForSeconds(0.1f);
                bossSc.TkAnim.Play("3005_1" + csWords.ani);              

                // Re-registers the boss at slot 8 so EnemyAttack and targeting find it again.
                csGrid.Inst.GridUnits[8] = bossSc;

                string[] eachStats1 = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);

                // Second and final Special 5 phase: HP and gold are tripled from row 4.
                int hp1 = int.Parse(eachStats1[0]) * 3; //wave 2
                int atk = int.Parse(eachStats1[1]);
                int def = int.Parse(eachStats1[2]);
                int lck = int.Parse(eachStats1[3]);
                int gold = int.Parse(eachStats1[4]) * 3;
                int sleep = int.Parse(eachStats1[5]);
                int paral = int.Parse(eachStats1[6]);
                int berser = int.Parse(eachStats1[7]);
                float addDmg = float.Parse(eachStats1[8]);
                float cri = float.Parse(eachStats1[9]);
                float heal = float.Parse(eachStats1[10]);
                float poison = float.Parse(eachStats1[11]);
                float bleed = float.Parse(eachStats1[12]);
                int douatk = int.Parse(eachStats1[13]);
                int rowatk = int.Parse(eachStats1[14]);
                int colatk = int.Parse(eachStats1[15]);
                int ignatk = int.Parse(eachStats1[16]);

                csStat bossStatSc = bossSc.GetStatSc();
                bossStatSc.SetStat(hp1, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk);
                break;
            // Special 6 gets two extra phases. Wave 1 doubles HP and gold and settles on "3006_0",
            // and wave 2 triples them and settles on "3006_1".
            case 6:
                if (wave == 1)
                {
                    bossSc.gameObject.SetActive(true);
                    yield return new WaitForSeconds(0.5f); //wave 2
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new WaitForSeconds(0.3f);
                    bossSc.TkAnim.Play("3006" + csWords.ani);
                    yield return new WaitForSeconds(0.2f);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new WaitForSeconds(0.1f);
                    bossSc.TkAnim.Play("3006" + csWords.ani);
                    yield return new WaitForSeconds(0.1f);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);

                    csGrid.Inst.GridUnits[8] = bossSc;

                    string[] eachStats2 = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);

                    int hp2 = int.Parse(eachStats2[0]) * 2; //wave 2
                    // These locals were declared in the case 5 section. A C# switch block is one
                    // scope, so case 6 reuses them by assignment, and each is assigned before use.
                    atk = int.Parse(eachStats2[1]);
                    def = int.Parse(eachStats2[2]);
                    lck = int.Parse(eachStats2[3]);
                    gold = int.Parse(eachStats2[4]) * 2;
                    sleep = int.Parse(eachStats2[5]);
                    paral = int.Parse(eachStats2[6]);
                    berser = int.Parse(eachStats2[7]);
                    addDmg = float.Parse(eachStats2[8]);
                    cri = float.Parse(eachStats2[9]);
                    heal = float.Parse(eachStats2[10]);
                    poison = float.Parse(eachStats2[11]);
                    bleed = float.Parse(eachStats2[12]);
                    douatk = int.Parse(eachStats2[13]);
                    rowatk = int.Parse(eachStats2[14]);
                    colatk = int.Parse(eachStats2[15]);
                    ignatk = int.Parse(eachStats2[16]);

                    bossStatSc = bossSc.GetStatSc();
                    bossStatSc.SetStat(hp2, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk);
                    break;
                }
                else
                {
                    bossSc.gameObject.SetActive(true);
                    yield return new WaitForSeconds(0.5f); //wave 2
                    bossSc.TkAnim.Play("3006_1" + csWords.ani);
                    yield return new WaitForSeconds(0.3f);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new WaitForSeconds(0.2f);
                    bossSc.TkAnim.Play("3006_1" + csWords.ani);
                    yield return new WaitForSeconds(0.1f);
                    bossSc.TkAnim.Play("3006_0" + csWords.ani);
                    yield return new WaitForSeconds(0.1f);
                    bossSc.TkAnim.Play("3006_1" + csWords.ani);

                    csGrid.Inst.GridUnits[8] = bossSc;
                    string[] eachStats3 = csData.Inst.GetSpecialBossStat(csData.Inst.Special - 1);

                    int hp3 = int.Parse(eachStats3[0]) * 3;
                    atk = int.Parse(eachStats3[1]);
                    def = int.Parse(eachStats3[2]);
                    lck = int.Parse(eachStats3[3]);
                    gold = int.Parse(eachStats3[4]) * 3;
                    sleep = int.Parse(eachStats3[5]);
                    paral = int.Parse(eachStats3[6]);
                    berser = int.Parse(eachStats3[7]);
                    addDmg = float.Parse(eachStats3[8]);
                    cri = float.Parse(eachStats3[9]);
                    heal = float.Parse(eachStats3[10]);
                    poison = float.Parse(eachStats3[11]);
                    bleed = float.Parse(eachStats3[12]);
                    douatk = int.Parse(eachStats3[13]);
                    rowatk = int.Parse(eachStats3[14]);
                    colatk = int.Parse(eachStats3[15]);
                    ignatk = int.Parse(eachStats3[16]);

                    bossStatSc = bossSc.GetStatSc();
                    bossStatSc.SetStat(hp3, atk, def, gold, lck, sleep, paral, berser, addDmg, cri, heal, poison, bleed, douatk, rowatk, colatk, ignatk);
                    break;
                }
        }

        // Common finish for every phase: refresh HP, count the boss again, resume fighting and
        // restart the timer coroutine by name.
        bossSc.UpdateHP();
        csBattleStat.Inst.NumOfEnemy++;

        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.FIGHT;

        csGaugeManager.Inst.StartCoroutine("TimeCal");
    }

    /// <summary>
    /// Only raises the flag, and the pause itself happens in the next Update.
    /// </summary>
    public void Quit()
    {
        quit = true;
    }

    /// <summary>
    /// Checks order: game over first, then the pause request, then touch input only while unpaused.
    /// </summary>
    void Update()
    {
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.OVER)
            return;

        if (Input.GetKeyDown("escape") || quit == true)
        {
            quit = false;
            // A tiny timeScale effectively freezes scaled time while Update keeps running.
            // ResumeBtn, BackBtn and ReplayBtn restore 1.
            Time.timeScale = 1e-9f;
            pauseBox.SetActive(true);
        }

        // While paused, taps must not reach the panels behind pauseBox.
        if (Time.timeScale < 0.5f)
            return;

        TouchBlock();
    }

    /// <summary>
    /// Turns the first touch's press into a panel choice. Input is ignored while units move between
    /// waves.
    /// </summary>
    void TouchBlock()
    {
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE)
            return;

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Viewport coordinates run 0..1 from the bottom-left. Touches above 0.7, the top
                // 30% of the screen, are skipped, and the rest split at the horizontal midpoint.
                // Example: (0.3, 0.4) chooses LEFT and (0.8, 0.2) chooses RIGHT.
                Vector2 mPos = Camera.main.ScreenToViewportPoint(Input.GetTouch(0).position);
                if (mPos.y > 0.7f)
                    return;

                if (mPos.x < 0.5f)
                {
                    ExcuteBlock(csPanel.BLOCKLOC.LEFT);
                }
                else
                {
                    ExcuteBlock(csPanel.BLOCKLOC.RIGHT);
                }
            }
        }
    }

    /// <summary>
    /// Starts a fight. It is reached through the boss tween callback or through other callers, and
    /// isReady makes repeat calls within one wave return at once.
    /// </summary>
    public void ReadyToBattle()
    {
        if (isReady == true)
            return;

        isReady = true;

        // Creates panels only for empty queue slots, so the first call builds all six and later
        // calls keep the queue already on screen. Each created panel is preceded by a TurnUpdate
        // call.
        for (int i = 0; i < panelScs.Length; i++)
        {
            // Unity's overloaded bool check treats both null and destroyed objects as missing.
            if(!panelScs[i])
            {
                csBattleStat.Inst.TurnUpdate();

                csPanel tempCreattedPanelSc;
                CreatePanel(i, out tempCreattedPanelSc);
                panelScs[i] = tempCreattedPanelSc; // initially make all panels
            }
        }

        // Stops player animations, which MoveForward2 restarts with Play before the next wave is
        // deployed.
        for (int i = 0; i < 6; i++)
        {
            if (csGrid.Inst.GridUnits[i])
                csGrid.Inst.GridUnits[i].TkAnim.Stop();
        }

        // Started by name so that StopCoroutine("TimeCal") in MoveForward and MoveForward2 can
        // stop it.
        csGaugeManager.Inst.StartCoroutine("TimeCal");
        csMapManager.Inst.StopCoroutine("MapMove");
        csBattleStat.Inst.gState = csBattleStat.GAME_STATE.FIGHT;

        if (csData.Inst.IsDungeon)
        {
            // Dungeon waves are counted here at fight start, and the label shows the fight in
            // progress, for example "1/6" during the first.
            wave++;

            waveLbl.text = (csData.Inst.Stage == 6) ? wave.ToString() + "/1" : wave.ToString() + "/6";

            // Also stops the enemies' animations in slots 6 through 11 for dungeon fights.
            for (int i = 6; i < 12; i++)
            {
                if (csGrid.Inst.GridUnits[i])
                    csGrid.Inst.GridUnits[i].TkAnim.Stop();
            }
        }
    }

    /// <summary>
    /// Moves on after a wave is cleared. The state is set to MOVE first, so TouchBlock and Attack
    /// ignore input during the transition. Memory is cleaned up and one frame passes before
    /// anything new is spawned.
    /// </summary>
    IEnumerator MoveForward()
    {
        if (csData.Inst.IsDungeon)
        {
            csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;
            // Garbage collection and asset unloading run here, between waves, before the next wave
            // is spawned.
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return new WaitForEndOfFrame();

            MoveForward2();
        }
        else
        {
            // Outside dungeons the wave is counted when it is cleared, so after the first clear
            // wave is 1.
            wave++;

            csBattleStat.Inst.gState = csBattleStat.GAME_STATE.MOVE;
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return new WaitForEndOfFrame();

            // Endless mode keeps deploying new waves and never reaches MoveForward2 from here.
            if (csData.Inst.Special >= 8)
            {
                csGaugeManager.Inst.StopCoroutine("TimeCal");   
                
                DeployEnemy();

                isReady = false;

                waveLbl.text = (wave + 1).ToString();
            }
            else if (csData.Inst.Special == 5 && wave == 1)
            {
                csGaugeManager.Inst.StopCoroutine("TimeCal");   
                
                StartCoroutine("RespawnEnemy");
            }
            else if (csData.Inst.Special == 6 && wave <3)
            {
                csGaugeManager.Inst.StopCoroutine("TimeCal");

                StartCoroutine("RespawnEnemy");
            }
            else
            {
                MoveForward2();
            }
        }
    }

    /// <summary>
    /// Ends the battle with rewards, or in dungeons deploys the next wave. Every victory path shows
    /// the result, then rolls the rewards with CreateTreasure before DisplayTreasure applies them.
    /// </summary>
    void MoveForward2()
    {
        if (csData.Inst.IsDungeon)
        {
            if (csData.Inst.Stage == 6)
            {
                csBattleStat.Inst.ShowResult("Victory");

                // Marks the dungeon boss as beaten in csData.
                csData.Inst.IsBoss = true;

                CreateTreasure();
                DisplayTreasure();
            }
            else
            {
                // wave reaches 6 only after the sixth fight has started in ReadyToBattle and then
                // been cleared.
                if (wave >= 6)
                {
                    // Progress advances only when the stage just cleared equals the stored stage
                    // for today's dungeon. Replaying an earlier stage leaves it unchanged.
                    // Example: stored 3 and stage 3 cleared stores 4.
                    int currentHeroStage = csData.Inst.GetInt(csWords.DUNGEON_CLEAR_STAGE + csInfo.Inst.TodayOfDungeonID());

                    if (csData.Inst.Stage == currentHeroStage)
                    {
                        csData.Inst.Set(csWords.DUNGEON_CLEAR_STAGE + csInfo.Inst.TodayOfDungeonID(), currentHeroStage + 1);
                    }

                    csBattleStat.Inst.ShowResult("Victory");

                    CreateTreasure();
                    DisplayTreasure();
                }
                else
                {
                    // Next dungeon wave: restarts player animations, resumes map movement and
                    // stops the fight timer. It then spawns six new enemies and clears isReady so
                    // the next ReadyToBattle call runs.
                    for (int i = 0; i < 6; i++)
                    {
                        if (csGrid.Inst.GridUnits[i])
                            csGrid.Inst.GridUnits[i].TkAnim.Play();
                    }

                    csMapManager.Inst.StartCoroutine("MapMove");
                    csGaugeManager.Inst.StopCoroutine("TimeCal");   

                    DeployEnemy();

                    isReady = false;
                }
            }
        }
        else
        {
            victory = true;
            csBattleStat.Inst.ShowResult("Victory");

            CreateTreasure();
            DisplayTreasure();

            // Keeps the highest special mode cleared, so clearing a lower one does not lower it.
            if (csData.Inst.GetInt(csWords.SPECIAL_CLEAR) < csData.Inst.Special && !csData.Inst.IsDungeon)
                csData.Inst.Set(csWords.SPECIAL_CLEAR, csData.Inst.Special);
        }
    }

    /// <summary>
    /// Shows each reward in the next display slot, in the order gold, runes, jewels, rings,
    /// necklaces, potions and hero, and adds each to csData as it goes. temp is the shared slot
    /// index across all the loops.
    /// </summary>
    public void DisplayTreasure()
    {
        int temp = 0;

        for (int i = 0; i < golds.size; i++)
        {
            treasureSprs[temp].spriteName = "gold";
            treasureLbls[temp].text = goldQuant[i].ToString();

            // Gold accumulates in csData.Gold and is saved once at the end through Set(GOLD).
            csData.Inst.Gold += goldQuant[i];

            temp++;
        }

        for (int i = 0; i < runes.size; i++)
        {
            // Rune ids 0..8 and jewel ids 9..16 share the MISC_QUANT keys and "misc" sprites
            // without overlapping.
            treasureSprs[temp].spriteName = "misc" + runes[i];
            treasureLbls[temp].text = runeQuant[i].ToString();

            int quant = csData.Inst.GetInt(csWords.MISC_QUANT + runes[i]);
            quant += runeQuant[i];
            csData.Inst.Set(csWords.MISC_QUANT + runes[i], quant);

            temp++;
        }

        for (int i = 0; i < jewels.size; i++)
        {
            treasureSprs[temp].spriteName = "misc" + jewels[i];
            treasureLbls[temp].text = "1";

            int quant = csData.Inst.GetInt(csWords.MISC_QUANT + jewels[i]);
            quant += 1;
            csData.Inst.Set(csWords.MISC_QUANT + jewels[i], quant);

            temp++;
        }

        for (int i = 0; i < rings.size; i++)
        {
            // The sprite name uses the id minus 1 while the count key uses the id itself. Example:
            // id 3 shows "ring2" and increments RING_QUANT+3. Necklaces and potions follow the
            // same rule.
            treasureSprs[temp].spriteName = "ring" + (rings[i] - 1);
            treasureLbls[temp].text = "1";

            int quant = csData.Inst.GetInt(csWords.RING_QUANT + rings[i]);
            quant += 1;
            csData.Inst.Set(csWords.RING_QUANT + rings[i], quant);

            temp++;
        }

        for (int i = 0; i < necks.size; i++)
        {
            treasureSprs[temp].spriteName = "neck" + (necks[i] - 1);
            treasureLbls[temp].text = "1";

            int quant = csData.Inst.GetInt(csWords.NECK_QUANT + necks[i]);
            quant += 1;
            csData.Inst.Set(csWords.NECK_QUANT + necks[i], quant);

            temp++;
        }

        for (int i = 0; i < potis.size; i++)
        {
            treasureSprs[temp].spriteName = "poti" + (potis[i] - 1);
            treasureLbls[temp].text = "1";

            int quant = csData.Inst.GetInt(csWords.POTI_QUANT + potis[i]);
            quant += 1;
            csData.Inst.Set(csWords.POTI_QUANT + potis[i], quant);

            temp++;
        }

        // Writes a complete new character, of the class TodayOfDungeonID returns, into the first
        // free saved slot.
        if (heros.size > 0)
        {
            int selectedHero = csInfo.Inst.TodayOfDungeonID();

            treasureSprs[temp].spriteName = csWords.clsStr + selectedHero;
            treasureLbls[temp].text = string.Empty;

            // Picks the first slot 1..MaxChar whose TRUE_ID is 0. If every slot is taken,
            // availablePlayerLoc stays 0 and the keys below are written with suffix 0.
            int availablePlayerLoc = 0;
            for(int i = 1; i <= csData.Inst.MaxChar; i++)
            {
                if (csData.Inst.GetInt(csWords.TRUE_ID + i) == 0)
                {
                    availablePlayerLoc = i;
                    break;
                }
            }
            
            // Removes equipment and trait keys left in the slot, so the new character starts
            // without them.
            csData.Inst.Delete(csWords.RING + availablePlayerLoc);
            csData.Inst.Delete(csWords.RING2 + availablePlayerLoc);
            csData.Inst.Delete(csWords.NECKLACE + availablePlayerLoc);
            csData.Inst.Delete(csWords.TRAIT + availablePlayerLoc);
            csData.Inst.Delete(csWords.WEAPON_TRAIT + availablePlayerLoc);
            
            csData.Inst.Set(csWords.CLASS_DISCV + selectedHero, 1);
            csData.Inst.Set(csWords.CLASS + availablePlayerLoc, selectedHero);
            csData.Inst.Set(csWords.TRUE_ID + availablePlayerLoc, 1);
            csData.Inst.Set(csWords.LEVEL + availablePlayerLoc, 1);
            csData.Inst.Set(csWords.CHARA_STAR + availablePlayerLoc, 0);
            csData.Inst.Set(csWords.WEAPON_LEVEL + availablePlayerLoc, 1);
            // GetCharaStats is indexed 0..3 for HP, ATK, DEF and LCK.
            csData.Inst.Set(csWords.HP + availablePlayerLoc, csInfo.Inst.GetCharaStats(selectedHero)[0]);
            csData.Inst.Set(csWords.ATK + availablePlayerLoc, csInfo.Inst.GetCharaStats(selectedHero)[1]);
            csData.Inst.Set(csWords.DEF + availablePlayerLoc, csInfo.Inst.GetCharaStats(selectedHero)[2]);
            csData.Inst.Set(csWords.LCK + availablePlayerLoc, csInfo.Inst.GetCharaStats(selectedHero)[3]);
            csData.Inst.Set(csWords.WEAPON_ATK + availablePlayerLoc, 5f);
            csData.Inst.Set(csWords.WEAPON_DEF + availablePlayerLoc, 1f);
            // The integer Random.Range excludes 11, giving 1..10, which matches the weapon prefabs
            // DeployPlayer loads.
            csData.Inst.Set(csWords.WEAPON_SPRITE + availablePlayerLoc, UnityEngine.Random.Range(1, 11));
        }

        // Saves the gold total once, after every gold drop has been added.
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
    }

    /// <summary>
    /// Two-tier equipment roll: 90% from the EQUIP0 range, 10% from EQUIP1. Each range is
    /// half-open, because the integer Random.Range excludes its second bound.
    /// </summary>
    private void Drop2EquipItem(ref BetterList<int> intList)
    {
        float ran = UnityEngine.Random.Range(0.0f, 1.0f);
        if (ran < 0.9)
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
    }

    /// <summary>
    /// Three tiers: 70% EQUIP0, 20% EQUIP1 and 10% EQUIP2.
    /// </summary>
    private void Drop3EquipItem(ref BetterList<int> intList)
    {
        float ran = UnityEngine.Random.Range(0.0f, 1.0f);
        if (ran < 0.70) // 70
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else if (ran < 0.9) // 20
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
        else
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
        }
    }

    /// <summary>
    /// Four tiers, read from cumulative cut points: 45.1%, 31.6%, 18.3% and 5%.
    /// </summary>
    private void Drop4EquipItem(ref BetterList<int> intList)
    {
        float ran = UnityEngine.Random.Range(0.0f, 1.0f);
        if (ran < 0.451) // 45
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else if (ran < 0.767) // 31.6
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
        else if (ran < 0.95) // 18.3
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
        }
        else //5
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP3[0], csData.Inst.EQUIP3[1]));
        }
    }

    /// <summary>
    /// Five tiers: 39%, 29.5%, 20%, 10.5% and 1%.
    /// </summary>
    private void Drop5EquipItem(ref BetterList<int> intList)
    {
        float ran = UnityEngine.Random.Range(0.0f, 1.0f);
        if (ran < 0.39) // 39
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else if (ran < 0.685) // 29.5
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
        else if (ran < 0.885) // 20
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
        }
        else if (ran < 0.99) // 10.5
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP3[0], csData.Inst.EQUIP3[1]));
        }
        else //1
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP4[0], csData.Inst.EQUIP4[1]));
        }
    }

    /// <summary>
    /// Six tiers: 33%, 26%, 19.7%, 13.4%, 7.1% and 0.8%. Each branch's share is its cut point minus
    /// the previous one, for example 0.992 - 0.921 = 0.071.
    /// </summary>
    private void Drop6EquipItem(ref BetterList<int> intList)
    {
        float ran = UnityEngine.Random.Range(0.0f, 1.0f);
        if (ran < 0.33) // 33
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP0[0], csData.Inst.EQUIP0[1]));
        }
        else if (ran < 0.59) // 26
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP1[0], csData.Inst.EQUIP1[1]));
        }
        else if (ran < 0.787) // 19.7
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP2[0], csData.Inst.EQUIP2[1]));
        }
        else if (ran < 0.921) // 13.4
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP3[0], csData.Inst.EQUIP3[1]));
        }
        else if (ran < 0.992) // 7.1
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP4[0], csData.Inst.EQUIP4[1]));
        }
        else // 0.8
        {
            intList.Add(UnityEngine.Random.Range(csData.Inst.EQUIP5[0], csData.Inst.EQUIP5[1]));
        }
    }

    /// <summary>
    /// Rolls rewards into the reward lists without clearing them first. Every branch makes up to
    /// six independent rolls (five plus a possible hero for dungeon stage 6), so one call adds at
    /// most six entries. The tables differ only in gold range, rune bonus, item tier and jewel
    /// chance.
    /// </summary>
    public void CreateTreasure()
    {
        if (csData.Inst.IsDungeon)
        {
            if (csData.Inst.Stage != 6)
            {
                // Example: stage 3 gives 195 / 10 = 19. At victory wave is 6, so gold is drawn
                // from 950 + 60 = 1010 up to, but not including, 2000 + 90 = 2090.
                int statBase = Mathf.FloorToInt(GetDungeonMonsterStat() / 10);
                
                for (int i = 0; i < 6; i++)
                {
                    float num = UnityEngine.Random.Range(0.0f, 1.0f);

                    // Each roll splits 0–0.4 nothing (two empty bands), 0.4–0.7 gold and 0.7–1
                    // runes, so 40% nothing, 30% gold and 30% runes.
                    if (num < 0.3f)
                        continue;
                    else if (num < 0.4f)
                        continue;
                    else if (num < 0.7f)
                    {
                        golds.Add(-1);

                        goldQuant.Add(UnityEngine.Random.Range((50 * statBase) + (wave * 10), (100 * (statBase + 1)) + (wave * 15)));
                    }
                    else 
                    {
                        runes.Add(GetRuneType());
                        // GetItemQuant returns 5..7, so a dungeon rune drop is 8..10.
                        runeQuant.Add(GetItemQuant() + 3);
                    }
                }
            }
            else
            {
                // The boss dungeon makes five rolls with a fixed gold range of 1780..3569, plus a
                // 3% chance of today's dungeon hero.
                for (int i = 0; i < 5; i++)
                {
                    float num = UnityEngine.Random.Range(0.0f, 1.0f);

                    if (num < 0.3f)
                        continue;
                    else if (num < 0.4f)
                        continue;
                    else if (num < 0.7f)
                    {
                        golds.Add(-1);

                        goldQuant.Add(UnityEngine.Random.Range(1780, 3570));
                    }
                    else 
                    {
                        runes.Add(GetRuneType());
                        runeQuant.Add(GetItemQuant() + 3);
                    }
                }

                float getHero = UnityEngine.Random.Range(0.0f, 1.0f);

                if (getHero < 0.03f)
                    heros.Add(csInfo.Inst.TodayOfDungeonID());
            }
        }
        else
        {
            switch (csData.Inst.Special)
            {
                case 1:
                    for (int i = 0; i < 6; i++)
                    {
                        float num = UnityEngine.Random.Range(0.0f, 1.0f);

                        if (num < 0.3f)
                            continue;
                        else if (num < 0.4f)
                        {
                            // The 10% item band: 95% equipment, split 50% rings, 25% necklaces and
                            // 25% potions, and 5% a jewel with id 9..16. Per roll a ring comes out
                            // 0.1 × 0.95 × 0.5 = 4.75% of the time.
                            num = UnityEngine.Random.Range(0.0f, 1.0f);
                            
                            if (num < 0.95f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop2EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop2EquipItem(ref necks);
                                else
                                    Drop2EquipItem(ref potis);
                            }
                            else
                            {
                                int jewel = UnityEngine.Random.Range(9, 17);

                                jewels.Add(jewel);
                            }
                        }
                        else if (num < 0.7f)
                        {
                            golds.Add(-1);

                            goldQuant.Add(UnityEngine.Random.Range(580, 1170));
                        }
                        else
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant() + 3);
                        }
                    }
                    break;
                // Special 2 uses four-tier equipment, 93% equipment against 7% jewels, gold
                // 1080..2169, and runes of 9..11.
                case 2:
                    for (int i = 0; i < 6; i++)
                    {
                        float num = UnityEngine.Random.Range(0.0f, 1.0f);

                        if (num < 0.3f)
                            continue;
                        else if (num < 0.4f)
                        {
                            num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.93f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop4EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop4EquipItem(ref necks);
                                else
                                    Drop4EquipItem(ref potis);
                            }
                            else
                            {
                                int jewel = UnityEngine.Random.Range(9, 17);

                                jewels.Add(jewel);
                            }
                        }
                        else if (num < 0.7f)
                        {
                            golds.Add(-1);

                            goldQuant.Add(UnityEngine.Random.Range(1080, 2170));
                        }
                        else
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant() + 4);
                        }
                    }
                    break;
                // Special 3 uses five-tier equipment with 91% equipment, gold 1530..3069, and
                // runes of 8..10.
                case 3:
                    for (int i = 0; i < 6; i++)
                    {
                        float num = UnityEngine.Random.Range(0.0f, 1.0f);

                        if (num < 0.3f)
                            continue;
                        else if (num < 0.4f)
                        {
                            num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.91f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop5EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop5EquipItem(ref necks);
                                else
                                    Drop5EquipItem(ref potis);
                            }
                            else
                            {
                                int jewel = UnityEngine.Random.Range(9, 17);

                                jewels.Add(jewel);
                            }
                        }
                        else if (num < 0.7f)
                        {
                            golds.Add(-1);

                            goldQuant.Add(UnityEngine.Random.Range(1530, 3070));
                        }
                        else
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant() + 3);
                        }
                    }
                    break;
                // Specials 4, 5 and 6 share one table: five-tier equipment, 90% equipment, gold
                // 1780..3569 and runes of 8..10.
                case 4:
                    for (int i = 0; i < 6; i++)
                    {
                        float num = UnityEngine.Random.Range(0.0f, 1.0f);

                        if (num < 0.3f)
                            continue;
                        else if (num < 0.4f)
                        {
                            num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.90f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop5EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop5EquipItem(ref necks);
                                else
                                    Drop5EquipItem(ref potis);
                            }
                            else
                            {
                                int jewel = UnityEngine.Random.Range(9, 17);

                                jewels.Add(jewel);
                            }
                        }
                        else if (num < 0.7f)
                        {
                            golds.Add(-1);

                            goldQuant.Add(UnityEngine.Random.Range(1780, 3570));
                        }
                        else
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant() + 3);
                        }
                    }
                    break;
                case 5:
                    for (int i = 0; i < 6; i++)
                    {
                        float num = UnityEngine.Random.Range(0.0f, 1.0f);

                        if (num < 0.3f)
                            continue;
                        else if (num < 0.4f)
                        {
                            num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.90f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop5EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop5EquipItem(ref necks);
                                else
                                    Drop5EquipItem(ref potis);
                            }
                            else
                            {
                                int jewel = UnityEngine.Random.Range(9, 17);

                                jewels.Add(jewel);
                            }
                        }
                        else if (num < 0.7f)
                        {
                            golds.Add(-1);

                            goldQuant.Add(UnityEngine.Random.Range(1780, 3570));
                        }
                        else
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant() + 3);
                        }
                    }
                    break;
                case 6:
                    for (int i = 0; i < 6; i++)
                    {
                        float num = UnityEngine.Random.Range(0.0f, 1.0f);

                        if (num < 0.3f)
                            continue;
                        else if (num < 0.4f)
                        {
                            num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.90f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop5EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop5EquipItem(ref necks);
                                else
                                    Drop5EquipItem(ref potis);
                            }
                            else
                            {
                                int jewel = UnityEngine.Random.Range(9, 17);

                                jewels.Add(jewel);
                            }
                        }
                        else if (num < 0.7f)
                        {
                            golds.Add(-1);

                            goldQuant.Add(UnityEngine.Random.Range(1780, 3570));
                        }
                        else
                        {
                            runes.Add(GetRuneType());
                            runeQuant.Add(GetItemQuant() + 3);
                        }
                    }
                    break;
                // Special 9 picks the equipment tier by wave: below 10 two tiers, below 15 three,
                // below 20 four, below 25 five, and from 25 six. The item band gives equipment
                // only, with no jewels, and runes get no bonus.
                case 9:
                    if (wave < 5)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            float num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.3f)
                                continue;
                            else if (num < 0.4f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop2EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop2EquipItem(ref necks);
                                else
                                    Drop2EquipItem(ref potis);
                            }
                            else if (num < 0.7f)
                            {
                                golds.Add(-1);

                                // Gold grows with the wave. Example: wave 12 draws 600..1299, and
                                // wave 0 draws 0..99.
                                goldQuant.Add(UnityEngine.Random.Range(50 * wave, 100 * (wave + 1)));
                            }
                            else
                            {
                                runes.Add(GetRuneType());
                                // No bonus here, so a rune drop is 5..7.
                                runeQuant.Add(GetItemQuant());
                            }
                        }
                    }
                    else if (wave < 10)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            float num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.3f)
                                continue;
                            else if (num < 0.4f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop2EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop2EquipItem(ref necks);
                                else
                                    Drop2EquipItem(ref potis);
                            }
                            else if (num < 0.7f)
                            {
                                golds.Add(-1);

                                goldQuant.Add(UnityEngine.Random.Range(50 * wave, 100 * (wave + 1)));
                            }
                            else
                            {
                                runes.Add(GetRuneType());
                                runeQuant.Add(GetItemQuant());
                            }
                        }
                    }
                    else if (wave < 15)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            float num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.3f)
                                continue;
                            else if (num < 0.4f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop3EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop3EquipItem(ref necks);
                                else
                                    Drop3EquipItem(ref potis);
                            }
                            else if (num < 0.7f)
                            {
                                golds.Add(-1);

                                goldQuant.Add(UnityEngine.Random.Range(50 * wave, 100 * (wave + 1)));
                            }
                            else
                            {
                                runes.Add(GetRuneType());
                                runeQuant.Add(GetItemQuant());
                            }
                        }
                    }
                    else if (wave < 20)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            float num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.3f)
                            {
                                continue;
                            }
                            else if (num < 0.4f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop4EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop4EquipItem(ref necks);
                                else
                                    Drop4EquipItem(ref potis);
                            }
                            else if (num < 0.7f)
                            {
                                golds.Add(-1);

                                goldQuant.Add(UnityEngine.Random.Range(50 * wave, 100 * (wave + 1)));
                            }
                            else
                            {
                                runes.Add(GetRuneType());
                                runeQuant.Add(GetItemQuant());
                            }
                        }
                    }
                    else if (wave < 25)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            float num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.3f)
                            {
                                continue;
                            }
                            else if (num < 0.4f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop5EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop5EquipItem(ref necks);
                                else
                                    Drop5EquipItem(ref potis);
                            }
                            else if (num < 0.7f)
                            {
                                golds.Add(-1);

                                goldQuant.Add(UnityEngine.Random.Range(50 * wave, 100 * (wave + 1)));
                            }
                            else
                            {
                                runes.Add(GetRuneType());
                                runeQuant.Add(GetItemQuant());
                            }
                        }
                    }
                    else if (wave >= 25)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            float num = UnityEngine.Random.Range(0.0f, 1.0f);

                            if (num < 0.3f)
                            {
                                continue;
                            }
                            else if (num < 0.4f)
                            {
                                num = UnityEngine.Random.Range(0.0f, 1.0f);

                                if (num < 0.5f)
                                    Drop6EquipItem(ref rings);
                                else if (num < 0.75f)
                                    Drop6EquipItem(ref necks);
                                else
                                    Drop6EquipItem(ref potis);
                            }
                            else if (num < 0.7f)
                            {
                                golds.Add(-1);

                                goldQuant.Add(UnityEngine.Random.Range(50 * wave, 100 * (wave + 1)));
                            }
                            else
                            {
                                runes.Add(GetRuneType());
                                runeQuant.Add(GetItemQuant());
                            }
                        }
                    }
                    break;
            }
        }
    }

    void CreatePanel(int i, out csPanel csp)
    {
        // Takes panel 0 from the object pool and places it under the panel holder at the table
        // position for slot i. It then activates it and returns its csPanel through csp.
        Transform panelTf = csObjectPool.Inst.GetObj(0);  // initially create panels
        panelTf.parent = csPanelHolder.Inst.GetPanelHolderTf();
        // CreatePanel is called with indices 0 to 5 from ReadyToBattle and ExcuteBlock; the
        // position tables hold one entry per panel slot.
        panelTf.localPosition = csData.Inst.IsDownward ? panelVecs2[i] : panelVecs[i];
        // Setting Transform.parent keeps the world scale, so the local scale is reset to 1 after
        // reparenting.
        panelTf.localScale = Vector3.one;
        panelTf.gameObject.SetActive(true);

        csp = panelTf.GetComponent<csPanel>();
    }

    /// <summary>
    /// Handles one tap. The turn is counted, then the tap side is compared with the front panel; on
    /// a match its players attack, and otherwise the enemies attack. The front panel is then hidden
    /// and the queue advances.
    /// </summary>
    void ExcuteBlock(csPanel.BLOCKLOC blockLoc)
    {
        csBattleStat.Inst.Turn++;

        csPanel panelSc = panelScs[0];
        // A hit raises the streak, counts a successful tap, turns the tap indicator green, refills
        // the time limit and charges the skill gauge.
        if (blockLoc == panelSc.blockLoc)
        {
            csBattleStat.Inst.Highest++;

            csBattleStat.Inst.TurnUpdate();
            csBattleStat.Inst.SccssTap++;
            csSoundManager.Inst.PlaySound(0);

            if (csBattleStat.Inst.tappedPanel.color != Color.green)
                csBattleStat.Inst.tappedPanel.color = Color.green;

            csGaugeManager.Inst.LimitTime = csData.Inst.MaxLimitTime;

            float skGaugeNow;
            csGaugeManager.Inst.SkillGaugeUpdate(out skGaugeNow);

            // A full gauge fires the skill attack and empties the gauge, and the regular attack
            // below still runs.
            if (skGaugeNow >= 1)
            {
                skAtkSc.StartCoroutine("SkillAttack");
                csGaugeManager.Inst.SkillGuageInit();
            }

            // panelSc was captured before the queue shifts, so the attack uses the panel that was
            // actually tapped.
            StartCoroutine("PlayerAttack", panelSc);
        }
        else
        {
            // A miss empties the skill gauge, lets csGaugeManager recalculate the best streak,
            // turns the indicator red and gives the enemies their attack.
            csSoundManager.Inst.PlaySound(1);
            csGaugeManager.Inst.SkillGuageInit();
            csGaugeManager.Inst.CalculateHighest();

            if (csBattleStat.Inst.tappedPanel.color != Color.red)
                csBattleStat.Inst.tappedPanel.color = Color.red;

            StartCoroutine("EnemyAttack");
        }

        // The order matters: hide the old front panel, shift every slot down, and only then create
        // the new last panel. BlockArrange leaves the last slot still referring to the panel that
        // moved forward.
        panelSc.gameObject.SetActive(false);

        BlockArrange();
        csPanel tempCreattedPanelSc;
        CreatePanel(panelScs.Length - 1, out tempCreattedPanelSc);
        panelScs[panelScs.Length - 1] = tempCreattedPanelSc;
    }

    /// <summary>
    /// pore selects whose turn it is: 0 for players and 1 for enemies. Attacks are dropped while
    /// units move between waves, and GetTarget returns -1 when there is no target.
    /// </summary>
    void Attack(int pore, csUnit cu)
    {
        if (csBattleStat.Inst.gState == csBattleStat.GAME_STATE.MOVE)
            return;

        int target = csBattleStat.Inst.GetTarget(pore);

        if (target == -1)
            return;

        cu.Attack(target);
    }

    /// <summary>
    /// Waits for the end of the frame and then lets the enemies strike. In Special &gt;= 8 mode
    /// every occupied slot 6..11 attacks, and otherwise only the boss in slot 8 does. Yielding a
    /// plain value such as 2 resumes the coroutine on the next frame, so the attacks are one frame
    /// apart.
    /// </summary>
    IEnumerator EnemyAttack()
    {
        yield return new WaitForEndOfFrame();

        if (csData.Inst.Special >= 8)
        {
            for (int i = 6; i < 12; i++)
            {
                if (csGrid.Inst.GridUnits[i])
                {
                    Attack(1, csGrid.Inst.GridUnits[i]);
                    yield return 2;
                }
            }
        }
        else
        {
            if (csGrid.Inst.GridUnits[8])
            {
                Attack(1, csGrid.Inst.GridUnits[8]);
                yield return 2;
            }
        }
    }

    /// <summary>
    /// Each player linked to the tapped panel attacks in turn, one per frame.
    /// </summary>
    IEnumerator PlayerAttack(csPanel panelSc)
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < panelSc.playerScs.size; i++)
        {
            Attack(0, panelSc.playerScs[i]);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Shifts every panel one slot toward the front and moves it to that slot's position. After the
    /// loop the last two slots hold the same panel, which is why ExcuteBlock overwrites the last
    /// slot next. Example with six slots: slots 1..5 move to 0..4 and slot 5 still holds its old
    /// panel.
    /// </summary>
    void BlockArrange()
    {
        for (int i = 1; i < panelScs.Length; i++)
        {
            csPanel tempSc = panelScs[i];
            panelScs[i - 1] = tempSc;
            tempSc.panelTf.localPosition = csData.Inst.IsDownward ? panelVecs2[i - 1] : panelVecs[i - 1];
        }
    }

    /// <summary>
    /// Weighted rune id from cumulative cut points: 0 22.8%, 1 19.1%, 2 16.4%, 3 13.7%, 4 11%, 5
    /// 8.3%, 6 5.6%, 7 2.9%, 8 0.2%. Higher ids are rarer.
    /// </summary>
    int GetRuneType()
    {
        float num = UnityEngine.Random.Range(0.0f, 1.0f);

        if (num < 0.228)
            return 0;
        else if (num < 0.419)
            return 1;
        else if (num < 0.583)
            return 2;
        else if (num < 0.72)
            return 3;
        else if (num < 0.83)
            return 4;
        else if (num < 0.913)
            return 5;
        else if (num < 0.969)
            return 6;
        else if (num < 0.998)
            return 7;
        else 
            return 8;
    }

    /// <summary>
    /// Returns 5 with 60% chance, 6 with 30% and 7 with 10%. Callers add their own bonus.
    /// </summary>
    int GetItemQuant()
    {
        float num = UnityEngine.Random.Range(0.0f, 1.0f);

        if (num < 0.6f)
            return 5;
        else if (num < 0.9f)
            return 6;
        else
            return 7;
    }

    /// <summary>
    /// Leaves the battle. Time is restored first so the next scene does not start frozen.
    /// </summary>
    public void BackBtn()
    {
        Time.timeScale = 1f;

        // A won Special 6 run opens the "invite" scene until SAVE_QUEEN is set. Otherwise Special
        // is reset to 0 before control goes back through GoSetting.
        if (csData.Inst.Special == 6 && !csData.Inst.GetBool(csWords.SAVE_QUEEN) && victory == true)
            Application.LoadLevel("invite");
        else
        {
            csData.Inst.Special = 0;
            csBattleStat.Inst.GoSetting();
        }
    }

    /// <summary>
    /// Undoes the pause set in Update.
    /// </summary>
    public void ResumeBtn()
    {
        Time.timeScale = 1f;
        pauseBox.SetActive(false);
    }

    /// <summary>
    /// Restarts the current scene after freeing memory, so a fresh csSpecial runs Awake and Start
    /// again with the same csData settings.
    /// </summary>
    public void ReplayBtn()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        Application.LoadLevel(Application.loadedLevel);
    }
}
