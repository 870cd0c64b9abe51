// The host's part: builds the scenes that the scripts of src/ expect, as the engine would load
// them, with the engine stand-in's API. Art is blank placeholders; clips get plausible lengths.
using System.Reflection;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Register binds four scene names to builder methods, which Host.Load runs after clearing the
	/// old scene. Game, which Earlier builds on, puts up 21 floors of five doors each, a player on
	/// floor 20, and a camera that carries CameraMover, PlayerController and MainMenu. It also adds
	/// walls, a reward and notification object, and scenery objects. Objects made with Host.Prefab
	/// stay outside the scene and are handed to scripts as templates. Child, Clips and Sound make
	/// placeholder pieces, and Set fills script fields by name.
	/// </summary>
	public static class Scenes
	{
		// The camera's x while inside; CameraMover keeps it from its outside position.
		const float CameraX = -4.57f;

		public static void Register()
		{
			Host.Register("Splash", Splash);
			Host.Register("SplashVideo", SplashVideo);
			Host.Register("Game", Game);
			Host.Register("Earlier", Earlier);
		}

		/// <summary>Where CameraMover puts the camera on a floor, less half a unit: the height of the floor's door centres.</summary>
		public static float DoorY(int floor)
		{
			// Floors 1 to 19 follow 3 + 3 × floor, less the half: floor 7 gives 23.5. Floor 0
			// gives 1.5 and floor 20 gives 63, off that rule.
			return (floor == 0 ? 2f : floor == 20 ? 63.5f : 3 + 3 * floor) - 0.5f;
		}

		static void Splash()
		{
			GameObject moviePlane = new GameObject("MoviePlane");
			moviePlane.AddComponent<Renderer>().material = new Material { mainTexture = new Texture2D { name = "movie" } };

			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			Camera view = camera.AddComponent<Camera>();
			view.orthographic = true;
			Splash splash = camera.AddComponent<Splash>();
			// Splash gets the same plane in both of these fields.
			Set(splash, "moviePlane", moviePlane);
			Set(splash, "movObj", moviePlane);
		}

		static void SplashVideo()
		{
			GameObject splash = new GameObject("SplashVideo");
			SplashVideo video = splash.AddComponent<SplashVideo>();
			Set(video, "NORMETOLogo", new Texture2D { name = "logo" });
			Set(video, "videoPath", "intro.mp4");
			splash.AddComponent<AudioSource>().clip = Sound(3f);
		}

		static void Game()
		{
			GameObject facade = new GameObject("fatadaBloc");

			// The player stands before the doors of floor 20.
			GameObject player = new GameObject("Player");
			player.tag = "Player";
			// The player's y is 1.1 below the floor-20 door centres: 63 - 1.1 = 61.9.
			player.transform.position = new Vector3(CameraX, DoorY(20) - 1.1f, 1.5f);
			GameObject body = Child(player, "animateablePlayer", Vector3.zero);
			// Walk and Idle loop; the other clips play once.
			Clips(body, "Walk", 1f, true, "Idle", 2f, true, "Pissed", 2f, false, "Impatient", 2.5f, false, "Wave", 2f, false, "Shoot", 2f, false, "Joy", 2f, false);

			GameObject[] walkOut = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				walkOut[i] = new GameObject("waypoint" + i);
				// This makes a path on floor 0, at 1.5 - 1.1 = 0.4 high like the player, running
				// out from z 4 to 13 in steps of 3.
				walkOut[i].transform.position = new Vector3(CameraX, DoorY(0) - 1.1f, 4 + 3 * i);
			}

			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			// The camera is turned 180° to look along -z toward the doors at z -2, and pitched 30°
			// down.
			camera.transform.eulerAngles = new Vector3(30, 180, 0);
			camera.AddComponent<Camera>();
			camera.AddComponent<CameraMover>().fatadaBloc = facade;

			PlayerController controller = camera.AddComponent<PlayerController>();
			controller.Player = player.transform;
			controller.animateablePlayer = body.transform;
			controller.pistolToHide = Child(body, "pistolToHide", Vector3.zero);
			controller.pistolToShoot = Child(body, "pistolToShoot", Vector3.zero);
			controller.muzzleFlash = new GameObject[] { Child(body, "muzzleFlash0", Vector3.zero), Child(body, "muzzleFlash1", Vector3.zero) };
			controller.gunSmoke = Child(body, "gunSmoke", Vector3.zero).AddComponent<EllipsoidParticleEmitter>();
			controller.listAnimations = new AnimationClip[0];
			Set(controller, "musicAudioSource", camera.AddComponent<AudioSource>());
			Set(controller, "sfxAudioSource", camera.AddComponent<AudioSource>());
			// Each name is a PlayerController field, and all eight get a 1.5 s clip.
			foreach (string clip in new string[] { "doorBell", "humanCheer", "humanSad", "comeOn", "angrySound", "elevatorDoorSound", "gunSound", "laughSound" })
				Set(controller, clip, Sound(1.5f));
			Set(controller, "waypoints", walkOut);
			Set(controller, "skater", SkaterPrefab());

			MainMenu menu = camera.AddComponent<MainMenu>();
			// MainMenu reaches the Generator3 that Generator() builds through this field.
			menu.generatorReference = Generator();

			GameObject floorText = Host.Prefab("floorText");
			floorText.AddComponent<TextMesh>();
			// Copies of floorText carry the two parts Program's show looks at: a TextMesh and a
			// Renderer.
			floorText.AddComponent<Renderer>();
			// The entrance's scale puts its child, 200 units down its y axis, 2 units inside the lift.
			GameObject entrance = Host.Prefab("entrance");
			entrance.transform.localScale = Vector3.one * 0.01f;
			Child(entrance, "inside", Vector3.zero);

			// Five doors a floor, facing the camera; their local z is up and their scale 100.
			for (int number = 0; number < 105; number++)
			{
				// Names run from Usa lift000 to Usa lift104; number / 5 is the door's floor and
				// number % 5 its column.
				GameObject door = new GameObject("Usa lift" + number.ToString("000"));
				door.tag = "Elevator";
				// Columns 0 to 4 sit 2.2 apart, from CameraX + 4.4 down to CameraX - 4.4. Door 37
				// is on floor 7 in column 2, at x CameraX and y 23.5.
				door.transform.position = new Vector3(CameraX + (2 - number % 5) * 2.2f, DoorY(number / 5), -2f);
				door.transform.rotation = Quaternion.Euler(-90, 0, 0);
				door.transform.localScale = Vector3.one * 100;
				// At scale 100, 0.003 local units are 0.3 world units, so one panel sits on each
				// side of the centre.
				Child(door, "left", new Vector3(0.003f, 0, 0));
				Child(door, "right", new Vector3(-0.003f, 0, 0));
				LevelGenerator lift = door.AddComponent<LevelGenerator>();
				lift.floorText = floorText;
				lift.liftPoint = entrance;
				// Times the scale of 100, this is 1.2 wide, 0.4 deep and 2.2 high, with local z
				// pointing up.
				door.AddComponent<BoxCollider>().size = new Vector3(0.012f, 0.004f, 0.022f);
			}

			// Wall n on floor n - 2: its secret door lands at the right of the doors, its helper at the left.
			for (int n = 3; n <= 21; n++)
			{
				GameObject wall = new GameObject("wall0" + n.ToString("00"));
				// Wall 3 sits on floor 1 at y = 5.5 + 0.9 = 6.4, 3.5 below CameraX in x, and 0.7
				// farther along -z than the doors.
				wall.transform.position = new Vector3(CameraX - 3.5f, DoorY(n - 2) + 0.9f, -2.7f);
				wall.transform.rotation = Quaternion.Euler(-90, 0, 0);
				wall.transform.localScale = Vector3.one * 100;
			}

			GameObject systems = new GameObject("Systems");
			systems.AddComponent<RewardHandler>();
			systems.AddComponent<NotificationSystem>();

			Scenery();
		}

		// The Game scene with the earlier scripts that it leaves out, each on an object of its own:
		// Generator prints its table, Generator2 lays out and labels the doors, and MoveCharacter
		// walks the player three units along floor 20.
		static void Earlier()
		{
			// Game must come first, so that the Player-tagged object exists for the lookup below.
			Game();
			new GameObject("Generator1").AddComponent<Generator>();
			new GameObject("Generator2").AddComponent<Generator2>();

			MoveCharacter walker = new GameObject("MoveCharacter").AddComponent<MoveCharacter>();
			walker.playerObject = GameObject.FindGameObjectWithTag("Player").transform;
			walker.floorWaypoints = new Transform[2];
			for (int i = 0; i < 2; i++)
			{
				walker.floorWaypoints[i] = new GameObject("floorWaypoint" + i).transform;
				// The second point is 3 units along +x from the player's start.
				walker.floorWaypoints[i].position = walker.playerObject.position + new Vector3(3 * i, 0, 0);
			}
			walker.currentWaypoint = 1;
			walker.moveToPoint = true;
		}

		static Generator3 Generator()
		{
			Generator3 generator = new GameObject("Generator").AddComponent<Generator3>();
			Set(generator, "outOfOrder", Host.Prefab("OUT_of_order"));

			GameObject secretDoor = Host.Prefab("SecretDoor");
			secretDoor.tag = "SecretDoor";
			secretDoor.AddComponent<SecretDoorController>();
			secretDoor.AddComponent<BoxCollider>().size = new Vector3(1f, 2.2f, 0.2f);
			Clips(secretDoor, "Open", 1f, false, "Close", 1f, false);
			// These points are 1.1 below the door's origin, the same drop the player has below the
			// door centres; outside is +z and inside -z in the door's local axes.
			Child(secretDoor, "PointOutside", new Vector3(0, -1.1f, 1.5f));
			Child(secretDoor, "PointInside", new Vector3(0, -1.1f, -1f));
			Child(secretDoor, "PointOutsideFinal", new Vector3(1.5f, -1.1f, 2.5f));
			Set(generator, "secretDoor", secretDoor);

			generator.maid = Host.Prefab("Maid");
			generator.maid.AddComponent<HelperCharacter>();
			generator.maid.AddComponent<AudioSource>().clip = Sound(60f);

			generator.securityGuard = Host.Prefab("SecurityGuard");
			generator.securityGuard.AddComponent<HelperCharacter>();
			Clips(generator.securityGuard, "Idle", 2f, true, "Walk", 1f, true);
			// The guard's patrol points are one unit either side of its origin.
			Set(generator.securityGuard.AddComponent<SecurityGuard>(), "waypoints", new GameObject[] {
				Child(generator.securityGuard, "guardPoint0", new Vector3(-1, 0, 0)),
				Child(generator.securityGuard, "guardPoint1", new Vector3(1, 0, 0)) });
			return generator;
		}

		static GameObject SkaterPrefab()
		{
			GameObject skater = Host.Prefab("Skater");
			Clips(skater, "Turn", 1f, false, "Death", 1.5f, false);
			Skater script = skater.AddComponent<Skater>();
			Set(script, "skaterSoundSource", skater.AddComponent<AudioSource>());
			Set(script, "boyPainSound", Sound(1f));
			GameObject[] points = new GameObject[4];
			for (int i = 0; i < 4; i++)
				points[i] = Child(skater, "skaterPoint" + i, Vector3.zero);
			Set(script, "waypoints", points);
			return skater;
		}

		static void Scenery()
		{
			new GameObject("Globe").AddComponent<GlobeSpinner>().rotationSpeed = 20f;

			GameObject helicopter = new GameObject("Helicopter");
			helicopter.transform.position = new Vector3(0, 90, -20);
			Child(helicopter, "elice", Vector3.zero);
			helicopter.AddComponent<HelicopterHandler>();

			GameObject plane = new GameObject("Plane");
			plane.transform.position = new Vector3(-130, 100, -40);
			Child(plane, "elice", Vector3.zero);
			plane.AddComponent<PlaneHandler>();

			// The loop runs for direction 1 and then -1: Car1 at z 21 and Car2 at z 19, both at
			// speed 0.2.
			for (int direction = 1; direction >= -1; direction -= 2)
			{
				GameObject car = new GameObject(direction == 1 ? "Car1" : "Car2");
				car.transform.position = new Vector3(0, 0, 20 + direction);
				MoveCars cars = car.AddComponent<MoveCars>();
				cars.direction = direction;
				cars.speed = 0.2f;
			}

			GameObject clouds = new GameObject("Clouds");
			clouds.transform.position = new Vector3(0, 120, -60);
			clouds.AddComponent<MoveClouds>();
		}

		static GameObject Child(GameObject parent, string name, Vector3 localPosition)
		{
			GameObject child = new GameObject(name);
			// The parent is set first, so the local values below are relative to it. Rotation and
			// scale are reset so the child takes only its parent's.
			child.transform.parent = parent.transform;
			child.transform.localPosition = localPosition;
			child.transform.localRotation = Quaternion.identity;
			child.transform.localScale = Vector3.one;
			return child;
		}

		// Name, length and whether it loops, for each clip.
		static void Clips(GameObject go, params object[] clips)
		{
			Animation animation = go.AddComponent<Animation>();
			// Arguments come in threes of string, float and bool; a length written as 1 instead of
			// 1f is a boxed int, and the cast throws InvalidCastException.
			for (int i = 0; i < clips.Length; i += 3)
				animation.AddClip(new AnimationClip { name = (string)clips[i], length = (float)clips[i + 1], loop = (bool)clips[i + 2] }, (string)clips[i]);
		}

		static AudioClip Sound(float length)
		{
			return new AudioClip { length = length };
		}

		// What the engine's inspector sets: a script's private [SerializeField] fields too.
		static void Set(object target, string field, object value)
		{
			// With these flags GetField also finds private fields, but only those that the
			// script's own class declares. A name it does not find gives null, and SetValue then
			// throws.
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
		}
	}
}
