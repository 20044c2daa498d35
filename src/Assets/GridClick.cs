/*
 * Each board square records whether it is selected and which ship occupies it, and at start it may
 * spawn a red or yellow ship for turn 0. A left click makes this the only selected square. A
 * right-button press over it tells the ship on the selected square to target this square.
 */
using UnityEngine;

public class GridClick : MonoBehaviour
{
		public bool selected;

		void Start ()
		{
				// Each roll has a 1 in 20 chance, and the yellow roll happens only when the red
				// roll fails, so about 5% of squares get red and 4.75% get yellow.
				if(Random.Range(0,20)==2)
				{
					playingpiece=(GameObject)Instantiate(Resources.Load("RedShip"), transform.position, Quaternion.identity);
					Ship ship=(Ship)playingpiece.GetComponent(typeof(Ship));
					ship.BeginAt(this.gameObject, 0, 999);	
					ship.ChangeTimeView(0);
				}
				else if(Random.Range(0,20)==2)
				{
					playingpiece=(GameObject)Instantiate(Resources.Load("YellowShip"), transform.position, Quaternion.identity);
					Ship ship=(Ship)playingpiece.GetComponent(typeof(Ship));
					ship.BeginAt(this.gameObject, 0, 999);	
					ship.ChangeTimeView(0);
				}
		}

		void Update ()
		{
		}


		bool RMouseWasDown=false;
		public GameObject playingpiece;
		
		public void Deselect ()
		{
				selected = false;
				// The child named default is tinted: alpha .3 dims an unselected square, and alpha
				// 1 in Select shows it fully.
				this.transform.Find ("default").renderer.material.color = new Color (1, 1, 1, .3f);
		}
		
		public void Select ()
		{
				selected = true;
				this.transform.Find ("default").renderer.material.color = new Color (1, 1, 1, 1);
		}

		void OnMouseDown ()
		{
				// All 256 squares are deselected first, which keeps a single selection.
				for(int y=0; y<16; y++)
				for(int x=0; x<16; x++)
				{
					GameObject currentsquare=GameObject.Find("grid["+x+","+y+"]");
					if(currentsquare)
					{
						GridClick currentsquareClickScript=(GridClick)currentsquare.GetComponent(typeof(GridClick));
						if(currentsquareClickScript)
						{
							currentsquareClickScript.Deselect();
						}
					}
				}

				Select ();
		}

		void OnRightMouseDown ()
		{
				for(int y=0; y<16; y++)
				for(int x=0; x<16; x++)
				{
					GameObject currentsquare=GameObject.Find("grid["+x+","+y+"]");
					GridClick currentsquareClickScript=(GridClick)currentsquare.GetComponent(typeof(GridClick));
					if(currentsquareClickScript.selected)
					{
							GameObject currentplayingpiece=currentsquareClickScript.playingpiece;
							if(currentplayingpiece)
							{
							Ship ship=(Ship)currentplayingpiece.GetComponent(typeof(Ship));
							ship.Target (this.gameObject, true);
							}
					break;
					}
				}
		}
		
		/// <summary>
		/// OnMouseDown reacts only to the left button, so this catches the moment the right button
		/// goes down; RMouseWasDown makes OnRightMouseDown fire once per press.
		/// </summary>
		void OnMouseOver ()
		{
				if (Input.GetMouseButton (1)) {
						if (!RMouseWasDown)
								OnRightMouseDown ();
						RMouseWasDown = true;
				} else {
						RMouseWasDown = false;
				}
		}
}
