/*
 * Persistent splash overlay that waits delay seconds and loads the named scene. It keeps drawing
 * its full-screen texture for three more seconds, then slides it off the top and destroys itself
 * three seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadScene : MonoBehaviour {

	public Texture2D texture;
	public int delay;
	public string scene;
	
	private bool pullUp = false;
	private float offsetY = 0;

	public void Start() {
		DontDestroyOnLoad( this.gameObject );
		StartCoroutine( changeScene() );
	}

	public IEnumerator changeScene() {
		yield return new WaitForSeconds( delay );
		Application.LoadLevel( scene );
		// Waits frame by frame until the load completes before the timers start.
		while( Application.isLoadingLevel )
			yield return null;
		yield return new WaitForSeconds( 3 );
		pullUp = true;
		yield return new WaitForSeconds( 3 );
		
		Destroy( this.gameObject );
	}

	public void OnGUI() {
		Rect r;

		if( texture != null ) {
			GUI.depth = 999;
			r = new Rect( 0, offsetY, Screen.width, Screen.height );
			GUI.DrawTexture( r, texture );
			// Eases offsetY toward -Screen.height, which moves the texture up until it is off
			// screen.
			if( pullUp )
				offsetY = Mathf.Lerp( offsetY, -Screen.height, 5 * Time.deltaTime );
		}
	}
}
