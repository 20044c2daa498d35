/*
 * Stores one laser shot as a 40-unit segment per turn, each segment starting where the previous
 * one ended. Lase checks the segment for the next turn and reports ships it hits, CleanUpTimelines
 * destroys the shot if it has no segment at the given turn, and ChangeTimeView draws the segment
 * for a turn.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
		public Vector3 []starthistory;
		public Vector3 []endhistory;
		public Vector3 direction;
		Vector3 nowhere;
		public bool alive=true;

		void Start ()
		{
	
		}
	
		public void Begin (int turn, Vector3 start, Vector3 end)
		{
				nowhere=new Vector3(-9999,-9999,-9999);
				// The 12 slots hold turns 0 to 11, and nowhere marks turns with no segment.
				starthistory=new Vector3[]{nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere};
				endhistory=new Vector3[]{nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere,nowhere};

				direction = (end - start).normalized;
				Vector3 currentpos = start;
				// A shot fired at turn 8 from the origin toward +x spans 0 to 40 at turn 9 and 40
				// to 80 at turn 10.
				for (int i=turn+1; i<=10; i++) {
						starthistory [i] = currentpos;
						currentpos = currentpos  + (40 * direction);
						endhistory [i] = currentpos;
				}
		}

		public void Lase (int turn)
		{
				if (starthistory [turn + 1] == nowhere) {
						return;
				}

				// Finds every collider along the next turn's segment, up to its 40-unit length.
				RaycastHit []allhits=Physics.RaycastAll(starthistory[turn + 1], endhistory [turn + 1]-starthistory[turn + 1], 40);
				foreach (RaycastHit hit in allhits) {
						GridClick hitsquare = (GridClick)hit.transform.GetComponent (typeof(GridClick));
						if (hitsquare.playingpiece) {
								Ship shipscript = (Ship)hitsquare.playingpiece.GetComponent (typeof(Ship));
								shipscript.HitByLaser (turn, this);
						}
				}
		}

		public void CleanUpTimelines (int turn)
		{
				if (starthistory [turn] == nowhere) {
						alive = false;
						Destroy (this.gameObject);
				}
		}
		
		public void ChangeTimeView (int time)
		{
						LineRenderer lr = this.gameObject.GetComponent<LineRenderer> ();
						lr.SetPosition (0, starthistory [time]);
						lr.SetPosition (1, endhistory [time]);
		}
	
	
		// Update is called once per frame
		void Update ()
		{
		}
}
