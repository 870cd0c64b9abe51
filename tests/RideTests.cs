/*
 * Plays stages through the elevator doors and checks the tries spent, where the player and camera
 * end up, the finish of a stage with its saved best and unlock, and the camera's flights in and
 * out.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class RideTests
{
	[Fact]
	public void ARideSpendsATryAndTakesThePlayerToTheDoorsFloor()
	{
		Play.Stage(2);
		int route = Generator3.usedLevels[0];
		int door = Play.DoorTo(20, route);

		Play.Ride(door);

		// One ride leaves stage 0 with 9 tries and 1 used.
		Assert.Equal(9, Generator3.triesPerLevel[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("TriesUsed0"));
		Assert.Equal(route, Play.Mover.currentFloor);
		// The camera stands at 3 + 3 per floor, so route floor 4 gives y 15.
		Assert.Equal(3 + 3 * route, Camera.main.transform.position.y, 3);
		Assert.Equal(Play.Door(door).nextWaypoint.parent.position, Play.Controller.Player.position);
		Assert.Equal(0, Host.exceptions);
		// The door's label shows whenever the camera is inside on its floor.
		Assert.False(Play.Door(door).thisTextMesh.GetComponent<Renderer>().enabled);
		Play.Ride(Play.DoorTo(route, 20));
		Assert.True(Play.Door(door).thisTextMesh.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void ABrokenDoorOpensOnItsSignOnceAndLaterTapsOnlySpendATry()
	{
		Play.Stage(2);
		// Doors 100 to 104 are floor 20's; the first one tagged Broken is used.
		LevelGenerator broken = Enumerable.Range(100, 5).Select(Play.Door).First(d => d.tag == "Broken");
		Vector3 closed = broken.leftDoor.localPosition;

		Program.Tap(broken.name);
		Program.Wait(2);

		Assert.True(broken.outOfOrderObject.activeSelf);
		// Near open means within a tenth of the distance the door started from.
		Assert.True(Vector3.Distance(broken.leftDoor.localPosition, broken.openedLeftPos) < Vector3.Distance(closed, broken.openedLeftPos) / 10);
		Assert.Equal(9, Generator3.triesPerLevel[0]);
		// A press held for three frames is one tap.
		for (int frame = 0; frame < 3; frame++)
			Program.Tap(broken.name);
		Program.Wait(2);
		// Three held frames spent one try only, 9 to 8, and the player stayed on floor 20.
		Assert.Equal(8, Generator3.triesPerLevel[0]);
		Assert.Equal(20, Play.Mover.currentFloor);
		Assert.True(Play.Controller.canClick);
	}

	[Fact]
	public void TriesComeFromTheStageThenTheTotalAndWithNoneLeftATapOpensMenuEight()
	{
		Play.Stage(3);
		// With the stage's tries at 0, the next spend must come from the total of 1.
		Generator3.triesPerLevel[0] = 0;
		Generator3.totalTries = 1;
		string broken = Enumerable.Range(100, 5).Select(Play.Name).First(n => GameObject.Find(n).tag == "Broken");

		Program.Tap(broken);
		Program.Wait(2);
		// The default of -1 tells a missing key apart from a saved 0.
		Assert.Equal(0, PlayerPrefs.GetInt("TotalTries", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("TriesUsed0"));

		// Now both counts are 0, so the route door opens menu 8 instead of riding.
		Program.Tap(Play.Name(Play.DoorTo(20, Generator3.usedLevels[0])));
		Program.Wait(1);
		Assert.Equal(8, Play.Menu.activeMenu);
		Assert.True(Play.Shows("label", "No tries left"));
		Assert.Equal(20, Play.Mover.currentFloor);
		Program.Press("Menu");
		Program.Wait(0.1f);
		Assert.True(Play.Shows("button", "Stage 1"));
	}

	[Fact]
	public void TheGroundFloorFinishesTheStageAndOpensTheNextOne()
	{
		Play.Stage(2);
		ReachTheGround();

		Assert.Equal(Scenes.DoorY(0) - 1.1f, Play.Controller.Player.position.y, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("FinishedLevel0"));
		Assert.Equal(0, PlayerPrefs.GetInt("Level1Locked", 1));
		// Two rides, so Best0 holds 2 tries.
		Assert.Equal(2, PlayerPrefs.GetInt("Best0"));
		Program.Wait(0.1f);
		Assert.True(Play.Shows("label", "Stage complete"));
		Assert.True(Play.Shows("label", "Tries used: 2"));
		Assert.Equal(0, Host.exceptions);

		Program.Press("Menu");
		Program.Wait(0.1f);
		Assert.True(Play.Shows("button", "Stage 2"));
		Assert.True(Play.Shows("label", "Best 2"));
		Assert.False(Play.Shows("button", "Stage 3"));
	}

	[Fact]
	public void BestKeepsTheFewestTriesUsed()
	{
		Play.Stage(2);
		PlayerPrefs.SetInt("Best0", 1);
		ReachTheGround();
		// A saved best of 1 stays, as the run spends 2.
		Assert.Equal(1, PlayerPrefs.GetInt("Best0"));
	}

	// Rides the route down to the ground floor and waits for menu 6.
	static void ReachTheGround()
	{
		int route = Generator3.usedLevels[0];
		Play.Ride(Play.DoorTo(20, route));
		Program.Tap(Play.Name(Play.DoorTo(route, 0)));
		Assert.True(Play.Until(() => Play.Menu.activeMenu == 6, 40));
	}

	[Fact]
	public void TheCameraFliesInToEachFloorAndBackOut()
	{
		Play.Load("Game");
		Program.Wait(0.1f);
		CameraMover mover = Play.Mover;

		// Each tuple is a floor and the expected camera y and z; floor 17 sits at z 5, the others
		// at 6.
		foreach (var (floor, y, z) in new[] { (5, 18f, 6f), (0, 2f, 6f), (20, 63.5f, 6f), (17, 54f, 5f) })
		{
			mover.MoveIn(floor);
			Program.Wait(1);
			Assert.True(mover.inside);
			Assert.Equal(new Vector3(-4.57f, y, z), Camera.main.transform.position);
			Assert.Equal(floor, mover.currentFloor);
			Assert.False(mover.fatadaBloc.activeSelf);
		}
		mover.MoveOut();
		Program.Wait(2);
		Assert.False(mover.inside);
		Assert.Equal(new Vector3(-4.57f, 105f, 90f), Camera.main.transform.position);
		Assert.True(mover.fatadaBloc.activeSelf);
	}
}
