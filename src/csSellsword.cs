using UnityEngine;

/// <summary>
/// The sellsword box: the classes met so far (CLASS_DISCV + class, classes 0..76), each with its
/// icon and name, and how many of all there are.
/// </summary>
public class csSellsword : MonoBehaviour
{
	[SerializeField]
	UISprite[] classSprs;	// one per class; its child label takes the name
	[SerializeField]
	UILabel countLbl;

	static csSellsword inst;
	public static csSellsword Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csSellsword>();
			}
			return inst;
		}
	}

	/// <summary>
	/// Shows the discovered classes five to a row, 74 apart, in class order.
	/// </summary>
	public void Init()
	{
		int a = 0;
		for (int i = 0; i < classSprs.Length; i++)
		{
			bool found = csData.Inst.GetInt(csWords.CLASS_DISCV + i) == 1;
			classSprs[i].gameObject.SetActive(found);
			if (found)
			{
				classSprs[i].spriteName = csWords.clsStr + i;
				classSprs[i].GetComponentInChildren<UILabel>().text = csInfo.Inst.GetClassName(i);
				classSprs[i].transform.localPosition = new Vector2(-148 + (a % 5) * 74, -(a / 5) * 74);
				a++;
			}
		}
		countLbl.text = a + "/" + classSprs.Length;
	}
}
