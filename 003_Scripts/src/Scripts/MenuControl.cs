/*
 * Main menu. On start it resets the static marea values, shows the collector, Heyzap and
 * more-games widgets, and shows a double ad once per run. Buttons start the game, open
 * leaderboards, toggle the stars panel, or begin a store purchase whose callback credits the
 * chosen gold amount.
 */
using UnityEngine;

[System.Serializable]
public class MenuControl : MonoBehaviour {

	public AudioClip wrongSound;
	public AudioClip touchSound;
	public Transform playButton;
	public exViewportPosition starsPanel;

	private bool show;
	private int amount = 0;

	/// <summary>
	/// Static, so the double ad appears only on the first menu start of the run.
	/// </summary>
	[System.NonSerialized]
	static private bool initialAds = false;

	public void Start() {
		marea.mareNivel = 0;
		marea.fondosNivel = 0;
		marea.crearOlas = false;
		
		starsPanel.x = 1.4f;
		Collector.Show();
		HeyZapControl.Show();
		MoreGames.Show();
		if( !initialAds ) {
			initialAds = true;
			InterstitialControl.ShowDoubleAd();
		}
	}

	public void Update() {
		float x;
	
		x = show ? 1 : 1.4f;
		// Slides the stars panel's viewport x between 1.4 when hidden and 1 when shown.
		starsPanel.x = Mathf.Lerp( starsPanel.x, x,  5 * Time.deltaTime );
		
		if( Input.GetKeyDown(KeyCode.Escape) )
			Application.Quit();
	}

	/// <summary>
	/// Alert callback that gets the pressed button's label; only OK opens the stars panel.
	/// </summary>
	public void alertClicked( string button ) {
	    if( button.Equals("OK") )
	    	show = true;
	}

	public void OnButton(OnMouseEvents mouseEvent) {
		string s;
		GoldInfo gold = null;
		
		s = mouseEvent.id.ToLower();
		AudioSource.PlayClipAtPoint(touchSound, Vector3.zero);
		if( s.Equals("play") ) {
			BroadcastMessage("DisableButtons", SendMessageOptions.DontRequireReceiver);
			play();
		}
		else if( s.Equals("ranking") ) {
	 		HeyzapLib.showLeaderboards();
			InterstitialControl.ShowNoiAd(1);
		}
		else if( s.Equals("stars") )
			show = !show;
		else if( s.Equals("purchase") ) {
			gold = mouseEvent.transform.parent.GetComponent( typeof(GoldInfo) ) as GoldInfo;
			if( gold != null ) {
				// Stored so purchaseSuccess can credit it, since the store callback passes only a
				// state.
				amount = gold.amount;
				BroadcastMessage("DisableButtons", SendMessageOptions.DontRequireReceiver);
				StoreControl.Purchase( gold.productName, purchaseSuccess );
			}
		}
	}
	
	/// <summary>
	/// SUCCESS credits the stored amount and clears it, and END re-enables buttons and shows an ad.
	/// Any other state does nothing.
	/// </summary>
	public void purchaseSuccess( int state ) {
		if( state == StoreControl.SUCCESS ) {
			Collector.Add( amount );
			amount = 0;
		} else if( state == StoreControl.END ) {
			BroadcastMessage("EnableButtons", SendMessageOptions.DontRequireReceiver);
			InterstitialControl.ShowAd();
		}
	}

	public void play() {
		HeyZapControl.Hide();
		MoreGames.Hide();
		Application.LoadLevel("levels");
	}
}
