/*
 * While the right button is held, rotates this object by mouse motion and moves it onto a circle
 * of radius 2 around the world origin in the xz plane.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
		float theta, phi;

		void Start()
		{
				phi = 0;

				theta = -1.5707963f;
		}

		void Update()
		{
				float hrot = Input.GetAxisRaw ("Mouse X") * 5f;
				float vrot = Input.GetAxisRaw ("Mouse Y") * 5f;
				if (Input.GetMouseButton (1)) {

						transform.Rotate (new Vector3 (0, -hrot, 0));
						transform.Rotate (new Vector3 (-vrot, 0, 0));

						theta += Mathf.Deg2Rad * hrot;
						phi += Mathf.Deg2Rad * vrot;

						if (phi > 360f)
								phi = 360f;
						if (phi < 0)
								phi = 0;
						theta %= 360f;

						// Only theta sets the position; at the starting theta of -pi/2 the object
						// sits at about (0, 0, -2).
						transform.position = new Vector3 (2f * Mathf.Cos (theta), 0, 2f * Mathf.Sin (theta));
				}
		}
}
