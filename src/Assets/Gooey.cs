/*
 * Draws the turn panel: a slider choosing which turn from 0 to 10 is shown, an End Turn button
 * that resolves the current turn, and a Time Jump button that places and then confirms a time
 * circle. Ending a turn runs a fixed sequence over objects tagged Ship and Laser: ship AI, laser
 * and ship timeline cleanup, shooting, laser hits, clearing every square's occupant, then moving
 * ships, and it ends by advancing the slider. A change of slider value is kept only if every ship
 * has history for that turn, and then ships, lasers and vortices are told to show that turn.
 */
using UnityEngine;

public class Gooey : MonoBehaviour
{
		int mSliderValue=0;
		int mOldSliderValue=0;
		string timejumptext="Time Jump";
		GameObject TimeJump=null;
		Color bgColour;
		Rect bgBox; // Background box
		Texture2D bgTex; // Background texture
		
		int w = 300;
		int h = 80;
		
		void Start ()
		{
				// The box is centred at the bottom edge; on a 1280-wide screen its x is 640 - 150
				// = 490.
				bgBox = new Rect ((Screen.width/2)-w/2, Screen.height-h, w, h);
				bgColour = new Color (0.2f, 0.2f, 0.2f, 1.00f);
				bgTex = new Texture2D (1, 1);
				bgTex.SetPixel (0, 0, bgColour);
				bgTex.Apply ();
		}

		void Update ()
		{
		
		}
	
		void DrawQuad (Rect position, Color color)
		{
		}

		void OnGUI ()
		{
				GUI.skin.box.normal.background = bgTex;
				GUI.Box (bgBox, GUIContent.none);
				
				float sliderValue = mSliderValue;
				// A thumb of size 1 over the range 0 to 11 gives values from 0 to 10, and adding
				// .5 before flooring rounds them, so 3.6 becomes 4.
				sliderValue = GUI.HorizontalScrollbar (new Rect (bgBox.x + 15, bgBox.y + 10, w-30, 15), sliderValue, 1.0F, 0.0F, 11.0f);
				mSliderValue = (int)Mathf.Floor (sliderValue + 0.5f);


				// The button is drawn only below turn 10, because resolving a turn moves the view
				// to turn + 1.
				if (mSliderValue < 10)
				if(GUI.Button (new Rect(bgBox.x+15+170,bgBox.y+35,(w-30)-170,30), "End Turn"))
				{
						//Actual register ship actions
						foreach(GameObject shipObj in GameObject.FindGameObjectsWithTag("Ship"))
						{
							Ship shipscript=(Ship)shipObj.GetComponent(typeof(Ship));
							shipscript.AI(mSliderValue);
						}

						// Laser cleanup runs before ships shoot, so shots that have no entry for
						// this turn are destroyed before Shoot is called.
						foreach(GameObject lasershot in GameObject.FindGameObjectsWithTag("Laser"))
						{
							Laser laserscript=(Laser)lasershot.GetComponent(typeof(Laser));
							laserscript.CleanUpTimelines(mSliderValue);
						}
						foreach(GameObject shipObj in GameObject.FindGameObjectsWithTag("Ship"))
						{
							Ship shipscript=(Ship)shipObj.GetComponent(typeof(Ship));
							shipscript.CleanUpTimelines(mSliderValue);
						}

						foreach(GameObject shipObj in GameObject.FindGameObjectsWithTag("Ship"))
						{
							Ship shipscript=(Ship)shipObj.GetComponent(typeof(Ship));
							shipscript.Shoot(mSliderValue);
						}

						foreach(GameObject lasershot in GameObject.FindGameObjectsWithTag("Laser"))
						{
							Laser laserscript=(Laser)lasershot.GetComponent(typeof(Laser));
							laserscript.Lase(mSliderValue);
						}


						// Every square's occupant is cleared just before Move, so ships are placed
						// onto empty squares.
						for(int y=0; y<16; y++)
						for(int x=0; x<16; x++)
						{
							GameObject currentsquare=GameObject.Find("grid["+x+","+y+"]");
							if(currentsquare)
							{
								GridClick currentsquareClickScript=(GridClick)currentsquare.GetComponent(typeof(GridClick));
								if(currentsquareClickScript)
								{
									currentsquareClickScript.playingpiece=null;
								}
							}
						}



						
						foreach(GameObject shipObj in GameObject.FindGameObjectsWithTag("Ship"))
						{
							Ship shipscript=(Ship)shipObj.GetComponent(typeof(Ship));
							shipscript.Move(mSliderValue);
						}

						mSliderValue++;
				}	
				
				// mOldSliderValue holds the value accepted in the last pass. If a ship has no
				// history at the new turn, the slider snaps back; for example, dragging to 7 when
				// some ship's history ends at 5.
				if (mSliderValue != mOldSliderValue)
				{
					bool allshipsexist=true;
					foreach(GameObject shipObj in GameObject.FindGameObjectsWithTag("Ship"))
					{
						Ship shipscript=(Ship)shipObj.GetComponent(typeof(Ship));
						if(shipscript.history[mSliderValue]==null)
						{
							mSliderValue=mOldSliderValue;
							allshipsexist=false;
						}
					}

					if(allshipsexist)
					{	
						foreach(GameObject shipObj in GameObject.FindGameObjectsWithTag("Ship"))
						{

							Ship shipscript=(Ship)shipObj.GetComponent(typeof(Ship));
								shipscript.ChangeTimeView(mSliderValue);
						}
						foreach(GameObject lasershot in GameObject.FindGameObjectsWithTag("Laser"))
						{

							Laser laserscript=(Laser)lasershot.GetComponent(typeof(Laser));
							laserscript.ChangeTimeView(mSliderValue);
						}
						
						foreach(GameObject vortex in GameObject.FindGameObjectsWithTag("Vortex"))
						{
							TimeCircleVortex vortexscript=(TimeCircleVortex)vortex.GetComponent(typeof(TimeCircleVortex));
							vortexscript.ChangeTimeView(mSliderValue);
						}
					}
				}

				// The label is the button's state: the first press needs a selected square and
				// spawns a time circle there for the current turn, and the Confirm press tries to
				// finish the jump at the turn now shown.
				if(GUI.Button (new Rect(bgBox.x+15,bgBox.y+35,(w-30)-170,30),timejumptext))
				{
						if(timejumptext!="Confirm")
						{
						for(int y=0; y<16; y++)
						for(int x=0; x<16; x++)
						{
							GameObject currentsquare=GameObject.Find("grid["+x+","+y+"]");
							if(currentsquare)
							{
								GridClick currentsquareClickScript=(GridClick)currentsquare.GetComponent(typeof(GridClick));
								if(currentsquareClickScript.selected)
								{
										timejumptext="Confirm";
										TimeJump=(GameObject)Instantiate(Resources.Load("TimeCircle"), currentsquare.transform.position, Quaternion.identity);
										TimeCircleVortex tcv=(TimeCircleVortex)TimeJump.GetComponent(typeof(TimeCircleVortex));
										tcv.Begin(mSliderValue, currentsquare);
										break;
								}
							}
						}
						}
						else
						{
							TimeCircleVortex tcv=(TimeCircleVortex)TimeJump.GetComponent(typeof(TimeCircleVortex));
							int confirmed=tcv.Confirm(mSliderValue);
							timejumptext="Time Jump";
							// After a successful jump, each ship's history after this turn is
							// erased, so later turns must be played again; on -1 the circle is
							// destroyed.
							if(confirmed!=-1)
							{
								foreach(GameObject shipObj in GameObject.FindGameObjectsWithTag("Ship"))
								{
									Ship shipscript=(Ship)shipObj.GetComponent(typeof(Ship));
									for(int i=mSliderValue+1; i<=10; i++)
										shipscript.history[i]=null;
								}
								TimeJump=null;
							}
							else
							{
								Destroy(TimeJump);
								TimeJump=null;
							}
						}
				}
				// Shows the turn as 0:NN, so turn 4 reads 0:04.
				GUI.Label(new Rect(bgBox.x+15+(w-180),bgBox.y+35,(w-30)-170,30),string.Format("0:{0:00}",mSliderValue));

				mOldSliderValue=mSliderValue;
		}
}
