/*
 * Records one time jump on a board square. Begin stores the departure turn and the ship on the
 * square, and Confirm, called at a different turn, clones that ship onto the square at the arrival
 * turn. ChangeTimeView shows the circle solid at both turns and faint between them.
 */
using UnityEngine;

public class TimeCircleVortex : MonoBehaviour
{
		GameObject location;
		int fromtime;
		int totime;
		GameObject inship;
		GameObject outship;

		public void Begin(int turn, GameObject boardsquare)
		{
				fromtime=turn;
				totime=-1;
				location=boardsquare;
	
				GridClick squaremeta=(GridClick)boardsquare.GetComponent(typeof(GridClick));
				inship=squaremeta.playingpiece;
				outship=null;
		}
	
		public int Confirm(int turn)
		{
			// Returns -1 when the turn is unchanged or the square is occupied, 2 for a jump back
			// in time (for example from 6 to 3), and otherwise 1.
			if(turn==fromtime)
				return -1;
			GridClick squaremeta=(GridClick)location.GetComponent(typeof(GridClick));
				Debug.Log(squaremeta.name);
			if(squaremeta.playingpiece)
				return -1;
			
			totime=turn;
			outship=(GameObject)Instantiate(inship, squaremeta.transform.position, Quaternion.identity);
			Ship outshipscript=(Ship)outship.GetComponent(typeof(Ship));
			outshipscript.BeginAt(location, turn, 999);
			outshipscript.ChangeTimeView(turn);
			squaremeta.playingpiece=outship;
			if(fromtime>totime)
				return 2;
			return 1;
		}

		public void ChangeTimeView(int time)
		{
				
				if(time==fromtime || time ==totime)
				{
						transform.FindChild("default").renderer.enabled=true;
						transform.FindChild("default").renderer.material.color = new Color (1, 0, 1, 1f);
				}
				else if(time>totime && time<fromtime)
				{
						transform.FindChild("default").renderer.enabled=true;
						transform.FindChild("default").renderer.material.color = new Color (1, 0, 1, .4f);
				}
				else
				{
						transform.FindChild("default").renderer.enabled=false;
				}

		}
	
		public int ValidTimeline(int time) 
		{
				// At the departure turn, the jump is removed if the square is empty or holds a
				// ship whose team is not 1, and the arrival turn is returned.
				if(time==fromtime && location)
				{
						GridClick squaremeta=(GridClick)location.GetComponent(typeof(GridClick));
						if(!squaremeta.playingpiece)
						{
								Destroy(outship);
								Destroy(this.gameObject);
								return totime;
						}
						
					Ship shipscript=(Ship)squaremeta.playingpiece.GetComponent(typeof(Ship));
					if(shipscript.team!=1)
					{
						Destroy(outship);
						Destroy(this.gameObject);
						return totime;
					}
						
				}
	return time;
		}
	
	
		void Update ()
		{
		}
}
