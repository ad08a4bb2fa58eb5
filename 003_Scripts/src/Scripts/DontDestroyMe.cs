/*
 * Keeps its object across scene loads until DestroyOnLoad is called; the next level load then
 * destroys it.
 */
using UnityEngine;

[System.Serializable]
public class DontDestroyMe : MonoBehaviour {
		
	private bool destroyme = false;
	
	public void Awake() {
		DontDestroyOnLoad(this.gameObject);
	}
	
	public void OnLevelWasLoaded() {
		if( destroyme ) {
			Destroy(this.gameObject);
		}
	}

	public void DestroyOnLoad() {
		destroyme = true;
	}
}
