/*
 * A single persistent instance caches the Chartboost more-apps page and shows it on any button
 * press. Start requests the cache and disables the component. The Chartboost event handlers set a
 * timer and re-enable the component, so Update calls Start again: one second after the page
 * finishes, five seconds after a failed load.
 */
using UnityEngine;

[System.Serializable]
public class MoreGames : MonoBehaviour {

	private float timer;

	[System.NonSerialized]
	static private MoreGames instance;
		
	static public void Show() {
		if( instance != null ) {
			instance.gameObject.SetActive(true);
		}
	}
	
	static public void Hide() {
		if( instance != null ) {
			instance.gameObject.SetActive(false);
		}
	}

	public void Awake() {
		if( instance == null ) {
			instance = this;
			DontDestroyOnLoad( this.gameObject );
			Hide();
  			ChartBoostAndroidManager.didFinishMoreAppsEvent += finishMoreApps;
  			ChartBoostAndroidManager.didFailToLoadMoreAppsEvent += failMoreApps;
		} else {
	        Destroy( this.gameObject );
		}
	}

	public void Start() {
		// Duplicates being destroyed skip the cache request but still disable themselves.
		if( instance == this )
  			ChartBoostAndroid.cacheMoreApps();
		this.enabled = false;
	}

	public void Update() {
		if( Time.time > timer ) {
			Start();
		}
	}

	public void OnDestroy() {
		if( instance == this ) {
			// Removes the handlers so the static events no longer point at the destroyed instance.
			ChartBoostAndroidManager.didFinishMoreAppsEvent -= finishMoreApps;
			ChartBoostAndroidManager.didFailToLoadMoreAppsEvent -= failMoreApps;
  		}
	}

	public void OnButton(OnMouseEvents mouseEvent) {
		ChartBoostAndroid.showMoreApps();
	}

	public void finishMoreApps( string status ) {
		timer = Time.time + 1;
		this.enabled = true;
	}

	public void failMoreApps() {
		timer = Time.time + 5;
		this.enabled = true;
	}
}
