using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's pool of prefab copies. GetObj(i) gives an inactive copy of prefabs[i]: one handed
/// out before that has since been shown and hidden again, else a new one made under the pool.
/// </summary>
public class csObjectPool : MonoBehaviour
{
	public GameObject[] prefabs;

	List<csPoolObj>[] made;

	static csObjectPool inst;
	public static csObjectPool Inst
	{
		get
		{
			if (inst == null)
			{
				inst = FindObjectOfType<csObjectPool>();
			}
			return inst;
		}
	}

	public Transform GetObj(int i)
	{
		if (made == null)
		{
			made = new List<csPoolObj>[prefabs.Length];
		}
		if (made[i] == null)
		{
			made[i] = new List<csPoolObj>();
		}

		csPoolObj po = null;
		foreach (csPoolObj p in made[i])
		{
			// A copy taken but not yet shown is still its taker's, though inactive.
			if (p && p.shown && !p.gameObject.activeSelf)
			{
				po = p;
				break;
			}
		}
		if (po == null)
		{
			GameObject go = (GameObject)Instantiate(prefabs[i]);
			go.SetActive(false);
			go.transform.parent = transform;
			po = go.AddComponent<csPoolObj>();
			made[i].Add(po);
		}
		po.shown = false;
		return po.transform;
	}
}

/// <summary>
/// Marks a pooled copy as shown once it is activated after being handed out.
/// </summary>
public class csPoolObj : MonoBehaviour
{
	public bool shown;

	void OnEnable()
	{
		shown = true;
	}
}
