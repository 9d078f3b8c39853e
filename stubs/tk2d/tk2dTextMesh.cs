// Stand-in for 2D Toolkit's tk2dTextMesh: the text and colour it shows.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}
