using UnityEngine;
using System.Collections.Generic;

public class Ship : MonoBehaviour {

	public 	int team = 1;
	public 	int deadAt = 999;
	public 	int createdAt = -1;

	private GameObject target;
	private Quaternion targetRotation;
	private int attackType;

	public int lasttime = -1;
	public GameObject[] history;
	public 	Quaternion[] qhistory;

	// Use this for initialization
	void Start () {

	}

	// created and killed times default to full-length game
	public void BeginAt(GameObject gridsquare, int created = 0, int dead = 999) {
		history = new GameObject[12];
		// qhistory holds rotations for turns 0 to 10, history has 12 slots.
		qhistory = new Quaternion[] {Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity};
		if(team == 1) {
			qhistory[0] = Quaternion.LookRotation(Vector3.forward);
		} else {
			qhistory[0] = Quaternion.LookRotation(Vector3.back);
		}

		tag = "Ship";
		deadAt = dead;
		createdAt = created;
		if(createdAt > 0) {
			GameObject temp = GameObject.Find("TemporalFlux");

			for(int i = 0; i < createdAt; i++) {
				// Turns before creation point at the TemporalFlux object so ChangeTimeView always
				// finds a square; history[created] then holds the real starting square.
				history[i] = temp;
			}
		}
		history[created] = gridsquare;
	}

	public void ChangeTimeView(int time) {
		if(history[time] != null) {
			transform.position = history[time].transform.position;
			targetRotation = qhistory[time];
			transform.rotation = qhistory[time];

			// Turns at or before creation never release the previous square.
			if(lasttime != -1 && time > createdAt) {
				GridClick prevframe = (GridClick)history[lasttime].GetComponent(typeof(GridClick));
				if(prevframe.playingpiece == gameObject) {
					prevframe.playingpiece = null;
				}
			}
			GridClick clickscript = (GridClick)history[time].GetComponent(typeof(GridClick));
			clickscript.playingpiece = gameObject;
		}
		// Dead or not-created-yet-ships are hidden  
		if(deadAt < time || createdAt > time) {
			transform.FindChild("cube2_copy4_default").renderer.enabled = false;
			transform.FindChild("cube2_copy3_default").renderer.enabled = false;
			transform.FindChild("cube2_default").renderer.enabled = false;
		} else {
			transform.FindChild("cube2_copy4_default").renderer.enabled = true;
			transform.FindChild("cube2_copy3_default").renderer.enabled = true;
			transform.FindChild("cube2_default").renderer.enabled = true;
		}
		lasttime = time;

		target = null;
	}

	// Set a target to hilite and update for each update
	public void Target(GameObject gridsquare, bool human = true) {
		// Human input only steers team 1.
		if (human && team != 1) return;

		// Clean up previous target line, if any
		Transform prevline = transform.FindChild("line");
		if(prevline) { Destroy(prevline.gameObject); }

		if(gridsquare) {
			target = gridsquare;
		} else {
			target = null;
		}

		if(target) {

			bool okay = true;
			targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);

			GameObject lineobj = (GameObject)Instantiate(Resources.Load("Line"), gameObject.transform.position, Quaternion.identity);
			LineRenderer targetline = lineobj.GetComponent<LineRenderer>();
			targetline.SetPosition(0, transform.position);
			targetline.SetPosition(1, target.transform.position);

			GridClick clickscript = (GridClick)target.GetComponent(typeof(GridClick));
			Color c;
			if(clickscript.playingpiece) {
				c = new Color(0.9f, 0.9f, 0.9f, 0.9f); // white
				attackType = 1; // attack
			} else {
				// Empty squares further than about 31.6 units (squared 1000) are out of move
				// range; the line is drawn, then destroyed below and the target cleared.
				if((target.transform.position - transform.position).sqrMagnitude > 1000f) {
					okay = false;
				}
				c = new Color(0.9f, 0.9f, 0.0f, 0.9f); // yellow
				attackType = 2; // move
			}

			targetline.SetColors(c, c);
			targetline.renderer.material.color = c; // Color property only works for renderers(???)

			// Parenting and the name "line" let the next Target or AI call find and destroy this
			// line.
			lineobj.transform.parent = this.transform;
			lineobj.name = "line";

			if(!okay) {
				Destroy(lineobj);
				target = null;
			}
		} else {
			if(team == 1) {
				targetRotation = Quaternion.LookRotation(Vector3.forward);
			} else {
				targetRotation = Quaternion.LookRotation(Vector3.back);
			}
		}
	}

	// Computer/AI brain chooses a target square
	public void AI(int turn) {

		// cleanup all grids
		for(int j = 0; j < 16; j++) {
			for(int i = 0; i < 16; i++) {
				GameObject gridsquare = GameObject.Find("grid[" + i + "," + j + "]");
				if(gridsquare) {
					GridClick clickscript = (GridClick)gridsquare.GetComponent(typeof(GridClick));
					if(clickscript) {
						clickscript.Deselect();
					}
				}
			}
		}

		if(team != 1) {
			AIBrain(turn);
		}

		// copy old state to current
		history[turn + 1] = history[turn];
		qhistory[turn + 1] = qhistory[turn];

		Transform prevline = transform.FindChild("line");
		if(prevline) { Destroy(prevline.gameObject); }
	}

	public Laser Shoot(int turn) {
		if(!target) { return null; }
	
		if(attackType == 1) {
			GameObject laserobj = (GameObject)Instantiate(Resources.Load("Laser"), gameObject.transform.position, Quaternion.identity);
			Laser laser = (Laser)laserobj.GetComponent(typeof(Laser));

			laser.Begin(turn, transform.position, target.transform.position);

			target = null;
			qhistory[turn + 1] = targetRotation;

			return laser;

		}
		return null;
	}

	// move (not shoot)
	public void Move(int turn) {
		if(attackType == 2 && target) {
			GridClick clickscript = (GridClick)target.GetComponent(typeof(GridClick));
			if(clickscript.playingpiece == null) { // SANITY CHECK
				history[turn + 1] = target; // Next step in this piece's "history" is now "target"
				qhistory[turn + 1] = targetRotation;
			
			}
		}

		// all future history is erased
		for(int i = turn + 2; i <= 10; i++) {
			history[i] = null;
		}

	}

	// remove all future reference (double check for deadAt dangling references)
	public void CleanUpTimelines(int turn) {
		// 999 means the ship is never dead; deaths at or after this turn are forgotten.
		if(deadAt >= turn) {
			deadAt = 999; // haven't seen it die yet!
		}
	}

	public void HitByLaser(int turn, Laser laser) {
		// A hit in the same turn it died still runs, so deadAt stays at that turn.
		if(deadAt < turn) { return; } // dead already

		if(!laser.alive) { return; }

		deadAt = turn;

		// This ship was removed from play in the hit square
		GridClick clickscript = (GridClick)history[turn].GetComponent(typeof(GridClick));
		if(clickscript.playingpiece == gameObject) {
			clickscript.playingpiece = null;
		}
	}

	// Update is called once per frame
	void Update () {
		// Update rotation
		transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.05f);

		if(target) { Debug.DrawLine(transform.position, target.transform.position); }
	}

	void AIBrain(int turn) {
		// reset target
		target = null;

		if(deadAt < turn) { return; }

		// find grid square of nearest ship
		List<GameObject> grids = new List<GameObject>(GameObject.FindGameObjectsWithTag("Grid"));
		// Nearest grid squares first; squared distances give the same order without a square root.
		grids.Sort(delegate(GameObject g1, GameObject g2) {
					float d1 = (g1.transform.position - transform.position).sqrMagnitude;
					float d2 = (g2.transform.position - transform.position).sqrMagnitude;
					return d1.CompareTo(d2);
		});
		GameObject closeship = null;
		foreach(GameObject go in grids) {
			GridClick clickscript = (GridClick)go.GetComponent(typeof(GridClick));
			if(!clickscript.playingpiece) {
				continue;
			}

			Ship othership = (Ship)clickscript.playingpiece.GetComponent(typeof(Ship));
			if(othership.team != 1) {
				continue; // don't go after my own pieces
			}
			if(othership.deadAt <= turn) {
				continue; // destroyed
			}

			closeship = go;
			break;
		}

		if(closeship) {
			// A squared distance of 1000 is about 31.6 units, the same limit Target uses for
			// moves.
			if((closeship.transform.position - transform.position).sqrMagnitude < 1000f) { // greater than this, just go to target instead
				Target(closeship, false);
				return; // Found a target, so abort the below code
			}
		}

		// target randomly chosen point

		if(target == null) {
			Collider[] nearby = Physics.OverlapSphere(transform.position, 30f);
			int rnd;
			// Pseudo-random seed from the truncated position plus the turn, so the same ship at
			// the same square and turn always picks the same way. C# % keeps the sign, so this can
			// be negative, which is why Abs follows below.
			int pseudorand = (int)transform.position.x + (int)transform.position.y + (int)transform.position.z + turn;
			pseudorand = pseudorand % 255; // to limit the exponential growth that happens below!

			int limit = nearby.Length - 1;
			for(int x = 2; x <= 4; x++) {
				rnd = (int)(Mathf.Abs(Mathf.Pow(pseudorand, x)));

				// Tries squares 2 to 4 powers of the seed. With seed 10 and limit 7, x=2 gives
				// 100%7=2, x=3 gives 1000%7=6, x=4 gives 10000%7=4. Occupied or non-grid hits are
				// skipped; if all three miss, no target is set.
				int index = rnd % limit;
				index = Mathf.Abs(index);

				Collider found = nearby[index];

				if(found.gameObject.tag == "Grid") {
					GridClick clickscript = (GridClick)found.gameObject.GetComponent(typeof(GridClick));
					if(clickscript.playingpiece) {
						continue;
					}

					Target(found.gameObject, false); // intermediate target
					break;
				}
			}
		}
	}
}
