/*
 * Removes its own GameObject on Awake when the destroy flag is set.
 */
using UnityEngine;

[System.Serializable]
public class DestroyMe : MonoBehaviour {
		
	public bool destroy = true;
	
	public void Awake() {
		if( destroy ) {
			Destroy(this.gameObject);
		}
	}
}
