/*
 * Keeps one Music object alive across scene loads: the first instance stays, and any later
 * instance destroys itself in Awake.
 */
using UnityEngine;

public class Music : MonoBehaviour {
		static Music instance = null;
		public static Music Instance
		{
				get {return instance;}
		}
		void Awake() {
				if (instance != null && instance != this)
				{
						Destroy(gameObject);
						return;
				}
				else 
				{
						instance = this;
				}
				DontDestroyOnLoad(gameObject);	
		}
}
