/*
 * Keeps one copy of its object alive across scene loads by destroying it whenever another is
 * found, and restarts the attached audio after each level load if it has stopped.
 */
using UnityEngine;

[System.Serializable]
public class DestroyIfSimilarExist : MonoBehaviour {
		
	private bool initialized = false;
	
	public void Awake() {
		Object[] obj;

		if( !initialized ) {
			initialized = true;
			obj = FindObjectsOfType(typeof(DestroyIfSimilarExist));
			if( obj.Length > 1 )
		    	Destroy( this.gameObject );
		    else
				DontDestroyOnLoad( this.gameObject );
		}
	}
	
	public void OnLevelWasLoaded() {
		if( audio != null )
			if( !audio.isPlaying )
				audio.Play();
	}
}
