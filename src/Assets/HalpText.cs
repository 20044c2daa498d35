/*
 * Dims the Directional light while help is shown. The first left click sets the light back to .5,
 * destroys every object tagged Gui, and then destroys this object.
 */
using UnityEngine;

public class HalpText : MonoBehaviour {

	// Use this for initialization
	void Start () {
				GameObject dirlight=GameObject.Find("Directional light");
				if(dirlight)
					dirlight.light.intensity=.2f;
	}
	
	// Update is called once per frame
	void Update () {
				if(Input.GetMouseButtonDown(0))
				{
						GameObject dirlight=GameObject.Find("Directional light");
						if(dirlight)
							dirlight.light.intensity=.5f;


						GameObject[] guis=GameObject.FindGameObjectsWithTag("Gui");
						foreach(GameObject g in guis)
							Destroy(g);
						
						Destroy(this.gameObject);
		
				}
	}
}
