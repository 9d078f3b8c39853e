/*
 * Each frame, moves the camera toward target's position plus a fixed offset using
 * Vector3.SmoothDamp, arriving in about dampTime seconds. The velocity field carries SmoothDamp's
 * state from one frame to the next.
 */
using UnityEngine;

public class csFollowCamera : MonoBehaviour
{
	public Transform target;
	
	Transform camTf;
	
	public float dampTime = 1f;
	
	Vector3 velocity = Vector3.zero;
	
	readonly Vector3 offset = new Vector3(1f,-3f,-10f);
	
	void Awake()
	{
		camTf = transform;
	}

	void Update()
	{
		// With no target the camera stays where it is.
		if (target)
		{
			Vector3 point = target.transform.position + offset;
			camTf.position = Vector3.SmoothDamp(camTf.transform.position, point, ref velocity, dampTime); //velocity : delFactor
		}
	}
}
