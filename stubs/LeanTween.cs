// LeanTween replacement: outside code that can't be had here, written anew from its callers in
// src/. A Catmull-Rom spline, and tweens that move an object along it in the frame loop, run by a
// script of this file's own that the first tween puts into the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeInOutQuad
}

public class LTSpline
{
	public Vector3[] pts;

	// The curve runs through pts[1] .. pts[n-2]; the first and last points only steer it.
	public LTSpline(Vector3[] pts)
	{
		this.pts = pts;
	}

	public Vector3 point(float ratio)
	{
		int segments = pts.Length - 3;
		float t = Math.Max(0f, Math.Min(1f, ratio)) * segments;
		int i = Math.Min((int)t, segments - 1);
		float u = t - i;
		Vector3 p0 = pts[i], p1 = pts[i + 1], p2 = pts[i + 2], p3 = pts[i + 3];
		return (p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;
	}
}

public class LTDescr
{
	internal GameObject target;
	internal LTSpline spline;
	internal float duration;
	internal float elapsed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal bool orientToPath;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setOrientToPath(bool orientToPath) { this.orientToPath = orientToPath; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	internal float Eased(float t)
	{
		if (ease == LeanTweenType.easeInOutQuad)
			return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
		return t;
	}
}

public class LeanTween : MonoBehaviour
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween runner;

	public static LTDescr moveSpline(GameObject gameObject, Vector3[] path, float time)
	{
		if (runner == null)
		{
			tweens.Clear();
			runner = new GameObject("LeanTween").AddComponent<LeanTween>();
		}
		LTDescr tween = new LTDescr { target = gameObject, spline = new LTSpline(path), duration = time };
		tweens.Add(tween);
		return tween;
	}

	// Stops the object's tweens with no completion call.
	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(t => t.target == gameObject);
	}

	void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.target == null)
			{
				tweens.Remove(tween);
				continue;
			}
			tween.elapsed += Time.deltaTime;
			float ratio = Math.Min(1f, tween.elapsed / tween.duration);
			Vector3 next = tween.spline.point(tween.Eased(ratio));
			if (tween.orientToPath)
				tween.target.transform.LookAt(next);
			tween.target.transform.position = next;
			if (ratio >= 1f)
			{
				tweens.Remove(tween);
				if (tween.onComplete != null)
					tween.onComplete();
			}
		}
	}
}
