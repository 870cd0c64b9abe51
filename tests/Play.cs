using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The engine is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts scenes as a player's first launch, on a fixed seed, and plays them.</summary>
static class Play
{
	public static void Load(string scene, int seed = 1)
	{
		PlayerPrefs.DeleteAll();
		EtceteraAndroid.cancelAllNotifications();
		Time.timeScale = 1;
		MainMenu.showArrow = false;
		UnityEngine.Random.InitState(seed);
		Scenes.Register();
		Host.exceptions = 0;
		Host.Load(scene);
	}

	/// <summary>The Game scene with a stage pressed, its layout made and the camera inside on floor 20.</summary>
	public static void Stage(int seed, string stage = "Stage 1", Action before = null)
	{
		Load("Game", seed);
		if (before != null)
			before();
		Program.Wait(1);
		Program.Press(stage);
		Program.Wait(3);
	}

	/// <summary>Steps frames until the condition holds; false if it doesn't within that much game time.</summary>
	public static bool Until(Func<bool> condition, float seconds = 30)
	{
		for (int frames = (int)(seconds * 30); frames > 0 && !condition(); frames--)
			Host.Step(1 / 30f);
		return condition();
	}

	public static string Name(int door)
	{
		return "Usa lift" + door.ToString("000");
	}

	public static LevelGenerator Door(int door)
	{
		return GameObject.Find(Name(door)).GetComponent<LevelGenerator>();
	}

	/// <summary>The working door of the floor that leads to the target floor.</summary>
	public static int DoorTo(int floor, int target)
	{
		return Enumerable.Range(floor * 5, 5).First(n => GameObject.Find(Name(n)).tag == "Elevator" && Door(n).nextFloor == target);
	}

	/// <summary>Taps a door and waits until the player may tap again.</summary>
	public static void Ride(int door)
	{
		Program.Tap(Name(door));
		Assert.True(Until(() => Controller.canClick && Controller.canShowElevatorPlates && Camera.main.GetComponent<CameraMover>().inside));
	}

	public static PlayerController Controller { get { return Camera.main.GetComponent<PlayerController>(); } }
	public static MainMenu Menu { get { return Camera.main.GetComponent<MainMenu>(); } }
	public static CameraMover Mover { get { return Camera.main.GetComponent<CameraMover>(); } }

	public static bool Shows(string kind, string text)
	{
		return Host.gui.Any(item => item.kind == kind && item.text == text);
	}
}
