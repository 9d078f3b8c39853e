using UnityEngine;
using System.Collections;

/// <summary>
/// The "load" level: after the tip has shown for a second, loads the level csData.sceneName names.
/// </summary>
public class csLoading : MonoBehaviour
{
	IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(csData.Inst.sceneName);
	}
}
