using UnityEngine;

public class Gridfade : MonoBehaviour {

		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
				Color colour=renderer.material.color;
				// Alpha pulses between 0.2 and 0.4 on real time, so timeScale does not affect it.
				colour.a=(.2f+.2f*Mathf.Pow(Mathf.Sin(Time.realtimeSinceStartup),2f));
				renderer.material.color=colour;
		}
}
