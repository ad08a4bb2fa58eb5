/*
 * A single persistent instance exposes leaderboard IDs by index and shows or hides its first child
 * sprite. Three seconds after startup it loads the Heyzap library. After that, presses on a button
 * with id heyzap prompt a check-in.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HeyZapControl : MonoBehaviour {

	public string appID = "YOUR_HEYZAP_APP_ID";
	public string URLScheme = "montecarlo";
	public string[] leaderboards;

	[System.NonSerialized]
	static private bool initialized = false;
	private GameObject obj;
	[System.NonSerialized]
	static private HeyZapControl instance;

	/// <summary>
	/// Returns null when no instance exists or when the index is at or past the end of
	/// leaderboards.
	/// </summary>
	static public string GetLeaderboardID(int index) {
		string s = null;
		
		s = null;
		if( instance != null )
			if( index < instance.leaderboards.Length )
				s = instance.leaderboards[index];
			else
				Debug.Log( "Leaderboard not found" );
		return s;
	}
	
	static public void Show() {
		if( instance != null ) {
			instance.obj.SetActive(true);
		}
	}
	
	static public void Hide() {
		if( instance != null ) {
			instance.obj.SetActive(false);
		}
	}

	public void Awake() {
		exSprite spr = null;
	
		if( instance == null ) {
			instance = this;

			// The first child exSprite becomes obj, the object that Show and Hide toggle.
			spr = instance.GetComponentInChildren( typeof(exSprite) ) as exSprite;
			obj = spr.gameObject;
			DontDestroyOnLoad( this.gameObject );
			Hide();
			StartCoroutine(initialize());
		} else {
	        Destroy( this.gameObject );
		}
	}

	public void OnButton(OnMouseEvents mouseEvent) {
		// initialized is static and set only after the delayed load, so earlier presses do
		// nothing.
		if( mouseEvent.id.ToLower().Equals("heyzap") && initialized ) {
			HeyzapLib.promptCheckin();
		}
	}

	public IEnumerator initialize() {
		// Lo hago esperar a que la aplicación cargue todo
		yield return new WaitForSeconds(3);
		HeyzapLib.load(false);
		initialized = true;
	}
}
