/*
 * Spawns floating popup text over a given transform, using object index 1 from csObjectPool.
 */
using UnityEngine;
using System.Collections;

public class csHUDManager : MonoBehaviour {
	
	private static csHUDManager inst;
	public static csHUDManager Inst{
		get{
			if(inst == null){
				inst = FindObjectOfType<csHUDManager>();
			}
			return inst;
		}
	}
	
	/// <summary>
	/// Must be run through StartCoroutine. Activating the object triggers csHUD's pop first, and
	/// then it is parented one unit above pnt at unit scale. DontRequireReceiver means a pooled
	/// object without the setters fails silently.
	/// </summary>
	public IEnumerator HUDUpdate(Transform pnt, Color color, string str){
		yield return new WaitForEndOfFrame();
		Transform tf = csObjectPool.Inst.GetObj(1);
		tf.gameObject.SetActive(true);
		tf.parent = pnt;
		tf.localScale = Vector3.one;
		tf.localPosition = Vector3.up;
		tf.SendMessage("SetColor", color, SendMessageOptions.DontRequireReceiver);
		tf.SendMessage("SetLabel", str, SendMessageOptions.DontRequireReceiver);
	}
}
