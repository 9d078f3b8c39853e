// Stand-in for the LeanTween library: tweens that move/rotate transforms over game time on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeSpring, easeOutBack }

public static class LeanTween {
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween(){
		Engine.OnFrame += Step;
		Engine.OnReset += tweens.Clear;
	}

	public static LTDescr move(GameObject go, Vector3 to, float time){
		return Start(go, time, go.transform.position, to, (t, v) => t.position = v);
	}

	public static LTDescr moveLocal(GameObject go, Vector3 to, float time){
		return Start(go, time, go.transform.localPosition, to, (t, v) => t.localPosition = v);
	}

	public static LTDescr moveLocalX(GameObject go, float to, float time){
		Vector3 p = go.transform.localPosition;
		return Start(go, time, p, new Vector3(to, p.y, p.z), (t, v) => { Vector3 c = t.localPosition; c.x = v.x; t.localPosition = c; });
	}

	public static LTDescr moveLocalY(GameObject go, float to, float time){
		Vector3 p = go.transform.localPosition;
		return Start(go, time, p, new Vector3(p.x, to, p.z), (t, v) => { Vector3 c = t.localPosition; c.y = v.y; t.localPosition = c; });
	}

	public static LTDescr rotateY(GameObject go, float to, float time){
		Vector3 e = go.transform.localEulerAngles;
		return Start(go, time, e, new Vector3(e.x, to, e.z), (t, v) => { Vector3 c = t.localEulerAngles; c.y = v.y; t.localEulerAngles = c; });
	}

	static LTDescr Start(GameObject go, float time, Vector3 from, Vector3 to, Action<Transform, Vector3> apply){
		LTDescr d = new LTDescr { go = go, time = time, from = from, to = to, apply = apply };
		tweens.Add(d);
		return d;
	}

	// Advances every tween by this frame's scaled time; finished ones call onComplete, destroyed objects drop theirs.
	static void Step(){
		foreach(LTDescr d in tweens.ToArray()){
			if(d.go == null){
				tweens.Remove(d);
				continue;
			}
			d.passed += Time.deltaTime;
			float k = d.time > 0f ? Math.Min(d.passed / d.time, 1f) : 1f;
			d.apply(d.go.transform, d.from + (d.to - d.from) * Ease(d.ease, k));
			if(k >= 1f){
				tweens.Remove(d);
				if(d.onComplete != null)
					d.onComplete();
			}
		}
	}

	static float Ease(LeanTweenType type, float k){
		switch(type){
		case LeanTweenType.easeOutBack:
			const float s = 1.70158f;
			k -= 1f;
			return k * k * ((s + 1f) * k + s) + 1f;
		// This is its own curve, not LeanTween's spring formula, so the overshoot differs in shape
		// and size from the library's.
		case LeanTweenType.easeSpring:
			// Overshoots and settles: a cosine swing damped to nothing at the end.
			return 1f - (1f - k) * (1f - k) * (float)Math.Cos(k * 3.5 * Math.PI);
		default:
			return k;
		}
	}
}

public class LTDescr {
	internal GameObject go;
	internal float time, passed;
	internal Vector3 from, to;
	internal Action<Transform, Vector3> apply;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType ease){
		this.ease = ease;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete){
		this.onComplete = onComplete;
		return this;
	}
}
