// Replacement for the iTween tween plug-in, written from DialogButton's calls: ScaleTo tweens a GameObject's
// localScale x and y to the values given over "time" seconds of game time, one step a frame, with the easing
// easeOutElastic (the only one src/ uses). A new ScaleTo on the same object takes over from the last one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeOutElastic }

	private Vector3 from, to;
	private float duration, elapsed;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		Vector3 scale = target.transform.localScale;
		tween.from = scale;
		tween.to = new Vector3(Number(args, "x", scale.x), Number(args, "y", scale.y), scale.z);
		tween.duration = Number(args, "time", 1);
		tween.elapsed = 0;
		tween.enabled = true;
	}

	static float Number(Hashtable args, string key, float otherwise) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	static float EaseOutElastic(float t) {
		return t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
	}

	void Update() {
		elapsed = Math.Min(elapsed + Time.deltaTime, duration);
		float t = duration > 0 ? elapsed / duration : 1;
		transform.localScale = from + (to - from) * EaseOutElastic(t);
		if (t >= 1) enabled = false;
	}
}
