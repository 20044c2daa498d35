/*
 * Spawns 16x16 GridBox squares 10 units apart, named grid[x,y] so that other scripts can find them
 * by name.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
		public Transform gridbox;

		void Start ()
		{
				for (int y=0; y<16; y++)
						for (int x=0; x<16; x++) {
								GameObject square=(GameObject)Instantiate (Resources.Load ("GridBox"), new Vector3 (10*x, 0, 10*y), Quaternion.identity);
								square.name = "grid["+x+","+y+"]";
						}
		}
		void Update ()
		{
		
		}
}
