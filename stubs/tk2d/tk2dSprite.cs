// Stand-in for 2D Toolkit's tk2dSprite: the sprite it shows and its scale.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public Vector3 scale = Vector3.one;
	public string SpriteName { get; private set; }

	public void SetSprite(string name){
		SpriteName = name;
	}
}
