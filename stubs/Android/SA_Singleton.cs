// Stand-in for the Android native plug-in's SA_Singleton<T>: one kept-alive component per type, made on first use.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T inst;

	static SA_Singleton(){
		Engine.OnReset += () => inst = null;
	}

	public static T Instance {
		get {
			if(inst == null){
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				inst = go.AddComponent<T>();
			}
			return inst;
		}
	}

	// True once the made instance has been destroyed (engine teardown), until it is made again.
	public static bool IsDestroyed {
		get { return !ReferenceEquals(inst, null) && inst == null; }
	}
}
