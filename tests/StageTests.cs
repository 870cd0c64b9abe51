/*
 * Tests start stages through the Play helper and check the door layout that Generator3 builds:
 * which doors work, where their labels lead, the route's saved PlayerPrefs keys, secret doors,
 * helper characters, and reloading a saved layout. Each test reads static Generator3 fields and
 * objects found by name or tag.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class StageTests
{
	[Fact]
	public void SplashLeadsToTheGameSceneWhichRunsWithNoException()
	{
		Play.Load("Splash");
		Program.Wait(12);

		Assert.Equal("Game", Host.scene);
		Program.Wait(20);
		Assert.Equal(0, Host.exceptions);
		Assert.True(Play.Shows("button", "Stage 1"));
	}

	[Fact]
	public void PressingStageOneStartsStageIndexZeroWithPlatesOnTheWorkingDoors()
	{
		Play.Stage(1);

		Assert.True(PlayerPrefs.HasKey("ElevatorWaypoints0"));
		Assert.True(Play.Mover.inside);
		Assert.Equal(20, Play.Mover.currentFloor);
		Assert.Equal(63.5f, Camera.main.transform.position.y, 3);
		// At stage index 0 one door of floor 20 works; its plate shows its slot at its screen point.
		GameObject[] working = Enumerable.Range(100, 5).Select(n => GameObject.Find(Play.Name(n))).Where(d => d.tag == "Elevator").ToArray();
		Assert.Single(working);
		GuiItem plate = Assert.Single(Host.gui, item => item.kind == "label");
		Vector3 point = Camera.main.WorldToScreenPoint(working[0].transform.position);
		// The slot is the door number modulo 5; a door numbered 102 must show the plate "2".
		Assert.Equal((int.Parse(working[0].name.Substring(8)) % 5).ToString(), plate.text);
		// GUI rects count y from the top while screen points count from the bottom, hence the
		// flip.
		Assert.True(plate.rect.Contains(point.x, Screen.height - point.y));
	}

	[Fact]
	public void StageIndexZeroLaysOutARouteToTheGroundAndBreaksEveryOtherDoor()
	{
		Play.Stage(3);

		// Single both reads the route floor and requires there to be exactly one.
		int route = Generator3.usedLevels.Single();
		Assert.Equal("G", Play.Door(Play.DoorTo(route, 0)).thisTextMesh.text);
		Assert.Equal(route.ToString(), Play.Door(Play.DoorTo(20, route)).thisTextMesh.text);
		for (int floor = 1; floor < 20; floor++)
		{
			Play.DoorTo(floor, 20);
			// The route floor has one more working door than any other floor, and freeElevators
			// must count the same.
			int working = floor == route ? 2 : 1;
			Assert.Equal(working, Enumerable.Range(floor * 5, 5).Count(n => GameObject.Find(Play.Name(n)).tag == "Elevator"));
			Assert.Equal(working, Generator3.freeElevators[floor]);
		}
		GameObject broken = GameObject.FindGameObjectsWithTag("Broken")[0];
		Assert.Equal("OUT_of_order(Clone)", broken.GetComponent<LevelGenerator>().outOfOrderObject.name);
		Assert.Equal(1, PlayerPrefs.GetInt(broken.name + " Broken 0"));
		Assert.True(PlayerPrefs.HasKey("UsedLevels0") && PlayerPrefs.HasKey("FreeElevators0"));

		Assert.Equal(2, GameObject.FindGameObjectsWithTag("SecretDoor").Length);
		Assert.All(GameObject.FindGameObjectsWithTag("SecretDoor"), d => Assert.InRange(d.GetComponent<SecretDoorController>().floor, 1, 16));
		Generator3 generator = GameObject.Find("Generator").GetComponent<Generator3>();
		int[] helperFloors = generator.maids.Concat(generator.securityGuards).Select(h => h.GetComponent<HelperCharacter>().floor).ToArray();
		// The ten maids and guards must all stand on different floors.
		Assert.Equal(10, helperFloors.Distinct().Count());
		Assert.All(helperFloors, f => Assert.InRange(f, 1, 19));
	}

	[Fact]
	public void FromStageIndexSevenALongRouteLeadsFromTheTopToo()
	{
		Play.Stage(4, "Stage 8", () => PlayerPrefs.SetInt("Level7Locked", 0));

		// Four floors of short route, then three of long route, each door leading to the floor before.
		Assert.Equal(7, Generator3.usedLevels.Count);
		for (int i = 1; i < 7; i++)
			Play.DoorTo(Generator3.usedLevels[i], Generator3.usedLevels[i - 1]);
		// Floor 20 leads to the last floor of both routes, index 3 for the short one and 6 for the
		// long one.
		Play.DoorTo(20, Generator3.usedLevels[3]);
		Play.DoorTo(20, Generator3.usedLevels[6]);

		// Made again with no saved layout, the stage gets its long route and its tries back.
		Play.Ride(Play.DoorTo(20, Generator3.usedLevels[6]));
		// Deleting the saved waypoints and setting loadLevel makes the stage build itself again
		// instead of loading.
		PlayerPrefs.DeleteKey("ElevatorWaypoints7");
		Generator3.loadLevel = true;
		Program.Wait(2);
		Assert.Equal(7, Generator3.usedLevels.Count);
		Assert.Equal(10, Generator3.triesPerLevel[7]);
	}

	[Fact]
	public void FillerDoorsLeadToNoFloorOfTheRoute()
	{
		Play.Stage(6, "Stage 6", () => PlayerPrefs.SetInt("Level5Locked", 0));

		// Into each route floor leads one door: the one from the floor before it on the route.
		foreach (int floor in Generator3.usedLevels)
			Assert.Single(Enumerable.Range(0, 105), n => Play.Door(n).nextFloor == floor);
	}

	[Fact]
	public void AStagePlayedAgainLoadsItsSavedLayout()
	{
		Play.Stage(5);
		// Label plus tag records both where each door leads and whether it works.
		string[] Layout() => Enumerable.Range(0, 105).Select(n => Play.Door(n).thisTextMesh.text + GameObject.Find(Play.Name(n)).tag).ToArray();
		string[] labels = Layout();

		Application.LoadLevel("Game");
		Program.Wait(1);
		Program.Press("Stage 1");
		Program.Wait(3);

		Assert.Equal(labels, Layout());
		Assert.Equal(0, Host.exceptions);
	}
}
