/*
 * Publishes its UI position, converted into main-camera world space at z 0, as the coins'
 * destination.
 */
using UnityEngine;

public class csCoinDestination : MonoBehaviour {

	public static Vector3 desti;

	void Start()
	{
		Transform tr = transform;

		Vector3 target = UICamera.mainCamera.WorldToViewportPoint(tr.position);

		target = Camera.main.ViewportToWorldPoint(target);

		target.z = 0;

		desti = target;
	}
}
