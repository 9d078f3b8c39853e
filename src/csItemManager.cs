using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The item box's own script: lists the owned items with their counts and, when the box is opened
/// over a unit's info box (ItemBoxOpen), equips the chosen ring, necklace, potion or medal on it.
/// Item slots are named as their sprites, e.g. "ring0" for ring id 1 (sprites are 0-based).
/// </summary>
public class csItemManager : MonoBehaviour
{
	[SerializeField]
	GameObject itemTemplate;	// prefab: UISprite + UIButton, child UILabel for the count
	[SerializeField]
	Transform itemInDplBx;

	List<GameObject> slots = new List<GameObject>();

	static csItemManager inst;
	public static csItemManager Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csItemManager>();
			}
			return inst;
		}
	}

	/// <summary>
	/// ItemBtn sets ITEM before opening the box; ItemBoxOpen leaves the info box's MERC_VIEW, so
	/// that is an opening over a unit and the box becomes the equip view.
	/// </summary>
	void OnEnable()
	{
		if (csLobbyManager.Inst.uiState == csLobbyManager.UISTATE.MERC_VIEW)
		{
			csLobbyManager.Inst.uiState = csLobbyManager.UISTATE.EQUIP;
			StartCoroutine("ArrangeItemInDplBox");
		}
	}

	/// <summary>
	/// Hides the listed items, ready for the next opening.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < slots.Count; i++)
		{
			slots[i].SetActive(false);
		}
	}

	/// <summary>
	/// Lists every item held at least once, five to a row: rings, necklaces, potions and medals
	/// (ids over the EQUIP ranges), then the resources and jewels (MISC 0..18), then scrolls.
	/// </summary>
	IEnumerator ArrangeItemInDplBox()
	{
		Init();
		yield return new WaitForEndOfFrame();

		int a = 0;
		for (int id = csData.Inst.EQUIP0[0]; id < csData.Inst.EQUIP5[1]; id++)
		{
			a = ShowItem(a, "ring" + (id - 1), "ring" + (id - 1), csData.Inst.GetInt(csWords.RING_QUANT + id));
			a = ShowItem(a, "neck" + (id - 1), "neck" + (id - 1), csData.Inst.GetInt(csWords.NECK_QUANT + id));
			a = ShowItem(a, "poti" + (id - 1), "poti" + (id - 1), csData.Inst.GetInt(csWords.POTI_QUANT + id));
			a = ShowItem(a, "meda" + (id - 1), "meda" + (id - 1), csData.Inst.GetInt(csWords.MEDA_QUANT + id));
		}
		for (int i = 0; i <= 18; i++)
		{
			a = ShowItem(a, "misc" + i, "misc" + i, csData.Inst.GetInt(csWords.MISC_QUANT + i));
		}
		for (int i = 0; i <= csData.Inst.NumberOfScroll; i++)
		{
			a = ShowItem(a, "scro" + i, "scroll", csData.Inst.GetInt(csWords.SCRO_QUANT + i));
		}
	}

	int ShowItem(int a, string name, string sprite, int quant)
	{
		if (quant <= 0)
		{
			return a;
		}
		if (a == slots.Count)
		{
			GameObject go = (GameObject)Instantiate(itemTemplate);
			go.transform.parent = itemInDplBx;
			go.transform.localScale = Vector3.one;
			EventDelegate ev = new EventDelegate(this, "Equip");
			ev.parameters[0].obj = go;
			EventDelegate.Add(go.GetComponent<UIButton>().onClick, ev);
			slots.Add(go);
		}
		GameObject slot = slots[a];
		slot.name = name;
		slot.GetComponent<UISprite>().spriteName = sprite;
		slot.GetComponentInChildren<UILabel>().text = quant.ToString();
		slot.transform.localPosition = new Vector2(-148 + (a % 5) * 74, -(a / 5) * 74);
		slot.SetActive(true);
		return a + 1;
	}

	/// <summary>
	/// In the equip view, puts the chosen item on the unit shown in the info box: one is taken from
	/// stock and the item it replaces goes back. A ring fills the first free ring slot, else
	/// replaces the first ring. Anything else, or an item not held, does nothing.
	/// </summary>
	public void Equip(GameObject go)
	{
		if (csLobbyManager.Inst.uiState != csLobbyManager.UISTATE.EQUIP)
		{
			return;
		}
		string kind = go.name.Substring(0, 4);
		int itemID = int.Parse(go.name.Substring(4)) + 1;
		string slotKey, quantKey;
		switch (kind)
		{
		case "ring":
			slotKey = csWords.RING;
			quantKey = csWords.RING_QUANT;
			break;
		case "neck":
			slotKey = csWords.NECKLACE;
			quantKey = csWords.NECK_QUANT;
			break;
		case "poti":
			slotKey = csWords.POTION;
			quantKey = csWords.POTI_QUANT;
			break;
		case "meda":
			slotKey = csWords.MEDAL;
			quantKey = csWords.MEDA_QUANT;
			break;
		default:
			csLobbyManager.Inst.UnavailableSound();
			return;
		}
		int quant = csData.Inst.GetInt(quantKey + itemID);
		if (quant <= 0)
		{
			csLobbyManager.Inst.UnavailableSound();
			return;
		}

		csMercTemplate row = csMercManager.Inst.CasheMrcTmplt;
		int id = row.GetID();
		if (kind == "ring" && csData.Inst.GetInt(csWords.RING + id) != 0 && csData.Inst.GetInt(csWords.RING2 + id) == 0)
		{
			slotKey = csWords.RING2;
		}

		csData.Inst.Set(quantKey + itemID, quant - 1);
		int old = csData.Inst.GetInt(slotKey + id);
		if (old != 0)
		{
			csData.Inst.Set(quantKey + old, csData.Inst.GetInt(quantKey + old) + 1);
		}
		csData.Inst.Set(slotKey + id, itemID);

		row.SetEquipmentStat(csData.Inst.GetInt(csWords.RING + id), csData.Inst.GetInt(csWords.NECKLACE + id), csData.Inst.GetInt(csWords.RING2 + id), csData.Inst.GetInt(csWords.MEDAL + id), csData.Inst.GetInt(csWords.POTION + id));
		row.SetDisplay();

		// Back to the info box, refreshed with the new item.
		csLobbyManager.Inst.ItemBoxClose();
		csMercManager.Inst.Select(row);
		csLobbyManager.Inst.EventSound();
	}
}
