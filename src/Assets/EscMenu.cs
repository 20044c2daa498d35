using UnityEngine;

public class EscMenu : MonoBehaviour {

		// Use this for initialization
		void Start () {
				// Every child must carry a GUIText, and all of them start hidden.
				foreach(Transform child in transform) 
				{
						child.gameObject.guiText.enabled = false;
				}
		}
	
		// Update is called once per frame
		void Update () {
			if (Input.GetKeyDown(KeyCode.Escape)){
				  Debug.Log("Escape");
				  foreach(Transform child in transform) 
				{
						// Each child is flipped individually, so they stay in step only because
						// all of them start hidden.
						child.gameObject.guiText.enabled = !child.gameObject.guiText.enabled;
				}
			}
		}
}
