/*
 * Generates, stores and restores one elevator layout per stage: 21 floors of five doors, each door
 * holding the floor it leads to. Update waits for the static loadLevel flag, then loads the layout
 * saved for levelIndex or builds one through initializeMatrix, generateShortestRoute,
 * generateLongRoute on later stages, and addBrokenElevators, each calling the next. The per-stage
 * tables set in Start decide route length, long routes and how often unassigned doors break. Both
 * paths end in the updateElevators coroutine, which places secret doors and helper characters,
 * labels every door object and signals PlayerController; generation also writes everything to
 * PlayerPrefs under keys suffixed with the stage index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Generator3 : MonoBehaviour {
	/// <summary>
	/// Route floors in the order they were chained, short route first; the last entry is the floor
	/// that the next chained floor and floor 20's door point back to.
	/// </summary>
	public static List<int> usedLevels;
	/// <summary>
	/// Short-route floors only; random filler doors are kept from targeting these.
	/// </summary>
	private List<int> usedLevelsShortRoute;
	/// <summary>
	/// Rows are floors 0 to 20 and columns the five doors; -1 marks a door with no target yet, and
	/// a 0 target is shown as G.
	/// </summary>
	private int[,] array2D = new int[21 , 5];
	public int[] loadedLevels;
	/// <summary>
	/// Indexes the 20-entry stage tables and suffixes every per-stage PlayerPrefs key, so it must
	/// stay within 0 to 19.
	/// </summary>
	public static int levelIndex;
	/// <summary>
	/// Cleared at the end of Start and again when updateElevators has finished labelling the doors.
	/// </summary>
	public static bool loading;
	/// <summary>
	/// Polled each frame by Update, which clears it before acting, so one set triggers one load or
	/// generation.
	/// </summary>
	public static bool loadLevel;
	/// <summary>
	/// Total floors on the short route per stage, start floor included; stage 0 gives a single
	/// floor whose door leads to 0 and which floor 20 leads to.
	/// </summary>
	private int[] numberOfElevatorsPerLevel;
	private int[] longRoutes;
	private int[] longRouteElevators;
	/// <summary>
	/// Percent chance, per door, that an unassigned door is made broken instead of getting a random
	/// target; 100 on stages 0 and 1, 0 on stage 19.
	/// </summary>
	private int[] brokenProbability;
	private int shortRoutesCount;
	[SerializeField] private GameObject outOfOrder;
	[SerializeField] private GameObject secretDoor;
	public static GameObject secretDoor1;
	public static GameObject secretDoor2;
	public GameObject maid;
	public GameObject securityGuard;
	public GameObject currentMaid;
	public GameObject currentSecurityGuard;
	public List<GameObject> maids;
	public List<GameObject> securityGuards;
	/// <summary>
	/// Working doors per floor: starts at 5 and drops by one for each door made broken.
	/// </summary>
	public static int[] freeElevators;
	public int lives;
	public static int totalTries;
	/// <summary>
	/// Per-stage tries, reset from defaultTriesPerLevel whenever a stage is generated rather than
	/// loaded.
	/// </summary>
	public static int[] triesPerLevel;
	public static int[] defaultTriesPerLevel;
	// Use this for initialization

	void Start () 
	{
		levelIndex = 0;
		shortRoutesCount = 0;
		loading = true;
		loadLevel = false;

		// Lives and total tries come from PlayerPrefs, with defaults of 10 and 200 when the keys
		// are absent.
		lives = PlayerPrefs.GetInt ("NumberOfLives", 10);

		// Each table has one entry per stage, indexed by levelIndex.
		numberOfElevatorsPerLevel = new int[20] {1, 2, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 6, 6, 6, 7, 7, 7, 8};
		longRoutes = new int[20] {0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};
		longRouteElevators = new int[20] {0, 0, 0, 0, 0, 0, 0, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3};
		brokenProbability = new int[20] {100, 100, 90, 80, 75, 70, 65, 60, 55, 50, 45, 40, 35, 30, 25, 20, 15, 10, 5, 0};

		totalTries = PlayerPrefs.GetInt ("TotalTries", 200);
		triesPerLevel = new int[20] {10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20};

		// A copy of the array, so spent tries leave the defaults as they are.
		defaultTriesPerLevel = (int[])triesPerLevel.Clone();

		loadedLevels = new int[20];

		for(int i = 0; i < loadedLevels.Length; i++)
		{
			loadedLevels[i] = 0;
		}

		usedLevels = new List<int>();
		usedLevelsShortRoute = new List<int>();
		
		loading = false;
	}

	void Update()
	{
		if(loadLevel)
		{
			loadLevel = false;

			// Fresh lists keep the previous stage's floors out of this stage's duplicate checks
			// and saved route strings.
			usedLevels = new List<int>();
			usedLevelsShortRoute = new List<int>();

			// A new layout is generated only when none is saved for this stage; otherwise it is loaded.
			if(!PlayerPrefs.HasKey("ElevatorWaypoints" + levelIndex))
				initializeMatrix();
			else
				loadMatrix(levelIndex.ToString());	
		}
	}
	/// <summary>
	/// Removes the helpers from the previous call, then places five maids and five security guards
	/// on ten distinct walls; numberList is shared by both loops, so no wall is used twice.
	/// </summary>
	void spawnHelperCharacters()
	{
		if(currentMaid != null)
			for(int i = 0; i < maids.Count; i++)
				GameObject.Destroy (maids[i]);
				
		if(currentSecurityGuard != null)
			for(int i = 0; i < securityGuards.Count; i++)
				GameObject.Destroy (securityGuards[i]);


		maids = new List <GameObject>();
		securityGuards = new List <GameObject>();

		List <int> numberList = new List<int>();
		string wholeString = string.Empty;

		for(int i = 0; i < 5; i++)
		{
			int wallNumber = Random.Range (3, 22);
		
			bool setWallNumber = false;

			while(!setWallNumber)
			{
				// Random.Range(3, 22) yields walls 3 to 21, so helper floors, the wall number
				// minus two, run 1 to 19.
				wallNumber = Random.Range (3, 22);
				setWallNumber = true;
				for(int j = 0; j < numberList.Count; j++)
				{

					if(wallNumber == numberList[j])
						setWallNumber = false;
				}
			}
			numberList.Add (wallNumber ); 
			
			string wallString = string.Empty;
			
			// Wall names are padded to three digits, e.g. 7 becomes wall007 and 15 becomes
			// wall015.
			if(wallNumber < 10)
			{
				wallString = "wall00" + wallNumber;
			}
			else
			{
				wallString = "wall0" + wallNumber;
			}
			wholeString += wallString + " ";
			
			GameObject wall = GameObject.Find (wallString);
			
			currentMaid = Instantiate (maid, Vector3.zero , maid.transform.rotation) as GameObject;
			currentMaid.transform.parent = wall.transform;
			currentMaid.transform.localPosition = new Vector3 (0.076f, -0.024f, -0.0212f);
			
			currentMaid.GetComponent<HelperCharacter>().floor = wallNumber - 2;
			
			maids.Add(currentMaid);
			
			// The key is overwritten on each pass, so after the loop it holds the fifth maid's
			// floor.
			PlayerPrefs.SetInt("Maid" + levelIndex, wallNumber - 2);
		}

		for(int i = 0; i < 5; i++)
		{
			int wallNumber = Random.Range (3, 22);
			
			bool setWallNumber = false;
			
			while(!setWallNumber)
			{
				wallNumber = Random.Range (3, 22);
				setWallNumber = true;
				for(int j = 0; j < numberList.Count; j++)
				{
					
					if(wallNumber == numberList[j])
						setWallNumber = false;
				}
			}
			numberList.Add (wallNumber ); 
			
			string wallString = string.Empty;
			
			if(wallNumber < 10)
			{
				wallString = "wall00" + wallNumber;
			}
			else
			{
				wallString = "wall0" + wallNumber;
			}
			wholeString += wallString ;
			
			GameObject wall = GameObject.Find (wallString);
			
			currentSecurityGuard = Instantiate (securityGuard, Vector3.zero , securityGuard.transform.rotation) as GameObject;
			currentSecurityGuard.transform.parent = wall.transform;
			currentSecurityGuard.transform.localPosition = new Vector3 (0.076f, -0.024f, -0.0212f);
			
			currentSecurityGuard.GetComponent<HelperCharacter>().floor = wallNumber - 2;
			
			securityGuards.Add(currentSecurityGuard);
			
			PlayerPrefs.SetInt("SecurityGuard" + levelIndex, wallNumber - 2);
			
			PlayerPrefs.SetString("HelperCharacters" + levelIndex, wholeString);
		}
	}

	/// <summary>
	/// Replaces both secret doors: a stage with saved SecretDoors rebuilds them from the stored
	/// wall names and floors, otherwise two distinct walls from 3 to 18 (floors 1 to 16) are picked
	/// and saved. Helper characters are spawned afterwards in both cases.
	/// </summary>
	void addSecretDoor()
	{
		if(secretDoor1 != null)
			GameObject.Destroy (secretDoor1);
		
		if(secretDoor2 != null)
			GameObject.Destroy (secretDoor2);	
		
		if(PlayerPrefs.HasKey ("SecretDoors" + levelIndex))
		{
			string [] allWallNumbers = PlayerPrefs.GetString ("SecretDoors" + levelIndex).Split (new char[] { ' ' } );

			// The saved string holds the two wall names separated by a space, e.g. wall005
			// wall012.
			GameObject wall = GameObject.Find (allWallNumbers[0]);

			GameObject actualSecretDoor = Instantiate (secretDoor, Vector3.zero , secretDoor.transform.rotation) as GameObject;
			actualSecretDoor.transform.parent = wall.transform;
			actualSecretDoor.transform.localPosition = new Vector3(-0.025f, -0.007f, -0.009f);

			actualSecretDoor.GetComponent<SecretDoorController>().floor = PlayerPrefs.GetInt ("SecretDoor1Level" + levelIndex);

			secretDoor1 = actualSecretDoor;

			wall = GameObject.Find (allWallNumbers[1]);
			
			actualSecretDoor = Instantiate (secretDoor, Vector3.zero , secretDoor.transform.rotation) as GameObject;
			actualSecretDoor.transform.parent = wall.transform;
			actualSecretDoor.transform.localPosition = new Vector3(-0.025f, -0.007f, -0.009f);
			
			actualSecretDoor.GetComponent<SecretDoorController>().floor = PlayerPrefs.GetInt ("SecretDoor2Level" + levelIndex);

			secretDoor2 = actualSecretDoor;
		}
		else
		{		
			// initialize secret door
			int wallNumber = Random.Range (3, 19);
			
			string wallString = string.Empty;
			string wholeString = string.Empty;
			
			if(wallNumber < 10)
			{
				wallString = "wall00" + wallNumber;
			}
			else
			{
				wallString = "wall0" + wallNumber;
			}
			wholeString += wallString + " ";
			
			GameObject wall = GameObject.Find (wallString);
			
			GameObject actualSecretDoor = Instantiate (secretDoor, Vector3.zero , secretDoor.transform.rotation) as GameObject;
			actualSecretDoor.transform.parent = wall.transform;
			actualSecretDoor.transform.localPosition = new Vector3(-0.025f, -0.007f, -0.009f);

			
			actualSecretDoor.GetComponent<SecretDoorController>().floor = wallNumber - 2;

			PlayerPrefs.SetInt("SecretDoor1Level" + levelIndex, wallNumber - 2);

			secretDoor1 = actualSecretDoor;

			// alegem inca un perete pentru usa secreta pentru al doilea nivel
			
			int wallNumber2 = Random.Range (3, 19);
			
			// Redrawing keeps the two secret doors on different walls.
			while (wallNumber == wallNumber2)
				wallNumber2 = Random.Range (3, 19);
			
			if(wallNumber2 < 10)
			{
				wallString = "wall00" + wallNumber2;
			}
			else
			{
				wallString = "wall0" + wallNumber2;
			}
			
			wall = GameObject.Find (wallString);
			
			actualSecretDoor = Instantiate (secretDoor, Vector3.zero , secretDoor.transform.rotation) as GameObject;
			actualSecretDoor.transform.parent = wall.transform;
			actualSecretDoor.transform.localPosition = new Vector3(-0.025f, -0.007f, -0.009f);
			
			actualSecretDoor.GetComponent<SecretDoorController>().floor = wallNumber2 - 2;

			PlayerPrefs.SetInt("SecretDoor2Level" + levelIndex, wallNumber2 - 2);

			secretDoor2 = actualSecretDoor;
			
			wholeString += wallString;
			
			PlayerPrefs.SetString("SecretDoors" + levelIndex, wholeString);
		}	

		spawnHelperCharacters ();
	}

	/// <summary>
	/// Restores a saved stage in the format the save methods write: 21 free-door counts, 105
	/// row-major door targets, then both route lists. Unlike initializeMatrix it leaves
	/// triesPerLevel unchanged.
	/// </summary>
	void loadMatrix(string index)
	{
		string[] prevResults = PlayerPrefs.GetString ("FreeElevators" + index).Split (new char[] { ' ' });

		freeElevators = new int[21];

		for(int i = 0; i < freeElevators.Length; i++)
		{
			freeElevators[i] = int.Parse(prevResults[i]);
		}

		prevResults = PlayerPrefs.GetString ("ElevatorWaypoints" + index).Split (new char[] { ' ' });
		
		for(int i = 0; i < 21; i++)
		{
			for(int j = 0; j < 5; j++)
			{
				// Cell index j + i * 5, e.g. floor 3 door 2 is value 17, which is also the number
				// in the door object's name.
				array2D[i , j] = int.Parse(prevResults[j + i * 5]);

				int number = j + 5 * i;

				GameObject existingLift = null;

				if(number < 10)
				{			
					existingLift = GameObject.Find("Usa lift00" + number);
				}
				else if (number < 100)
				{				
					existingLift = GameObject.Find("Usa lift0" + number);
				}
				else
				{	
					
					existingLift = GameObject.Find("Usa lift" + number);
				}

				if(existingLift != null)
				{
					// Doors saved as broken get the Broken tag and a hidden out-of-order overlay,
					// the same state addBrokenElevators gives them.
					if(PlayerPrefs.GetInt(existingLift.name + " Broken " + levelIndex) == 1)
					{
						existingLift.tag = "Broken";

						GameObject newObject = Instantiate (outOfOrder , existingLift.transform.position , outOfOrder.transform.rotation) as GameObject;

						newObject.transform.parent = existingLift.transform;

						newObject.transform.localPosition = Vector3.zero;
						newObject.transform.localRotation = Quaternion.identity;
						newObject.transform.localScale = new Vector3(1,1,1);

						existingLift.GetComponent<LevelGenerator>().outOfOrderObject = newObject;

						newObject.SetActive (false);
					}
				}
			}
		}

		prevResults = PlayerPrefs.GetString ("UsedLevels" + index).Split (new char[] { ' ' });
		
		for(int i = 0; i < prevResults.Length; i++)
		{
			usedLevels.Add(int.Parse(prevResults[i]));
		}

		prevResults = PlayerPrefs.GetString ("UsedLevelsShort" + index).Split (new char[] { ' ' });
		
		for(int i = 0; i < prevResults.Length; i++)
		{
			usedLevelsShortRoute.Add(int.Parse(prevResults[i]));
		}
		
		StartCoroutine (updateElevators ());
	}
	void initializeMatrix()
	{
		// Restores every stage's tries from a copy of the defaults.
		triesPerLevel = (int[])defaultTriesPerLevel.Clone();

		// Every floor starts with five working doors; addBrokenElevators lowers these counts.
		freeElevators = new int[21];

		for(int i = 0; i < freeElevators.Length; i++)
		{
			freeElevators[i] = 5;
		}

		for(int i = 0; i < 21; i++)
		{
			for(int j = 0; j < 5; j++)
			{
				array2D[i,j] = -1;
			}
		
			// Floors 1 to 19 each get one door to floor 20; floors 0 and 20 do not.
			if(i != 0 && i != 20)
				array2D[i, Random.Range(0,5)] = 20;
		}

		generateShortestRoute (numberOfElevatorsPerLevel[levelIndex]);

	}
	
	void generateShortestRoute(int numberOfElevators)
	{

		// The start floor gets a door to 0 and each later floor a door back to the one chained
		// before it; with floors 7, 3, 12, floor 7 gets 0, floor 3 gets 7, floor 12 gets 3 and
		// floor 20 gets 12.
		int level = Random.Range (1, 20);

		usedLevels.Add (level);
		usedLevelsShortRoute.Add (level);

		int column = Random.Range (0, 5);
		// Retries random columns until an unassigned door turns up.
		while(array2D[level, column] != -1)
			column = Random.Range (0, 5);

		array2D [level, column] = 0;

		for(int i = 0; i < numberOfElevators -1 ; i++)
		{
			bool foundLevel = false;

			while(!foundLevel)
			{
				foundLevel = true;

				// Floors come from 1 to 19 and must not already be on any route.
				int levelToVisit = Random.Range(1,20) ;

				// verifica ca nu a mai fost folosit acest nivel
				for (int j = 0; j < usedLevels.Count; j++)
					if(levelToVisit == usedLevels[j])
						foundLevel = false;

				// daca avem nivel nou
				if(foundLevel)
				{
					column = Random.Range (0, 5);
					while(array2D[levelToVisit, column] != -1)
						column = Random.Range (0, 5);

					array2D [levelToVisit, column] = usedLevels[usedLevels.Count - 1];
					usedLevels.Add (levelToVisit);
					usedLevelsShortRoute.Add (levelToVisit);
				}

			}
		}

		column = Random.Range (0, 5);
		while(array2D[20, column] != -1)
			column = Random.Range (0, 5);

		array2D [20, column] = usedLevels[usedLevels.Count - 1];

		// Stages with long routes go through generateLongRoute before the broken doors are added;
		// others go straight to addBrokenElevators.
		if(longRoutes[levelIndex] != 0)
			generateLongRoute(longRouteElevators[levelIndex]);
		else
			addBrokenElevators();
	}	
		/// <summary>
		/// Recurses through longRoutes, decrementing the table entry on the way in and restoring it
		/// on the way out, so a later generation of this stage gets its long routes too.
		/// </summary>
		void generateLongRoute(int numberOfElevators)
		{
			// Each chain starts from the last used floor, and its floors go into usedLevels only,
			// so they remain valid filler targets for other doors.
			for(int i = 0; i < numberOfElevators; i++)
			{
				bool foundLevel = false;
				
				while(!foundLevel)
				{
					foundLevel = true;
					
					int levelToVisit = Random.Range(1,20) ;
					
					for (int j = 0; j < usedLevels.Count; j++)
						if(levelToVisit == usedLevels[j])
							foundLevel = false;
					
					if(foundLevel)
					{
						int column = Random.Range (0, 5);
						
						while(array2D[levelToVisit, column] != -1)
							column = Random.Range (0, 5);
						
						array2D [levelToVisit, column] = usedLevels[usedLevels.Count - 1];
						usedLevels.Add (levelToVisit);
					}
				}
			}
			
			int coloana = Random.Range (0, 5);
			
			while(array2D[20, coloana] != -1)
				coloana = Random.Range (0, 5);
			
			// Floor 20 gets another door into this chain's end, whose path down passes through the
			// short route to 0.
			array2D [20, coloana] = usedLevels[usedLevels.Count - 1];

			longRoutes[levelIndex] --;

			if(longRoutes[levelIndex] != 0)
				generateLongRoute(longRouteElevators[levelIndex]);
			else
				addBrokenElevators();

			longRoutes[levelIndex] ++;
		}
		
		/// <summary>
		/// Assigns each unassigned door on floors 1 to 20 a random target from 1 to 19 other than
		/// its own floor and the short-route floors, then prints, labels and saves the layout.
		/// </summary>
		void fillMatrix()
		{
			for (int i = 1; i < 21; i++)
			{
				for(int j = 0; j < 5; j++)
					if (array2D[i, j] == -1)
					{
						bool foundLevel = false;
						
						while(!foundLevel)
						{
							foundLevel = true;
							
							int value = Random.Range(1,20) ;
							
							for (int m = 0; m < usedLevelsShortRoute.Count; m++)
							{
							if(value == usedLevelsShortRoute[m] || value == i)
									foundLevel = false;
							}
							
							if(foundLevel)
								array2D[i, j] = value;
						}
					}
			}
			
			for (int i = 0; i < 21; i++)
			{
				string message = string.Empty;
				for (int j = 0; j < 5; j++)
				{
					message += array2D[i, j].ToString() + " ";
				}
				print ("Etaj " + i + " : " + message);
			}


			StartCoroutine (updateElevators ());
			
			saveElevatorWaypoints ();
		}

	void addBrokenElevators()
	{

		// Every cell, floor 0 included, is rolled against the stage's broken chance, but only
		// unassigned doors are changed: on a hit the door object is broken and its target stays
		// -1, on a miss it gets a random filler target. At 70 percent, a roll of 70 breaks the
		// door and 71 fills it.
		for(int i = 0; i < 21; i++)
		{
			for(int j = 0; j < 5 ; j++)
			{
				if(UnityEngine.Random.Range(1, 101) <= brokenProbability[levelIndex] )
				{
					if(array2D[i,j] == -1)
					{
						int number = j + 5 * i;
						
						GameObject brokenLift = null;
						
						if(number < 10)
						{			
							brokenLift = GameObject.Find("Usa lift00" + number);
						}
						else if (number < 100)
						{				
							brokenLift = GameObject.Find("Usa lift0" + number);
						}
						else
						{	
							
							brokenLift = GameObject.Find("Usa lift" + number);
						}

						// A missing door object leaves the cell at -1 without counting it as
						// broken.
						if(brokenLift != null)
						{
							brokenLift.tag = "Broken";

							GameObject newObject = Instantiate (outOfOrder , brokenLift.transform.position , outOfOrder.transform.rotation) as GameObject;

							newObject.transform.parent = brokenLift.transform;

							newObject.transform.localPosition = Vector3.zero;
							newObject.transform.localRotation = Quaternion.identity;
							newObject.transform.localScale = new Vector3(1,1,1);

							brokenLift.GetComponent<LevelGenerator>().outOfOrderObject = newObject;

							newObject.SetActive (false);

							freeElevators[i] --;
						}
					}
					
				}
				else
				{
					if (array2D[i, j] == -1)
					{
						bool foundLevel = false;
						
						while(!foundLevel)
						{
							foundLevel = true;
							
							// Filler targets avoid floor 0, the current floor and the short-route floors.
							int value = Random.Range(1,20) ;

							for (int m = 0; m < usedLevelsShortRoute.Count; m++)
							{
								if(value == usedLevelsShortRoute[m] || value == i)
									foundLevel = false;
							}
							
							if(foundLevel)
								array2D[i, j] = value;
						}
					}
				}

			}


		}

		string keyString = string.Empty;
		
		for(int i = 0; i < freeElevators.Length; i++)
		{
			keyString +=freeElevators[i] + " ";
		}
		keyString.Trim (new char[] {' '});
		
		// Per-floor working-door counts are saved for loadMatrix, which reads the first 21 values.
		PlayerPrefs.SetString ("FreeElevators" + levelIndex, keyString);

		for (int i = 0; i < 21; i++)
		{
			string message = string.Empty;
			for (int j = 0; j < 5; j++)
			{
				message += array2D[i, j].ToString() + " ";
			}
			print ("Etaj " + i + " : " + message);
		}

		// The save runs before the coroutine's one-second wait ends, but the Broken tags it reads
		// were already set above.
		StartCoroutine (updateElevators ());
		
		saveElevatorWaypoints ();
	}

	IEnumerator updateElevators()
	{
		// Waits one second, then rebuilds secret doors and helpers before labelling the doors.
		yield return new WaitForSeconds (1);

		addSecretDoor ();

		for(int i = 0; i < 21; i++)
		{
			for(int j = 0; j < 5; j++)
			{
				// search for all the elevators and give them texts
				
				int number = j + 5 * i;
				
				GameObject usaLift = null;
				
				if(number < 10)
				{			
					usaLift = GameObject.Find("Usa lift00" + number);
				}
				else if (number < 100)
				{				
					usaLift = GameObject.Find("Usa lift0" + number);
				}
				else
				{	
					
					usaLift = GameObject.Find("Usa lift" + number);
				}
				
				if(usaLift != null)
				{
					TextMesh doorTextMesh = usaLift.GetComponent<LevelGenerator>().thisTextMesh;
					// A target of 0 is labelled G; broken doors keep -1 as both their target and
					// their label.
					if(array2D[i,j].ToString () == "0")
						doorTextMesh.text = "G";
					else
						doorTextMesh.text = array2D[i,j].ToString ();
					usaLift.GetComponent<LevelGenerator>().nextFloor = array2D[i, j];
					usaLift.GetComponent<LevelGenerator>().generateWaypoints = true;
				}
			}
		}
		
		// Clearing loading and raising PlayerController.mustUpdateElevators come last, after every
		// door has its target.
		loading = false;

		PlayerController.mustUpdateElevators = true;
	}
	
	void saveElevatorWaypoints()
	{
		// Writes the layout and both route lists as space-separated strings under keys ending in
		// levelIndex, matching what loadMatrix parses.
		string keyString = string.Empty;

		for(int i = 0; i < 21; i++)
		{
			for(int j = 0; j < 5; j++)
			{
				keyString +=array2D[i, j].ToString() + " ";
			}
		}
		
		keyString = keyString.Trim (new char[] {' '});
		
		PlayerPrefs.SetString ("ElevatorWaypoints" + levelIndex, keyString);
		
		keyString = string.Empty;
		
		for(int i = 0; i < usedLevels.Count; i++)
			keyString += usedLevels[i] + " ";
		
		keyString = keyString.Trim (new char[] {' '});
		
		PlayerPrefs.SetString ("UsedLevels" + levelIndex, keyString);
		
		keyString = string.Empty;
		
		for(int i = 0; i < usedLevelsShortRoute.Count; i++)
			keyString += usedLevelsShortRoute[i] + " ";
		
		keyString = keyString.Trim (new char[] {' '});
		
	PlayerPrefs.SetString ("UsedLevelsShort" + levelIndex, keyString);

	// save brokens

	for(int i = 0; i < 21; i++)
	{
		for(int j = 0; j < 5; j++)
		{
			int number = j + 5 * i;

			GameObject usaLift = null;

			if(number < 10)
			{			
				usaLift = GameObject.Find("Usa lift00" + number);
			}
			else if (number < 100)
			{				
				usaLift = GameObject.Find("Usa lift0" + number);
			}
			else
			{	
				
				usaLift = GameObject.Find("Usa lift" + number);
			}
			
			if(usaLift != null)
			{
				if(usaLift.tag == "Broken")
				{
					PlayerPrefs.SetInt (usaLift.name + " Broken " + levelIndex , 1);
				}
				else
				{
					PlayerPrefs.SetInt (usaLift.name + " Broken " + levelIndex , 0);					
				}
			}
		}
	}
}

}
