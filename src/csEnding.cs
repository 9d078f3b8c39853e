/*
 * Once chara's x position passes this object's x, its local rotation is reset to zero, and it
 * stops checking from then on.
 */
using UnityEngine;

public class csEnding : MonoBehaviour
{
	public Transform chara;
	
	Transform meTf;
	
	bool look;
	
	void Start()
	{
		meTf = transform;
	}
	
	void Update()
	{
		if (look) return;
		
		if (chara.position.x > meTf.position.x)
		{
			look = true;
			meTf.localEulerAngles = Vector3.zero;
		}
	}
}
