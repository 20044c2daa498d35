using UnityEngine;

public class CamZoom : MonoBehaviour
{
		public float sens = 8f;

		// Use this for initialization
		void Start()
		{
	
		}
	
		// Update is called once per frame
		void Update()
		{
				// Zoom keeps z roughly between -160 and -10, but a step of sens can overshoot by
				// up to one step.
				if (transform.localPosition.z > -160 && Input.GetAxis ("Mouse ScrollWheel") < 0)
						transform.localPosition += new Vector3 (0, 0, -sens);
				if (transform.localPosition.z < -10 && Input.GetAxis ("Mouse ScrollWheel") > 0) {
						transform.localPosition += new Vector3 (0, 0, sens);
				}
		}
}
