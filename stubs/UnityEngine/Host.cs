// Engine stand-in (UnityEngine): not the engine, a plain replacement that lets the scripts of src/
// run on these machines. This file: what the host drives. Scenes are registered by name and built
// by code; each frame calls the scripts (Start, Update, coroutines, OnGUI), then ends the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GuiItem
	{
		public string kind;
		public Rect rect;
		public string text;
		public Color color;
	}

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Vector3? click;
		internal static string levelToLoad;
		static bool building;
		static int frame;

		/// <summary>What OnGUI drew in the last frame.</summary>
		public static List<GuiItem> gui = new List<GuiItem>();
		/// <summary>How many exceptions the scripts have thrown.</summary>
		public static int exceptions;
		public static string scene;

		public static void Register(string name, Action build) { scenes[name] = build; }

		/// <summary>The active objects of the loaded scene.</summary>
		public static List<GameObject> SceneObjects()
		{
			return objects.FindAll(go => go.activeInScene);
		}

		/// <summary>An object outside the scene: never found, its scripts never called; Instantiate copies it.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		public static void Load(string name)
		{
			foreach (GameObject go in objects)
				Mark(go);
			objects.Clear();
			behaviours.Clear();
			cameras.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			levelToLoad = null;
			scene = name;
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
				Awake(b);
		}

		/// <summary>One frame of the given game time; with a point, the left button is down there for it.</summary>
		public static void Step(float seconds, Vector3? clickAt = null)
		{
			frame++;
			click = clickAt;
			Time.deltaTime = seconds * Time.timeScale;
			Time.now += Time.deltaTime;
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list)
			{
				if (Live(b) && !b.started)
				{
					Awake(b);
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in list)
				if (Live(b) && b.started)
					Call(b, "Update");
			Resume(false);
			gui = new List<GuiItem>();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b) && b.started)
					Call(b, "OnGUI");
			Resume(true);
			foreach (Object o in toDestroy.ToArray())
				Remove(o);
			toDestroy.Clear();
			Input.Release();
			click = null;
			if (levelToLoad != null)
				Load(levelToLoad);
		}

		/// <summary>Sends OnApplicationPause to every script of the scene.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b) && b.awoken)
					Call(b, "OnApplicationPause", paused);
		}

		internal static void Enter(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (!building)
				Awake(b);
		}

		internal static void Draw(string kind, Rect rect, string text)
		{
			gui.Add(new GuiItem { kind = kind, rect = rect, text = text, color = GUI.color });
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInScene; }

		static void Awake(MonoBehaviour b)
		{
			if (!b.awoken && Live(b))
			{
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Found by name, whatever their access; an exception is printed and the frame goes on.
		static void Call(MonoBehaviour b, string name, params object[] args)
		{
			(Type, string) key = (b.GetType(), name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			try
			{
				m.Invoke(b, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Report(Exception e)
		{
			exceptions++;
			Console.WriteLine("Exception: " + e);
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.stopped || c.owner.destroyed)
					coroutines.Remove(c);
				else if (c.endOfFrame == endOfFrame && (endOfFrame || (frame >= c.resumeFrame && Time.now >= c.resumeAt - 1e-6)))
					Advance(c);
			}
		}

		// null waits a frame, WaitForSeconds scaled game time, WaitForEndOfFrame the frame's end.
		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					coroutines.Remove(c);
					return;
				}
			}
			catch (Exception e)
			{
				Report(e);
				coroutines.Remove(c);
				return;
			}
			object wait = c.routine.Current;
			c.endOfFrame = wait is WaitForEndOfFrame;
			c.resumeFrame = frame + 1;
			c.resumeAt = wait is WaitForSeconds ? Time.now + ((WaitForSeconds)wait).seconds : 0;
		}

		static void Mark(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
		}

		static void Remove(Object o)
		{
			GameObject go = o as GameObject;
			if (o.destroyed)
				return;
			if ((object)go == null)
			{
				Component c = (Component)o;
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			go.transform.SetParent(null);
			RemoveTree(go);
		}

		static void RemoveTree(GameObject go)
		{
			Mark(go);
			objects.Remove(go);
			foreach (Component c in go.components)
				if (c is MonoBehaviour)
					behaviours.Remove((MonoBehaviour)c);
			foreach (Transform child in go.transform.children)
				RemoveTree(child.gameObject);
		}
	}
}
