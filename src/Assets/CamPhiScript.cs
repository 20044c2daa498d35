/*
 * Tilts this object about its x axis by vertical mouse motion while the middle button is held.
 */
using UnityEngine;

public class CamPhiScript : MonoBehaviour
{
		public float sens = 5f;

		void Start()
		{
		}

		void Update()
		{
				float rot = Input.GetAxisRaw ("Mouse Y") * sens;
				if (Input.GetMouseButton (2))
						transform.Rotate (new Vector3 (-rot, 0, 0));
		}
}
