/*
 * Keeps one persistent instance, which publishes its inspector leaderboard name through the static
 * LeaderboardID and signs the local user into the platform social service. After a failed sign-in
 * it retries five seconds later.
 */
using UnityEngine;

[System.Serializable]
public class GameCenter : MonoBehaviour {
		
	public string Leaderboard;
	[System.NonSerialized]
	static public string LeaderboardID;
	[System.NonSerialized]
	static private GameCenter instance;
	private float nextCheck = 0;
		
	public void Awake() {
		if( instance == null ) {
			instance = this;
			LeaderboardID = Leaderboard;
			DontDestroyOnLoad( this.gameObject );
		} else {
	        Destroy( this.gameObject );
		}
	}

	public void Update() {
		if( Time.time > nextCheck ) {
			// Disabling the component stops Update from starting another sign-in while the
			// callback is pending; login re-enables it only on failure.
			this.enabled = false;
			Social.localUser.Authenticate( login ); //(bool success)
		}
	}
	
	public void login( bool success ) {
		string txt = null;
		
		if (success) {
			Debug.Log ("Authentication successful");
			txt = "Username: " + Social.localUser.userName 
				+ "\nUser ID: " + Social.localUser.id
				+ "\nIsUnderage: " + Social.localUser.underage;
				
			Debug.Log(txt);			
		}
		else {
			Debug.Log ("Authentication failed");
			nextCheck = Time.time + 5;
			this.enabled = true;
		}
	}
}
