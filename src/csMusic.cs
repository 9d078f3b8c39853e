using UnityEngine;

/// <summary>
/// The scene's background music, looped on this object's AudioSource from the start unless music
/// is muted.
/// </summary>
public class csMusic : MonoBehaviour
{
	public AudioClip clip;

	AudioSource source;

	static csMusic inst;
	public static csMusic Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csMusic>();
			}
			return inst;
		}
	}

	void Start()
	{
		if (!csData.Inst.IsMscMute)
		{
			PlaySound();
		}
	}

	public void PlaySound()
	{
		if (source == null)
		{
			source = GetComponent<AudioSource>();
		}
		source.clip = clip;
		source.loop = true;
		source.Play();
	}

	public void StopSound()
	{
		if (source == null)
		{
			source = GetComponent<AudioSource>();
		}
		source.Stop();
	}
}
