/*
 * Lookup tables read by GamePlay, indexed by car number minus one and by level minus one.
 */
using UnityEngine;

public class TrollyManagement : MonoBehaviour {

	/// <summary>
	/// Local arrow offsets per car; car 3 has two entries, for arrowDistance index 0 and 1.
	/// </summary>
	public Vector3[][] arrowDistance = new Vector3[][]{ 
				new Vector3[]{
				new Vector3(0, 3.2f, -1.5f),				
			},
				new Vector3[]{
				new Vector3(0, 2.5f, -1.5f),				
			},
				new Vector3[]{
				new Vector3(0, 2.5f, -0f),
				new Vector3(0, 2.5f, -0),
			},
		};

	/// <summary>
	/// Each row lists spawn-point child indices: the first starts the vehicle, the rest become
	/// parking spots.
	/// </summary>
	public int[][] levelPath = new int[][]{ 
		new int[] { 0 ,10},
		new int[] { 1 ,19},
		new int[] { 2 ,14},
		new int[] { 3 ,12},
		new int[] { 4 ,17},
		new int[] { 5 ,25},
		new int[] { 6 ,27},
		new int[] { 8 ,13},
		new int[] { 9 ,26},
		new int[] { 10 ,24 },
		new int[] { 11 ,23 },
		new int[] { 20,8 },
		new int[] { 12,20 },
		new int[] { 19 ,7 },
		new int[] { 21 ,16 },
		new int[] { 3 ,13 },
		new int[] { 32 ,33 },
		new int[] { 29 ,27 },
		new int[] { 30 ,16 },
		new int[] { 26 ,31 }
	};

}
