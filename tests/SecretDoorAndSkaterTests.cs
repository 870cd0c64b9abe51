/*
 * Plays seeded stages to check the secret doors' stair passage between floors and the skater who
 * blocks the ground-floor door, with and without the gun and the first-time shooting hint.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class SecretDoorAndSkaterTests
{
	[Fact]
	public void ASecretDoorLeadsByTheStairsToTheOtherDoorsFloor()
	{
		Play.Stage(10);
		int route = Generator3.usedLevels[0];
		Play.Ride(Play.DoorTo(20, route));
		// Single throws unless exactly one secret door is on the route floor, and the exit line
		// needs exactly one other.
		GameObject enter = GameObject.FindGameObjectsWithTag("SecretDoor").Single(d => d.GetComponent<SecretDoorController>().floor == route);
		GameObject exit = GameObject.FindGameObjectsWithTag("SecretDoor").Single(d => d != enter);
		int floor = exit.GetComponent<SecretDoorController>().floor;

		Program.Tap("SecretDoor(Clone)");
		Program.Wait(0.5f);
		// The ride and the secret door spent one try each.
		Assert.Equal(8, Generator3.triesPerLevel[0]);
		Assert.True(enter.GetComponent<Animation>().IsPlaying("Open") && exit.GetComponent<Animation>().IsPlaying("Open"));

		Assert.True(Play.Until(() => Play.Controller.canClick));
		Assert.Equal(floor, Play.Mover.currentFloor);
		Assert.Equal(exit.transform.FindChild("PointOutsideFinal").position, Play.Controller.Player.position);
		Program.Wait(0.1f);
		// One single-character label shows per elevator plate holder.
		Assert.Equal(Play.Menu.elevatorPlateHolders.Count, Host.gui.Count(item => item.kind == "label" && item.text.Length == 1));
		Assert.True(Play.Shows("label", Play.Controller.helperCharacter.GetComponent<HelperCharacter>().messageToDisplay));
		Play.Ride(Play.DoorTo(floor, 20));
		Assert.Equal(20, Play.Mover.currentFloor);
		Assert.Equal(0, Host.exceptions);
	}

	// Seed 5 sends the skater at the tap on the route floor's door to the ground.
	static int BlockTheGroundDoor(Action before = null)
	{
		// The callback runs between the prefs reset and the stage press, so prefs it sets count
		// for the whole stage.
		Play.Stage(5, before: before);
		int route = Generator3.usedLevels[0];
		Play.Ride(Play.DoorTo(20, route));
		int door = Play.DoorTo(route, 0);
		Program.Tap(Play.Name(door));
		Assert.True(Skater.thisInstance != null);
		// The skater appears at x -12, level with the player.
		Assert.Equal(new Vector3(-12, Play.Controller.Player.position.y, Play.Controller.Player.position.z), Skater.thisInstance.transform.position);
		Assert.Equal(1, Generator3.freeElevators[route]);
		return door;
	}

	[Fact]
	public void TheSkaterRollsIntoTheElevatorAndBlocksIt()
	{
		int door = BlockTheGroundDoor();
		Skater skater = Skater.thisInstance;
		Transform inside = Play.Door(door).liftWaypoint.transform.GetChild(0);

		Program.Wait(3.2f);
		// At 3.2 s the player is annoyed and, without the gun, no Shoot button shows.
		Assert.True(Play.Controller.animateablePlayer.GetComponent<Animation>().IsPlaying("Pissed"));
		Assert.False(Play.Shows("button", "Shoot"));
		Program.Wait(1);
		Assert.Equal(inside.position, skater.transform.position);
		Assert.True(Play.Controller.closeDoors);
		Program.Wait(1.2f);
		LevelGenerator lift = Play.Door(door);
		// Closed means the left door is within a tenth of its open distance from its start.
		Assert.True(Vector3.Distance(lift.leftDoor.localPosition, lift.initialLeftPos) < Vector3.Distance(lift.openedLeftPos, lift.initialLeftPos) / 10);

		// Tapping the blocked door leaves the player on the route floor, free to tap again.
		Program.Tap(Play.Name(door));
		Program.Wait(1);
		Assert.Equal(Generator3.usedLevels[0], Play.Mover.currentFloor);
		Assert.True(Play.Controller.canClick);
		Program.Wait(5);
		// The overloaded == counts the destroyed skater as null.
		Assert.True(skater == null);
	}

	[Fact]
	public void WithTheGunTheShootButtonStopsTheSkaterAndUnblocksTheDoor()
	{
		BlockTheGroundDoor(() => PlayerPrefs.SetInt("GunPurchased", 1));
		Skater skater = Skater.thisInstance;
		Program.Wait(1.5f);
		// No Shoot button at 1.5 s; by 1.8 s it can be pressed.
		Assert.False(Play.Shows("button", "Shoot"));
		Program.Wait(0.3f);

		Program.Press("Shoot");
		Vector3 stopped = skater.transform.position;
		Program.Wait(1);
		Assert.Equal(stopped, skater.transform.position);
		Assert.True(Skater.skaterDead);
		Assert.False(Play.Shows("button", "Shoot"));
		Assert.True(Play.Controller.animateablePlayer.GetComponent<Animation>().IsPlaying("Shoot"));
		// Each step waits up to 2 s for the next stage of the shot, and the skater's removal up to
		// 6 s.
		Assert.True(Play.Until(() => Play.Controller.muzzleFlash[0].activeSelf && Play.Controller.gunSmoke.emit, 2));
		Assert.True(Play.Until(() => skater.GetComponent<Animation>().IsPlaying("Death"), 2));
		Assert.True(Play.Until(() => Play.Controller.blockedElevator == null, 2));
		Assert.True(Play.Until(() => skater == null, 6));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheFirstTimeTimeStopsAtTheShootButtonWithTheArrow()
	{
		BlockTheGroundDoor(() => { PlayerPrefs.SetInt("GunPurchased", 1); PlayerPrefs.SetInt("GunFirstTime", 1); });
		Program.Wait(2);

		// The hint stops time and deletes GunFirstTime, so it shows once; pressing Shoot restores
		// time.
		Assert.Equal(0, Time.timeScale);
		Assert.False(PlayerPrefs.HasKey("GunFirstTime"));
		Assert.True(Play.Shows("label", "<- Shoot"));
		Program.Press("Shoot");
		Program.Wait(0.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(MainMenu.showArrow);
		Assert.True(Skater.skaterDead);
	}
}
