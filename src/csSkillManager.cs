using UnityEngine;
using System.Collections;

/// <summary>
/// The skill box beside csLobbyManager: one icon per class skill (classes 0..76), shown once
/// csData.DiscoverSkill has recorded it.
/// </summary>
public class csSkillManager : MonoBehaviour
{
	[SerializeField]
	GameObject transformerBox;
	[SerializeField]
	UISprite[] skillSprs;
	[SerializeField]
	UILabel countLbl;

	public GameObject TransformerBox { get { return transformerBox; } }

	/// <summary>
	/// Waits for the box to open, then lays the discovered skills out five to a row from the top
	/// left, 74 apart, in class order.
	/// </summary>
	IEnumerator ArrangeSkillInDplBox()
	{
		yield return new WaitForEndOfFrame();

		int a = 0;
		for (int i = 0; i < skillSprs.Length; i++)
		{
			bool found = csData.Inst.GetInt(csWords.SKILL_DISCV + i) == 1;
			skillSprs[i].gameObject.SetActive(found);
			if (found)
			{
				skillSprs[i].spriteName = "skill" + i;
				skillSprs[i].transform.localPosition = new Vector2(-148 + (a % 5) * 74, -(a / 5) * 74);
				a++;
			}
		}
		countLbl.text = a + "/" + skillSprs.Length;
	}
}
