// Engine stand-in (UnityEngine): not the engine, a plain replacement that lets the scripts of src/
// run on these machines. No rendering, physics, sound or animation curves: only the rules that the
// scripts depend on. This file: the components, assets and the engine's static services.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public float tabSize;
	}

	public class EllipsoidParticleEmitter : Component
	{
		public bool emit;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
	}

	public class AnimationClip : Object
	{
		public float length;
		public bool loop;
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		public float speed = 1;
		public float length { get { return clip.length; } }
	}

	// A clip that does not loop stops after its length divided by its speed.
	public class Animation : Component
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		Dictionary<string, double> playing = new Dictionary<string, double>();

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }

		public bool Play(string name)
		{
			if (!states.ContainsKey(name))
				return false;
			playing.Clear();
			playing[name] = Time.now;
			return true;
		}

		/// <summary>
		/// CrossFade switches clips at once in this stub, unlike Unity, which fades the new clip in
		/// over a short time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }

		public void Blend(string name)
		{
			if (states.ContainsKey(name))
				playing[name] = Time.now;
		}

		public bool IsPlaying(string name)
		{
			double start;
			if (!playing.TryGetValue(name, out start))
				return false;
			AnimationState s = states[name];
			return s.clip.loop || Time.now - start < s.length / s.speed;
		}

		internal override Component Copy()
		{
			Animation copy = (Animation)base.Copy();
			copy.states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> s in states)
				copy.states[s.Key] = new AnimationState { clip = s.Value.clip, speed = s.Value.speed };
			copy.playing = new Dictionary<string, double>();
			return copy;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		double endsAt = -1;

		public bool isPlaying { get { return Time.now < endsAt; } }
		public void Play() { endsAt = clip == null ? -1 : Time.now + clip.length; }
		public void Stop() { endsAt = -1; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which plays the given clip once on this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	// One projection both ways: a perspective view (field of view) or an orthographic one (a size).
	public class Camera : Component
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;

		public Camera() { Host.cameras.Add(this); }

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Host.cameras)
					if (c.gameObject.tag == "MainCamera" && c.gameObject.activeInScene)
						return c;
				return null;
			}
		}

		float UnitsPerPixel(float depth)
		{
			return (orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360)) / (pixelHeight / 2f);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			float k = UnitsPerPixel(local.z);
			return new Vector3(pixelWidth / 2f + local.x / k, pixelHeight / 2f + local.y / k, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float k = UnitsPerPixel(point.z);
			return transform.position + transform.rotation * new Vector3((point.x - pixelWidth / 2f) * k, (point.y - pixelHeight / 2f) * k, point.z);
		}

		public Ray ScreenPointToRay(Vector3 point)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(point.x, point.y, 0));
			return new Ray(near, ScreenToWorldPoint(new Vector3(point.x, point.y, 1)) - near);
		}
	}

	public static class Physics
	{
		// The nearest active object with a BoxCollider: a box about its position, its size times its scale.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Host.objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !go.activeInScene)
					continue;
				Quaternion inverse = Quaternion.Inverse(go.transform.rotation);
				Vector3 o = inverse * (ray.origin - go.transform.position), d = inverse * ray.direction;
				Vector3 half = Vector3.Scale(box.size, go.transform.lossyScale) / 2;
				float[] origin = { o.x, o.y, o.z }, direction = { d.x, d.y, d.z }, extent = { Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z) };
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(direction[i]) < 1e-9f)
					{
						if (Math.Abs(origin[i]) > extent[i])
							near = float.MaxValue;
						continue;
					}
					float t1 = (-extent[i] - origin[i]) / direction[i], t2 = (extent[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < best)
				{
					best = near;
					// Only the transform of the hit is filled in this stub; Unity also fills in
					// the hit's point, normal and distance.
					hitInfo.transform = go.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public static class Time
	{
		internal static double now;
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public static class Input
	{
		static Vector3 lastPosition;
		static bool wasDown;

		public static Vector3 mousePosition { get { return Host.click ?? lastPosition; } }
		// True in the first frame of a press: one with the button down after one without.
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.click.HasValue && !wasDown; }

		internal static void Release() { lastPosition = mousePosition; wasDown = Host.click.HasValue; }
	}

	// GUI's origin is top left; a button is true in the frame when a click lands inside it.
	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);

		public static void DrawTexture(Rect position, Texture image) { Host.Draw("texture", position, image == null ? string.Empty : image.name); }
		public static void Label(Rect position, string text) { Host.Draw("label", position, text); }

		public static bool Button(Rect position, string text)
		{
			Host.Draw("button", position, text);
			// In this stub the button gives true in every frame that a click lies inside it;
			// Unity's GUI.Button gives true once, when the press is released over the button.
			return Host.click.HasValue && position.Contains(Host.click.Value.x, Screen.height - Host.click.Value.y);
		}
	}

	// Kept in memory for the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public static class Application
	{
		// At the end of the frame the scene is cleared and the scene registered under that name is built.
		public static void LoadLevel(string name) { Host.levelToLoad = name; }
	}
}
