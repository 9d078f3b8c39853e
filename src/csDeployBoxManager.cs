/*
 * Drives the pre-battle deployment screen, where saved characters are assigned to slots in
 * csData.Inst.Locs, a shared array holding one character ID per slot. Start builds a fixed pool of
 * templates, and ArrangeCharaInDplBox lays out the saved characters and restores their saved
 * slots. Clicking a template calls Select, which either removes a placed character or remembers
 * the clicked one and shows highlightBox. A following SelectLoc puts the remembered character into
 * a slot; without a pending pick, SelectLoc empties the slot instead. StartBtn needs Location.Num
 * filled slots, then Engage waits a frame, saves Locs through SaveDeploy and picks the next scene
 * in EnterBattle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csDeployBoxManager : MonoBehaviour
{
	/// <summary>
	/// Joined with a class number to build icon sprite names, so class 3 gives "ch_3".
	/// </summary>
	const string clsStr = "ch_";
	/// <summary>
	/// Sprite name given to a slot icon that holds no character.
	/// </summary>
	const string emptyStr = "empty";
	
	/// <summary>
	/// ID and class of the template picked in Select; SelectLoc reads them when the slot is chosen.
	/// </summary>
	int essentialID;
	int classID;
	
	List<csDeployTemplate> dplTemplates = new List<csDeployTemplate>();
	
	/// <summary>
	/// True from a Select that picks an unplaced template until the SelectLoc that places it; it
	/// switches SelectLoc from clearing a slot to filling one.
	/// </summary>
	bool isSelected;
	
	[SerializeField]
	GameObject highlightBox;
	
	/// <summary>
	/// Highlight sprite of the pending template, recolored in SelectLoc to match the chosen slot.
	/// </summary>
	public UISprite casheSpr;

	/// <summary>
	/// One icon per slot, indexed the same way as csData.Inst.Locs.
	/// </summary>
	public UISprite[] iconSprs;
	
	GameObject casheHighlight;
	
	[SerializeField]
	Transform charaInDplBx; //empty object

	static csDeployBoxManager inst;
	/// <summary>
	/// Looks up the scene instance on first access and caches it; it stays null while none exists.
	/// </summary>
	public static csDeployBoxManager Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType(typeof(csDeployBoxManager)) as csDeployBoxManager;
			}
			return inst;
		}
	}
	
	public GameObject HighlightBox { get { return highlightBox; } }
	
	void Start ()
	{
		SettingInAdvance();
	}

	void SettingInAdvance()
	{
		// Takes MaxLimitUnit templates from the pool and parents them under charaInDplBx. Each
		// template's button onClick calls Select with that template as its argument, so a click
		// tells this manager which template was pressed.
		for (int i = 1; i <= csData.Inst.MaxLimitUnit; ++i)
		{
			Transform go = csObjectPool.Inst.GetObj((int)csGameObjectPool.DeployTemplates);
			go.parent = charaInDplBx;
			// Setting parent keeps the world scale, so the local scale is reset to one for the new
			// container.
			go.localScale = Vector3.one;
			csDeployTemplate cstmp = go.GetComponent<csDeployTemplate>();
			dplTemplates.Add(cstmp);
			UIButton uib = go.GetComponent<UIButton>();
			EventDelegate ed = new EventDelegate(this, "Select");
			EventDelegate.Parameter param = new EventDelegate.Parameter();
			param.obj = cstmp;
			param.expectedType = typeof(csDeployTemplate);
			ed.parameters[(int)csDeployTemplateHightlightBoxOnPressEvent.DeployTemplate] = param;
			EventDelegate.Add(uib.onClick,ed);
		}
		// All templates start hidden; ArrangeCharaInDplBox shows only those that have character
		// data.
		for (int i = 0; i < dplTemplates.Count; ++i)
		{
			dplTemplates[i].gameObject.SetActive(false);
		}
	}
	
	public void Select(csDeployTemplate csdt)
	{
		// Counts filled slots. When Location.Num are full, picking an unplaced template is
		// refused, but clicking a placed one still removes it.
		int li = 0;
		for (int x = 0; x < csData.Inst.Locs.Length; ++x)
		{
			if (csData.Inst.Locs[x] != (int)Location.None)
			{
				++li;
			}
		}
		if (li >= (int)Location.Num && !csdt.highlightGo.activeSelf)
		{
			csLobbyManager.Inst.UnavailableSound();
			return;
		}
			
		csLobbyManager.Inst.ClickSound();
		// An active highlight means the character is already placed. It is removed from every slot
		// holding its ID, which sets the value to 0 and blanks that slot's icon.
		if (csdt.highlightGo.activeSelf)
		{
			csdt.highlightGo.SetActive(false);
			
			for (int i = 0; i < csData.Inst.Locs.Length; ++i)
			{
				if (csData.Inst.Locs[i] == csdt.GetID())
				{
					csData.Inst.Locs[i] = 0;
					iconSprs[i].spriteName = emptyStr;
				}
			}
		}
		else
		{
			// The character is not placed yet, so it is remembered until a slot is clicked.
			essentialID = csdt.GetID();
			classID = csdt.GetClass();
			casheHighlight = csdt.highlightGo;
			casheSpr = csdt.highlightSpr;
			
			isSelected = true;
			highlightBox.SetActive(true);
		}
	}
	
	public void SelectLoc(GameObject go)
	{
		// Slot index comes from the object's name after its first character, so a name such as
		// "L2" gives slot 2.
		int i = int.Parse(go.name.Substring(1)); //end num
		
		// With no pending pick, the click empties the slot and turns off the highlight of any
		// template whose ID matched the old slot value.
		if (!isSelected)
		{
			iconSprs[i].spriteName = emptyStr;
			
			for (int k = 0; k < dplTemplates.Count; ++k)
			{
				if (dplTemplates[k].GetID() == csData.Inst.Locs[i])
				{
					dplTemplates[k].highlightGo.SetActive(false);
				}
			}
				
			csData.Inst.Locs[i] = (int)Placement.None;
			
			csLobbyManager.Inst.ClickSound();
		}
		else
		{
			// An occupied slot ignores the placement, and the pending pick stays active.
			if (csData.Inst.Locs[i] != (int)Placement.None)
			{
				return;
			}
			
			// Slots 0 to 5 are checked for the pending ID, so one character cannot fill two slots;
			// isSelected stays true after this refusal.
			for (int k = 0; k < 6; ++k)
			{
				if (csData.Inst.Locs[k] == essentialID)
				{
					csLobbyManager.Inst.UnavailableSound();
					return;
				}
			}
			isSelected = false;
			
			csData.Inst.Locs[i] = essentialID;
			
			casheHighlight.SetActive(true);
			// Colors the highlight by slot index, using the same mapping as ArrangeCharaInDplBox;
			// an index matching no case keeps the previous color.
			switch (i)
			{
			case (int)DeploymentIconColor.RED :
				casheSpr.color = new Color(.78f, .19f, .19f);
				break;
			case (int)DeploymentIconColor.YELLOW :
				casheSpr.color = new Color(.78f, .78f, .19f);
				break;
			case (int)DeploymentIconColor.BLUE :
				casheSpr.color = new Color(.19f, .19f, .78f);
				break;
			case (int)DeploymentIconColor.GREEN :
				casheSpr.color = new Color(.19f, .78f, .19f);
				break;
			}
			iconSprs[i].spriteName = clsStr + classID;
			
			highlightBox.SetActive(false);
			
			csLobbyManager.Inst.EventSound();
		}
	}
	
	/// <summary>
	/// Hides all templates, then rebuilds Locs and the slot icons from the saved LOCATION+i keys. A
	/// positive value is a character ID whose saved class picks the icon; any other value empties
	/// the slot.
	/// </summary>
	public IEnumerator ArrangeCharaInDplBox()
	{
		for (int i = 0; i < dplTemplates.Count; ++i)
		{
			dplTemplates[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < csData.Inst.Locs.Length; ++i)
		{
			int trID = csData.Inst.GetInt(csWords.LOCATION + i);
			if (trID > 0)
			{
				int cls = csData.Inst.GetInt(csWords.CLASS+trID);
				iconSprs[i].spriteName = clsStr + cls;
				
				csData.Inst.Locs[i] = trID;
			}
			else
			{
				iconSprs[i].spriteName = emptyStr;
				csData.Inst.Locs[i] = (int)Placement.None;
			}
		}
		yield return new WaitForEndOfFrame();//중요
		
		int a = 0, y = 0;
		
		UIPanel panelSc = charaInDplBx.GetComponentInParent<UIPanel>();
		// A clip region wider than 400 gives 5 columns starting at x = -148; otherwise 4 columns
		// start at x = -111. Cells are 74 units apart.
		int constX = panelSc.baseClipRegion.z > 400f ? -148 : -111;
		int limit = panelSc.baseClipRegion.z > 400f ? 5 : 4;
		
		int x = constX;
		// Saved characters are numbered 1 to MaxChar. Index a moves only for real characters, so
		// empty entries leave no gap. With 4 columns, the fourth template sits at x = -111 + 3*74
		// = 111; a then becomes 4, so the next row starts at y = -74, x = -111.
		for (int i = 1; i <= csData.Inst.MaxChar; ++i)
		{
			int trID = csData.Inst.GetInt(csWords.TRUE_ID + i);
			if (trID == (int)csCharaSaveData.EmptyData)
			{
				// Hides the next unused template without advancing a, so the next real character
				// reuses it.
				dplTemplates[a].gameObject.SetActive(false);
			}
			else
			{ 
				int lv = csData.Inst.GetInt(csWords.LEVEL + i);
				int cls = csData.Inst.GetInt(csWords.CLASS+i);
				dplTemplates[a].TmpltTf.localPosition = new Vector2(x, y);
				dplTemplates[a].SetID(i);
				dplTemplates[a].SetLevel(lv);
				dplTemplates[a].SetClass(cls);
				dplTemplates[a].SetStar(csData.Inst.GetStar(cls));
				
				// A character found in any slot gets its highlight turned on and colored for that
				// slot.
				for (int j = 0; j < csData.Inst.Locs.Length; ++j)
				{
					if (csData.Inst.Locs[j] == i)
					{
						dplTemplates[a].highlightGo.SetActive(true);
						switch (j)
						{
						case (int)DeploymentIconColor.RED :
							dplTemplates[a].highlightSpr.color = new Color(.78f, .19f, .19f);
							break;
						case (int)DeploymentIconColor.YELLOW :
							dplTemplates[a].highlightSpr.color = new Color(.78f, .78f, .19f);
							break;
						case (int)DeploymentIconColor.BLUE :
							dplTemplates[a].highlightSpr.color = new Color(.19f, .19f, .78f);
							break;
						case (int)DeploymentIconColor.GREEN :
							dplTemplates[a].highlightSpr.color = new Color(.19f, .78f, .19f);
							break;
						}
					}
				}
				dplTemplates[a].gameObject.SetActive(true);
				++a;
				
				x += 74;
				if (a % limit == 0)
				{
					y -= 74;
					x = constX;
				}
			}
		}
	}
	
	/// <summary>
	/// Positive IDs are written under LOCATION+i, and other slots have their key deleted, so no
	/// older assignment stays saved for an empty slot.
	/// </summary>
	public void SaveDeploy()
	{
		for (int i = 0; i < csData.Inst.Locs.Length; ++i)
		{
			if (csData.Inst.Locs[i] > (int)Placement.None)
			{
				csData.Inst.Set(csWords.LOCATION + i, csData.Inst.Locs[i]);
			}
			else
			{
				csData.Inst.Delete(csWords.LOCATION + i);
			}
		}
	}
	
	/// <summary>
	/// Waits for the end of the frame, then saves the deployment and switches scene.
	/// </summary>
	IEnumerator Engage()
	{
		yield return new WaitForEndOfFrame();//중요
		SaveDeploy();
		EnterBattle();
	}
	
	void EnterBattle()
	{
		// For a dungeon at the 10-key cap, the current time is saved first. csDungeon stops its
		// recharge loop at 10, so this starts the recharge timer from now. Keys are then spent by
		// stage: TileGroup0–1 spend OneKey, 2–3 TwoKey, 4–5 ThreeKey, and any other stage FourKey.
		if (csData.Inst.IsDungeon)
		{
			if (csDungeon.Inst.DungeonKey == 10) 
			{
				System.DateTime now = System.DateTime.Now;
				csDungeon.Inst.SaveNow(now);
			}
			
			if (csData.Inst.Stage == (int)csBattleStage.TileGroup0 || csData.Inst.Stage == (int)csBattleStage.TileGroup1)
			{
				csDungeon.Inst.DungeonKey -= (int)csKeyCount.OneKey;
			}
			else if (csData.Inst.Stage == (int)csBattleStage.TileGroup2 || csData.Inst.Stage == (int)csBattleStage.TileGroup3)
			{
				csDungeon.Inst.DungeonKey -= (int)csKeyCount.TwoKey;
			}
			else if (csData.Inst.Stage == (int)csBattleStage.TileGroup4 || csData.Inst.Stage == (int)csBattleStage.TileGroup5)
			{
				csDungeon.Inst.DungeonKey -= (int)csKeyCount.ThreeKey;
			}
			else
			{
				csDungeon.Inst.DungeonKey -= (int)csKeyCount.FourKey;
			}
			// Saves the reduced key count so the dungeon screen reads it back later.
			csData.Inst.Set(csWords.DUNGEON_KEY, csDungeon.Inst.DungeonKey);
			
			csData.Inst.sceneName = "special";			
			Application.LoadLevel("load");
		}
		else
		{
			// For a special stage, value 8 always goes through the "load" scene. Any other value
			// plays "specialevent" when the saved SPECIAL_EVENT equals Special - 1.
			if (csData.Inst.Special > (int)csSpecialStage.None)
			{
				if (csData.Inst.Special == 8)
				{
					csData.Inst.sceneName = "special";
					Application.LoadLevel("load");
				}
				else
				{
					if (csData.Inst.GetInt(csWords.SPECIAL_EVENT) == csData.Inst.Special - 1)
					{
						Application.LoadLevel("specialevent");
					}
					else
					{
						csData.Inst.sceneName = "special";
						Application.LoadLevel("load");
					}
				}
			}
			else
			{
				// For a normal stage at TileGroup0, the "event" scene plays when the saved EVENT
				// equals the current Chapter. csEvent then stores Chapter + 1, so later entries to
				// that chapter go straight to battle.
				if (csData.Inst.Stage == (int)csBattleStage.TileGroup0)
				{
					if (csData.Inst.GetInt(csWords.EVENT) == csData.Inst.Chapter)
					{
						Application.LoadLevel("event");
					}
					else
					{
						csData.Inst.sceneName = "battle";
						Application.LoadLevel("load");
					}
				}
				else
				{
					csData.Inst.sceneName = "battle";
					Application.LoadLevel("load");
				}
			}
		}
	}
	
	/// <summary>
	/// Forces a garbage collection, then starts Engage by name only if at least Location.Num slots
	/// hold a character.
	/// </summary>
	public void StartBtn()
	{
		System.GC.Collect();
		
		int i = 0;
		for (int x = 0; x < csData.Inst.Locs.Length; ++x)
		{
			if (csData.Inst.Locs[x] > (int)Placement.None)
			{
				++i;
			}
		}
		if (i < (int)Location.Num)
		{
			csLobbyManager.Inst.SetInfoLabel(StringUID.INFO_DEPLOY);
			csLobbyManager.Inst.UnavailableSound();
			return;
		}
		
		StartCoroutine("Engage");
	}
	
	/// <summary>
	/// Clears the dungeon flag and sets Special to 9, then loads the "special" scene through the
	/// "load" scene.
	/// </summary>
	public void KingsLoad()
	{
		System.GC.Collect();
		
		csData.Inst.IsDungeon = false;
		csData.Inst.Special = 9;
		csData.Inst.sceneName = "special";
		
		Application.LoadLevel("load");
	}
}
