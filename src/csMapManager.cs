using UnityEngine;
using System.Collections;

/// <summary>
/// The battle's background map, scrolled left while the party walks to the next wave.
/// </summary>
public class csMapManager : MonoBehaviour
{
	[SerializeField]
	float speed = 2f;

	static csMapManager inst;
	public static csMapManager Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csMapManager>();
			}
			return inst;
		}
	}

	IEnumerator MapMove()
	{
		while (true)
		{
			transform.Translate(Vector3.left * speed * Time.deltaTime);
			yield return null;
		}
	}
}
