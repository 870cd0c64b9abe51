/*
 * Checks on the generated layout that each maid and guard lists the right advice for every door of
 * its floor, that a maid's sound follows the player's floor, and that a guard alternates idle and
 * walk.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void EachHelperNamesTheWorkingDoorsOfItsFloor()
	{
		// The callback runs after the prefs reset and before the press, so stage 20 is unlocked
		// when pressed.
		Play.Stage(3, "Stage 20", () => PlayerPrefs.SetInt("Level19Locked", 0));
		Generator3 generator = GameObject.Find("Generator").GetComponent<Generator3>();

		string[] all = generator.maids.Concat(generator.securityGuards).SelectMany(helper =>
		{
			HelperCharacter h = helper.GetComponent<HelperCharacter>();
			Assert.Contains(h.messageToDisplay, h.messages);
			return h.messages.Select(m => h.floor + ": " + m);
		}).ToArray();
		foreach (HelperCharacter h in generator.maids.Concat(generator.securityGuards).Select(g => g.GetComponent<HelperCharacter>()))
		{
			// A floor's doors are numbered floor*5 to floor*5+4, so floor 3 checks doors 15 to 19.
			foreach (LevelGenerator door in Enumerable.Range(h.floor * 5, 5).Select(Play.Door))
			{
				// A door to the ground or to a route floor is one to take, a door back to floor 20
				// says so, and any other is one to avoid.
				string expected = door.nextFloor == 0 || Generator3.usedLevels.Contains(door.nextFloor) ? "Take elevator " + door.doorNumberOnLevel
					: door.nextFloor == 20 ? "Elevator " + door.doorNumberOnLevel + " takes you back to the top"
					: "Do not take elevator " + door.doorNumberOnLevel;
				Assert.Contains(h.floor + ": " + expected, all);
			}
		}
		// Seed 3 must yield both kinds of advice.
		Assert.Contains(all, m => m.Contains("Take elevator"));
		Assert.Contains(all, m => m.Contains("Do not take"));
	}

	[Fact]
	public void AMaidsSoundPlaysOnHerFloorAndStopsElsewhere()
	{
		Play.Stage(14);
		int route = Generator3.usedLevels[0];
		Generator3 generator = Play.Menu.generatorReference;
		Assert.Contains(generator.maids, m => m.GetComponent<HelperCharacter>().floor == route);

		Play.Ride(Play.DoorTo(20, route));
		Assert.True(generator.currentMaid.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(route, Play.Controller.helperCharacter.GetComponent<HelperCharacter>().floor);
		Program.Wait(0.1f);
		Assert.True(Play.Shows("label", Play.Controller.helperCharacter.GetComponent<HelperCharacter>().messageToDisplay));

		Play.Ride(Play.DoorTo(route, 20));
		Assert.False(generator.currentMaid.GetComponent<AudioSource>().isPlaying);
		Assert.Null(Play.Controller.helperCharacter);
	}

	[Fact]
	public void TheGuardIdlesThenWalksToItsOtherPointAndIdlesThere()
	{
		Play.Stage(1);
		GameObject guard = Play.Menu.generatorReference.securityGuards[0];
		Animation animation = guard.GetComponent<Animation>();
		Vector3 start = guard.transform.position;
		Assert.True(animation.IsPlaying("Idle"));

		Assert.True(Play.Until(() => animation.IsPlaying("Walk")));
		// Walk must start within the default 30 s, then idle must return within 3 s, one unit from
		// the start.
		Assert.True(Play.Until(() => animation.IsPlaying("Idle"), 3));
		Assert.Equal(1, Vector3.Distance(start, guard.transform.position), 3);
	}
}
