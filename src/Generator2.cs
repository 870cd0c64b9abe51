/*
 * Builds or restores a 21-floor, five-door elevator layout where each cell holds the floor a door
 * leads to. Start loads the saved layout from PlayerPrefs when present; otherwise
 * initializeMatrix, generateShortestRoute, generateLongRoute and fillMatrix run as a chain, each
 * calling the next, and the result is printed, saved and pushed to the scene. In both paths the
 * updateElevators coroutine writes each target to the matching door object. usedLevels holds route
 * floors in the order they were chained.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Generator2 : MonoBehaviour {

	private List<int> usedLevels;
	/// <summary>
	/// Rows are floors 0 to 20 and columns the five doors; during generation -1 marks a door not
	/// yet given a target.
	/// </summary>
	private int[,] array2D = new int[21 , 5];

	// Use this for initialization

	void Start () 
	{
		usedLevels = new List<int>();

		if(!PlayerPrefs.HasKey ("ElevatorWaypoints"))
			initializeMatrix();
		else
			loadMatrix();
	}

	void loadMatrix()
	{
		// The saved string is 105 space-separated values in row-major order, so floor i door j
		// sits at j + i * 5, e.g. floor 3 door 2 at 17.
		string[] prevResults = PlayerPrefs.GetString ("ElevatorWaypoints").Split (new char[] { ' ' });

		for(int i = 0; i < 21; i++)
		{
			for(int j = 0; j < 5; j++)
			{
				array2D[i , j] = int.Parse(prevResults[j + i * 5]);
			}
		}

		prevResults = PlayerPrefs.GetString ("UsedLevels").Split (new char[] { ' ' });

		for(int i = 0; i < prevResults.Length; i++)
		{
			usedLevels.Add(int.Parse(prevResults[i]));
		}

		StartCoroutine (updateElevators ());
	}

	void initializeMatrix()
	{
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

		generateShortestRoute (5);
	}

	void generateShortestRoute(int numberOfElevators)
	{
		// The start floor's door leads to 0 and each later floor gets a door back to the floor
		// chained before it: with floors 7, 3, 12, floor 7 gets 0, floor 3 gets 7, floor 12 gets 3
		// and floor 20 gets 12.
		int level = Random.Range (1, 20);

		usedLevels.Add (level);

		int column = Random.Range (0, 5);
		// Retries random columns until an unassigned door turns up.
		while(array2D[level, column] != -1)
			column = Random.Range (0, 5);

		array2D [level, column] = 0;

		for(int i = 0; i < numberOfElevators; i++)
		{
			bool foundLevel = false;

			while(!foundLevel)
			{
				foundLevel = true;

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
				}

			}
		}

		column = Random.Range (0, 5);
		while(array2D[20, column] != -1)
			column = Random.Range (0, 5);

		array2D [20, column] = usedLevels[usedLevels.Count - 1];

		generateLongRoute (3);
	}

	void generateLongRoute(int numberOfElevators)
	{
		// The three extra floors continue from the last short-route floor, and floor 20 gets a
		// second door into the end of this longer chain.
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
		
		array2D [20, coloana] = usedLevels[usedLevels.Count - 1];

		fillMatrix ();
	}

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

						// Stopping at Count - 3 leaves the three long-route floors, the last three
						// added, out of the exclusion, so only short-route floors and the door's
						// own floor are rejected as filler targets.
						for (int m = 0; m < usedLevels.Count - 3; m++)
						{
							if(value == usedLevels[m] || value == i)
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

		// The coroutine's one-second wait means the doors are labelled after the save below has
		// run.
		StartCoroutine (updateElevators ());

		saveElevatorWaypoints ();
	}

	IEnumerator updateElevators()
	{
		yield return new WaitForSeconds (1);

		for(int i = 0; i < 21; i++)
		{
			for(int j = 0; j < 5; j++)
			{
				// search for all the elevators and give them texts
				
				int number = j + 5 * i;
				
				GameObject usaLift = null;
				
				if(number < 10)
				{			
					// Door objects are named with the cell number j + 5 * i padded to three
					// digits, e.g. floor 2 door 3 is Usa lift013.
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
					doorTextMesh.text = array2D[i, j].ToString ();
					usaLift.GetComponent<LevelGenerator>().nextFloor = array2D[i, j];
					usaLift.GetComponent<LevelGenerator>().generateWaypoints = true;
				}
			}
		}
	}

	void updateElevatorNumbers()
	{

	}

	/// <summary>
	/// Stores the layout and the route order under fixed keys; Start checks only ElevatorWaypoints,
	/// and loadMatrix then also parses UsedLevels.
	/// </summary>
	void saveElevatorWaypoints()
	{
		string keyString = string.Empty;

		for(int i = 0; i < 21; i++)
		{
			for(int j = 0; j < 5; j++)
			{
				keyString +=array2D[i, j].ToString() + " ";
			}
		}

		keyString = keyString.Trim (new char[] {' '});

		PlayerPrefs.SetString ("ElevatorWaypoints", keyString);

		keyString = string.Empty;

		for(int i = 0; i < usedLevels.Count; i++)
			keyString += usedLevels[i] + " ";

		keyString = keyString.Trim (new char[] {' '});

		PlayerPrefs.SetString ("UsedLevels", keyString);
	}
	// Update is called once per frame
	void Update () {
	
	}

    
}
