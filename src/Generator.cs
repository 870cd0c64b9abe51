/*
 * Creates a 20-by-5 grid of zeros, picks four distinct random floors from 1 to 19 as a chain, and
 * writes into one random door of each chained floor after the first the floor picked before it,
 * then prints every row to the console.
 */
using UnityEngine;
using System.Collections.Generic;

public class Generator : MonoBehaviour {

	private List<int> levels;
	private List<int> shortestRouteLevels;
	private List<List<int>> levelMatrix;

	// Use this for initialization
	void Start () 
	{
		levels = new List<int>();
		shortestRouteLevels = new List<int>();

		levelMatrix = new List<List<int>>(20);

		for (int i = 0; i < 20; i++)
		{
			levelMatrix.Add (new List<int>(5));

			for (int j = 0; j < 5; j++)
				levelMatrix[i].Add(0);
		}

		for (int i = 0; i < 20; i++)
			levels.Add (i);

		int numberOfGoalAreasToVisit = 5;
		int index = 0;

		int levelToVisit;

		for(int i = 0; i < numberOfGoalAreasToVisit - 1; i++)
		{
			bool foundLevel = false;

			while(!foundLevel)
			{
				foundLevel = true;

				// The integer overload excludes its upper bound, so with 20 entries in levels this
				// picks 1 to 19.
				levelToVisit = Random.Range(1,levels.Count);

				for (int j = 0; j < shortestRouteLevels.Count; j++)
				if(levelToVisit == shortestRouteLevels[j])
					foundLevel = false;

				if(foundLevel)
					shortestRouteLevels.Add (levelToVisit);
			}

		}

		// first level to visit - always the actual level
		levelMatrix [shortestRouteLevels[0]][  Random.Range (0,levelMatrix[0].Count) ] = 0;

		// all other levels - add random door to those levels from actual level
		for (int i = 1; i < shortestRouteLevels.Count; i++)
			levelMatrix [shortestRouteLevels[i]][  Random.Range (0, levelMatrix[shortestRouteLevels[i]].Count )  ] = shortestRouteLevels[i - 1];

		// Digits are concatenated without separators, so a row holding 0, 12, 0, 0, 3 prints as
		// 012003.
		for (int i = 0; i < levelMatrix.Count; i++)
		{
			string wholeMessage = string.Empty;

			for (int j = 0; j < levelMatrix[i].Count; j++)
				wholeMessage += levelMatrix[i][j].ToString ();

			print ("Etaj " + i + " : " + wholeMessage);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
