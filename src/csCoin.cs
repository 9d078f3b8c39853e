/*
 * Each time it is enabled, flies the coin to the shared destination over one second, then
 * deactivates it.
 */
using UnityEngine;

public class csCoin : MonoBehaviour {

	GameObject go;

	public tk2dSpriteAnimator anim;

	void Awake()
	{
		go = gameObject;
	}

	void OnEnable()
	{
		LeanTween.moveLocal(go, csCoinDestination.desti, 1f).setOnComplete(End);
	}

	void End()
	{
		gameObject.SetActive(false);
	}

	void SetAnim(string str)
	{
		anim.Play (str);
	}
}
