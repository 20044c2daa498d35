/*
 * Turns this object about its y axis by horizontal mouse motion while the middle button is held,
 * and pans it along its own x and z directions from the Horizontal and Vertical axes and, in full
 * screen, when the mouse touches a screen edge.
 */
using UnityEngine;

public class CamThetaScript : MonoBehaviour
{
		public float rotsens = 5f;
		public float transsens = 0.5f;

		void Start()
		{
		}

		void Update()
		{
				float rot = Input.GetAxisRaw ("Mouse X") * -rotsens;
				if (Input.GetMouseButton (2))
						transform.Rotate (new Vector3 (0, -rot, 0));

				if (Screen.fullScreen) {
						// Each edge is a 5-pixel band, and x and y are checked separately, so a
						// corner pans on both axes; screen y maps to local z.
						if (Input.mousePosition.x < 5)
								transform.localPosition += transform.TransformDirection (new Vector3 (-transsens, 0, 0));
						else if (Input.mousePosition.x > Screen.width - 5)
								transform.localPosition += transform.TransformDirection (new Vector3 (transsens, 0, 0));
						if (Input.mousePosition.y < 5)
								transform.localPosition += transform.TransformDirection (new Vector3 (0, 0, -transsens));
						else if (Input.mousePosition.y > Screen.height - 5)
								transform.localPosition += transform.TransformDirection (new Vector3 (0, 0, transsens));
				}

				transform.localPosition += transform.TransformDirection (transsens * new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical")));
		}
}
