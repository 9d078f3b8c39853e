using UnityEngine;

/// <summary>
/// The parent the tap panels are laid out under.
/// </summary>
public class csPanelHolder : MonoBehaviour
{
	static csPanelHolder inst;
	public static csPanelHolder Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csPanelHolder>();
			}
			return inst;
		}
	}

	public Transform GetPanelHolderTf()
	{
		return transform;
	}
}
