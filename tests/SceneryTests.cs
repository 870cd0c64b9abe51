/*
 * Checks the moving scenery, MoveCharacter and the earlier generators in the Earlier scene,
 * reading positions after set game time and the layout saved in prefs and printed to the console.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class SceneryTests
{
	[Fact]
	public void TheSceneryMovesAndStartsAgainAtItsStartPoints()
	{
		Play.Load("Game");
		Transform globe = GameObject.Find("Globe").transform, helicopter = GameObject.Find("Helicopter").transform;
		Transform car1 = GameObject.Find("Car1").transform, car2 = GameObject.Find("Car2").transform, clouds = GameObject.Find("Clouds").transform;
		Program.Wait(1);

		Assert.Equal(20, globe.eulerAngles.z, 1);
		Assert.Equal(10, helicopter.position.x, 1);
		Assert.Equal(2, clouds.position.x, 1);
		Assert.True(car1.position.x > 0 && car2.position.x < 0);
		Assert.NotEqual(Quaternion.identity, helicopter.FindChild("elice").localRotation);

		// Each mover is put just past its end, x 161 or -161; one frame later it stands at its
		// start, 150 or -150.
		helicopter.position = new Vector3(161, 90, -20);
		car1.position = new Vector3(161, 0, 21);
		car2.position = new Vector3(-161, 0, 19);
		clouds.position = new Vector3(161, 120, -60);
		Program.Wait(1 / 30f);
		Assert.Equal(new[] { -150f, -150f, 150f, -150f }, new[] { helicopter, car1, car2, clouds }.Select(t => t.position.x));
	}

	[Fact]
	public void ThePlaneSpinsOnAboutOneLapInFive()
	{
		Play.Load("Game");
		Transform plane = GameObject.Find("Plane").transform;
		int spins = 0;
		for (int lap = 0; lap < 100; lap++)
		{
			// Each lap starts at x 121; after 0.7 s a plane whose forward differs from Euler(270,
			// 90, 0)'s forward counts as spinning, and 10 to 30 of 100 laps passes.
			plane.position = new Vector3(121, 100, -40);
			Program.Wait(0.7f);
			Assert.InRange(plane.position.x, -115f, -105f);
			if (plane.rotation * Vector3.forward != Quaternion.Euler(270, 90, 0) * Vector3.forward)
				spins++;
		}
		Assert.InRange(spins, 10, 30);
	}

	[Fact]
	public void MoveCharacterWalksItsObjectToTheCurrentWaypointAndStops()
	{
		Play.Load("Earlier");
		MoveCharacter mover = GameObject.Find("MoveCharacter").GetComponent<MoveCharacter>();
		Vector3 start = mover.playerObject.position;

		Program.Wait(0.5f);
		// After 0.5 s it has covered 1.5 units; by 1.1 s it stands on waypoint 1 and stops moving.
		Assert.Equal(1.5f, Vector3.Distance(start, mover.playerObject.position), 1);
		Program.Wait(0.6f);
		Assert.Equal(mover.floorWaypoints[1].position, mover.playerObject.position);
		Assert.False(mover.moveToPoint);
	}

	[Fact]
	public void Generator2LabelsSavesAndLoadsBackItsLayout()
	{
		Play.Load("Earlier");
		Program.Wait(1.2f);

		string[] saved = PlayerPrefs.GetString("ElevatorWaypoints").Split(' ');
		// One entry per door, 0 to 104, each equal to that door's label.
		Assert.Equal(105, saved.Length);
		Assert.Equal(saved, Enumerable.Range(0, 105).Select(n => Play.Door(n).thisTextMesh.text));
		Assert.Equal(9, PlayerPrefs.GetString("UsedLevels").Split(' ').Length);

		// Host.Load keeps prefs, so the second load reads the saved layout back into labels and
		// next floors.
		Host.Load("Earlier");
		Program.Wait(1.2f);
		Assert.Equal(saved, Enumerable.Range(0, 105).Select(n => Play.Door(n).thisTextMesh.text));
		Assert.Equal(saved, Enumerable.Range(0, 105).Select(n => Play.Door(n).nextFloor.ToString()));
	}

	[Fact]
	public void GeneratorPrintsItsTwentyFloorRouteTable()
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		Play.Load("Earlier");
		Program.Wait(1 / 30f);
		// The console is restored before asserting, so a failed assert leaves it in place.
		Console.SetOut(console);

		// Generator's 20 rows come first, then Generator2's 21.
		string[] table = printed.ToString().Split('\n').Where(line => line.StartsWith("Etaj")).ToArray();
		Assert.Equal(41, table.Length);
		Assert.Equal(Enumerable.Range(0, 20).Select(i => "Etaj " + i + " : "), table.Take(20).Select(line => line.Substring(0, line.IndexOf(':') + 2)));
		// "Etaj 19 : " is 10 characters, so the last row holds one value with no spaces.
		Assert.DoesNotContain(" ", table[19].Substring(10).Trim());
	}
}
