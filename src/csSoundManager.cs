using UnityEngine;

/// <summary>
/// The scene's sound effects (lobby: 0 click, 1 unavailable, 2 event, 3 back; battle: 0/1 right/
/// wrong tap, 4/5 victory/loss, 6..9 click/unavailable/event/back, 10 hit), played on this
/// object's AudioSource. Nothing plays while sound is muted.
/// </summary>
public class csSoundManager : MonoBehaviour
{
	public AudioClip[] clips;

	AudioSource source;

	static csSoundManager inst;
	public static csSoundManager Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csSoundManager>();
			}
			return inst;
		}
	}

	AudioSource Source
	{
		get
		{
			if (source == null)
			{
				source = GetComponent<AudioSource>();
			}
			return source;
		}
	}

	public void PlaySound(int i, bool loop = false, float vol = 1)
	{
		if (csData.Inst.IsSFXMute)
		{
			return;
		}

		if (loop)
		{
			Source.clip = clips[i];
			Source.loop = true;
			Source.volume = vol;
			Source.Play();
		}
		else
		{
			Source.PlayOneShot(clips[i], vol);
		}
	}

	public void StopSound()
	{
		Source.Stop();
		Source.mute = true;
	}

	public void ResumeSound()
	{
		Source.mute = false;
	}
}
