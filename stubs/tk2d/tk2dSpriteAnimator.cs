// Stand-in for 2D Toolkit's tk2dSpriteAnimator: remembers the clip it plays and whether it is playing.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public string ClipName { get; private set; }
	public bool Playing { get; private set; }

	public void Play(string clip){
		ClipName = clip;
		Playing = true;
	}

	// Resumes the current clip.
	public void Play(){
		Playing = ClipName != null;
	}

	public void Stop(){
		Playing = false;
	}
}
