/*
 * Checks the weekly reward kept in prefs: the first launch only saves a date a week ahead, a
 * passed date grants tries and flags the bonus, and the menu's OK clears the flag.
 */
using System;
using Example;
using UnityEngine;
using Xunit;

public class RewardTests
{
	[Fact]
	public void FirstLaunchSavesNextDateAWeekAheadAndGivesNothing()
	{
		Play.Load("Game");
		Host.Step(1 / 30f);

		DateTime next = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("NextDate")));
		// Now is read after the save, so the gap is just under seven days.
		Assert.InRange(next - DateTime.Now, TimeSpan.FromDays(6.9), TimeSpan.FromDays(7));
		Assert.False(PlayerPrefs.HasKey("TotalTries"));
		Assert.False(PlayerPrefs.HasKey("ShowReward"));
	}

	[Fact]
	public void APassedNextDateGrantsTwentyTriesOnce()
	{
		Play.Load("Game");
		// The date is set before the first frame runs, so that frame finds the reward due.
		PlayerPrefs.SetString("NextDate", DateTime.Now.AddDays(-1).ToBinary().ToString());
		Host.Step(1 / 30f);

		Assert.Equal(220, PlayerPrefs.GetInt("TotalTries"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowReward"));
		DateTime next = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("NextDate")));
		Assert.InRange(next - DateTime.Now, TimeSpan.FromDays(6.9), TimeSpan.FromDays(7));
	}

	[Fact]
	public void TheStageMenuShowsTheWeeklyBonusUntilItsButtonClearsIt()
	{
		Play.Load("Game");
		PlayerPrefs.SetString("NextDate", DateTime.Now.AddDays(-1).ToBinary().ToString());
		Program.Wait(0.1f);
		Assert.True(Play.Shows("label", "Weekly bonus: +20 tries"));

		Program.Press("OK");
		Program.Wait(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("ShowReward"));
		Assert.False(Play.Shows("label", "Weekly bonus: +20 tries"));
		Assert.True(Play.Shows("button", "Stage 1"));
	}
}
