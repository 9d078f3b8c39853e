/*
 * A single character cell on the deployment screen. It holds the character ID and class that
 * csDeployBoxManager reads back, and it shows the level label, class icon and up to five star
 * objects. Awake caches its transform as TmpltTf, which the manager uses to position the cell.
 */
using UnityEngine;

public class csDeployTemplate : MonoBehaviour
{
	public UISprite iconSpr;
	public UISprite highlightSpr;
	
	public GameObject highlightGo;
	
	[SerializeField]
	UILabel lvLbl;

	[SerializeField]
	GameObject[] starGos;
	
	public Transform TmpltTf { get { return tmpltTf; } }
	
	Transform tmpltTf;
	
	public void SetID(int i)
	{
		essentialID = i;
	}
	
	public int GetID()
	{
		return essentialID;
	}
	
	int essentialID;
	
	public void SetLevel(int lvl)
	{
		lvLbl.text = csWords.lvStr + lvl;
	}
	
	public void SetClass(int cls)
	{
		iconSpr.spriteName = csWords.clsStr + cls;
		classID = cls;
	}
	
	public int GetClass()
	{
		return classID;
	}
	
	int classID;
	
	public void SetStar(int star)
	{
		// A star value below StarEvent.Non falls back to the saved CHARA_STAR value for this ID,
		// so SetID must run before SetStar. A value matching no case leaves the stars as they
		// were.
		if (star < (int)StarEvent.Non)
		{
			star = csData.Inst.GetInt(csWords.CHARA_STAR + essentialID);
		}
		
		switch (star)
		{
		case (int)StarEvent.Non:
			StarActivator(false, false, false, false, false);
			break;
		case (int)StarEvent.OneStar:
			StarActivator(true, false, false, false, false);
			break;
		case (int)StarEvent.TwoStar:
			StarActivator(true, true, false, false, false);
			break;
		case (int)StarEvent.ThreeStar:
			StarActivator(true, true, true, false, false);
			break;
		case (int)StarEvent.FourStar:
			StarActivator(true, true, true, true, false);
			break;
		case (int)StarEvent.FiveStar:
			StarActivator(true, true, true, true, true);
			break;
		}
	}
	
	void StarActivator(bool bool0, bool bool1, bool bool2, bool bool3, bool bool4)
	{
		// Each starGos index is its star enum value minus one.
		starGos[(int)StarEvent.OneStar-1].SetActive(bool0);
		starGos[(int)StarEvent.TwoStar-1].SetActive(bool1);
		starGos[(int)StarEvent.ThreeStar-1].SetActive(bool2);
		starGos[(int)StarEvent.FourStar-1].SetActive(bool3);
		starGos[(int)StarEvent.FiveStar-1].SetActive(bool4);
	}
	
	void Awake()
	{
		tmpltTf = transform;
	}
}
