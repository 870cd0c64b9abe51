/*
 * Drives the pause reminders and the two splash scenes frame by frame and checks notifications,
 * scale, fades and scene changes against elapsed game time.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class DeviceTests
{
	[Fact]
	public void PauseSchedulesTheRemindersAndResumeCancelsThem()
	{
		Play.Load("Game");
		Host.Step(1 / 30f);

		Host.Pause(true);
		// The first four reminders carry these fixed delays, in scheduling order.
		Assert.Equal(new long[] { 54000, 259200, 604800, 1209600 }, EtceteraAndroid.pendingNotifications.Values.Take(4).Select(n => n.secondsFromNow));
		EtceteraAndroid.Notification bonus = EtceteraAndroid.pendingNotifications.Values.Last();
		Assert.Equal("You've received a weekly bonus!", bonus.subtitle);
		Assert.InRange(bonus.secondsFromNow, 604790, 604800);
		// Each pending id is saved as Notification1 to Notification5, in the order the dictionary
		// lists them.
		Assert.Equal(EtceteraAndroid.pendingNotifications.Keys, Enumerable.Range(1, 5).Select(i => PlayerPrefs.GetInt("Notification" + i)));

		Host.Pause(false);
		Assert.Empty(EtceteraAndroid.pendingNotifications);
	}

	[Fact]
	public void TheNextStartCancelsTheRemindersAndWithRemindersOffNoneAreScheduled()
	{
		Play.Load("Game");
		Host.Step(1 / 30f);
		Host.Pause(true);
		Assert.Equal(5, EtceteraAndroid.pendingNotifications.Count);

		// Host.Load, unlike Play.Load, keeps prefs and pending reminders, so the emptying comes
		// from the game's own start.
		Host.Load("Game");
		Host.Step(1 / 30f);
		Assert.Empty(EtceteraAndroid.pendingNotifications);

		// The flag is static and shared by later tests, so it is set back before the assertion.
		MainMenu.canShowNotifications = 0;
		Host.Pause(true);
		MainMenu.canShowNotifications = 1;
		Assert.Empty(EtceteraAndroid.pendingNotifications);
	}

	[Fact]
	public void SplashFitsTheMovieToTheViewFadesItAfterTenSecondsAndLoadsTheGame()
	{
		Play.Load("Splash");
		Program.Wait(0.1f);
		Assert.Equal(new Vector3(800f / 480 * 5 / 5, 5, 1), GameObject.Find("MoviePlane").transform.localScale);
		Assert.Equal(1, Assert.Single(Host.gui, item => item.text == "movie").color.a);

		Program.Wait(10.5f);
		// At 10.6 s the movie is mid-fade; by 11.2 s the Game scene is loaded.
		Assert.InRange(Assert.Single(Host.gui, item => item.text == "movie").color.a, 0.3f, 0.7f);
		Program.Wait(0.6f);
		Assert.Equal("Game", Host.scene);
	}

	[Fact]
	public void SplashVideoAsksForTheMovieShowsTheLogoWithItsSoundThenLoadsTheGame()
	{
		Play.Load("SplashVideo");
		EtceteraAndroid.movie = null;
		Program.Wait(3.9f);
		Assert.Equal("intro.mp4", EtceteraAndroid.movie);
		Assert.Empty(Host.gui);

		Program.Wait(0.2f);
		Assert.True(Play.Shows("texture", "logo"));
		Assert.True(GameObject.Find("SplashVideo").GetComponent<AudioSource>().isPlaying);
		Program.Wait(2.7f);
		Assert.Equal("SplashVideo", Host.scene);
		Program.Wait(0.3f);
		Assert.Equal("Game", Host.scene);
	}
}
