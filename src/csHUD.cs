/*
 * Floating text popup. It rises, then removes itself. csHUDManager sets its color and text through
 * SendMessage.
 */
using UnityEngine;
using System.Collections;

public class csHUD : MonoBehaviour {

	private tk2dTextMesh fnt;
	private Transform tf;
	
	[SerializeField]
	private LeanTweenType easeType = LeanTweenType.easeSpring;
	
	// Use this for initialization
	void Awake () {
		tf = transform;
		fnt = GetComponent<tk2dTextMesh>();
	}
	
	void SetColor(Color c){
		fnt.color = c;
	}
	
	void SetLabel(string str){
		fnt.text = str;
	}
	
	void OnEnable(){
		StartCoroutine("Pop");
	}
	
	/// <summary>
	/// Waiting until end of frame lets the caller parent and position the popup after SetActive
	/// fires OnEnable, so the tween starts from the placed spot.
	/// </summary>
	IEnumerator Pop(){
		yield return new WaitForEndOfFrame();
		LeanTween.moveLocalY(gameObject, 2f, 0.5f).setEase(easeType).setOnComplete(OnEnd);
	}
	
	/// <summary>
	/// Unparents the popup before deactivating it, so it no longer follows or dies with the unit it
	/// was attached to.
	/// </summary>
	void OnEnd(){
		tf.parent = null;
		gameObject.SetActive(false);
	}
	
}
