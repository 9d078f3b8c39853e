// Stand-in for NGUI's UICamera: only the main camera lookup.
using UnityEngine;

public class UICamera : MonoBehaviour {
	public static Camera mainCamera { get { return Camera.main; } }
}
