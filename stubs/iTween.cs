// Stand-in for iTween: MoveTo and ValueTo with the arguments that the scripts pass, each run by a component on the
// tweened object on scaled time, with the linear, easeInBack and easeOutCubic curves. A tween ends exactly on its
// end value, then sends oncomplete; it dies with its object.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInBack, easeOutCubic }

	Hashtable args;
	bool isMove, isLocal, begun;
	float elapsed;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	// A new tween of the same kind takes the place of the one running on that object.
	static void Launch(GameObject target, Hashtable args, bool isMove) {
		iTween tween = target.components.OfType<iTween>().FirstOrDefault(t => t.isMove == isMove && t.args != null) ?? target.AddComponent<iTween>();
		tween.args = args;
		tween.isMove = isMove;
		tween.begun = false;
		tween.elapsed = 0;
	}

	float Number(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	void Update() {
		if (args == null) return;
		elapsed += Time.deltaTime;
		float delay = Number("delay", 0), time = Number("time", 1);
		if (elapsed < delay) return;
		if (!begun) {
			begun = true;
			isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
			if (isMove) {
				from = isLocal ? transform.localPosition : transform.position;
				to = args.ContainsKey("position") ? (Vector3)args["position"] : new Vector3(Number("x", from.x), Number("y", from.y), from.z);
			} else {
				from = new Vector3(Number("from", 0), 0, 0);
				to = new Vector3(Number("to", 0), 0, 0);
			}
		}
		float t = Math.Min((elapsed - delay) / time, 1);
		bool done = t > 0.9999f;
		Vector3 now = done ? to : from + (to - from) * Ease(t);
		if (!isMove) {
			Call(args, "onupdate", now.x);
		} else if (isLocal) {
			transform.localPosition = now;
		} else {
			transform.position = now;
		}
		if (done) {
			Hashtable finished = args;
			args = null;
			Destroy(this);
			Call(finished, "oncomplete", null);
		}
	}

	void Call(Hashtable args, string key, object value) {
		if (args.ContainsKey(key)) ((args[key + "target"] as GameObject) ?? gameObject).SendMessage((string)args[key], value);
	}

	float Ease(float t) {
		object type = args["easetype"];
		if (type is EaseType.easeInBack) return t * t * (2.70158f * t - 1.70158f);
		if (type is EaseType.easeOutCubic) return (t - 1) * (t - 1) * (t - 1) + 1;
		return t;
	}
}
