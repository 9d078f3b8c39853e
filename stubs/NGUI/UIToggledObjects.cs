// Stand-in for NGUI's UIToggledObjects: the list of objects a toggle activates.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour {
	public List<GameObject> activate = new List<GameObject>();
}
