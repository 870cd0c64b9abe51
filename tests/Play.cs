using Example;
using UnityEngine;
using Xunit;

// The engine is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as a player's first launch, on a fixed seed.</summary>
static class Play
{
	public static void Load(string scene, int seed = 1)
	{
		PlayerPrefs.DeleteAll();
		EtceteraAndroid.cancelAllNotifications();
		Time.timeScale = 1;
		MainMenu.showArrow = false;
		Random.InitState(seed);
		Scenes.Register();
		Host.exceptions = 0;
		Host.Load(scene);
	}

	public static T Find<T>(string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
