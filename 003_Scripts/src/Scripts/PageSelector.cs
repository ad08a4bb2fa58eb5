/*
 * Level selection screen. Awake makes sure level 1 is unlocked, jumps to the last used page and
 * locks buttons for three seconds. Start unlocks tiles from "1_N" star keys and shows the total of
 * "p1_N" points. Update slides between pages and toggles arrows. Picking an unlocked level spends
 * 2 from the Collector and starts a fade, and FadeEnd loads the current page's scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PageSelector : MonoBehaviour {

	public exSpriteFont total;
	public AudioClip clickSound;
	public GameObject nextButton;
	public GameObject prevButton;
	public PageControl[] pages;

	[System.NonSerialized]
	static public int currPage = 0;
	[System.NonSerialized]
	static public int MAX_PAGES = 3;
	[System.NonSerialized]
	static public int lastPage = 0;
	[System.NonSerialized]
	static private PageSelector instance;
	private Transform trans;

	public void Awake() {
		Vector3 v;
		
		instance = this;
		// Level 1 is always playable, because a 1_1 key with 0 stars is created on first run.
		if( !PlayerPrefs.HasKey("1_1") ) {
			PlayerPrefs.SetInt("1_1", 0);
			PlayerPrefs.Save();
		}
		trans = transform;
		v = trans.localPosition;
		// Places the strip straight at the page last used to pick a level, so returning from a
		// level shows that page without sliding.
		v.x = lastPage * -9.4f;
		trans.localPosition = v;
		BroadcastMessage("LockButtons", SendMessageOptions.DontRequireReceiver);
		StartCoroutine( enabler() );
	}
	
	public IEnumerator enabler() {
		Start();
		// Buttons stay locked for three seconds after the screen opens.
		yield return new WaitForSeconds(3);
		BroadcastMessage("UnlockButtons", SendMessageOptions.DontRequireReceiver);
	}

	public void Start() {
		int n;
		string key;
	
		Collector.Show();
		total.text = "Total: " + GetTotalPoints() + " pts";
		total.ForceUpdateMesh( total.meshFilter.sharedMesh );
		// Desbloquear los niveles si han sido ganados
		for( int i = 1; i <= pages.Length; i++ ) {
			for( int j = 1; j <= PageControl.MAX_LEVELS; j++ ) {
				// The global level number is MAX_LEVELS*(page-1)+j; for example, page 2, slot 4
				// gives key 1_13.
				key = "1_" + ((PageControl.MAX_LEVELS * (i - 1)) + j);
				if( PlayerPrefs.HasKey( key ) ) {
					// The key's presence marks the level unlocked, and its value is the star
					// count.
					n = PlayerPrefs.GetInt( key, 0 );
					pages[i-1].Unlock(j);
					pages[i-1].SetStars(j, n);
				}
			}
		}
	}
	
	/// <summary>
	/// Sums the per-level points under p1_ keys, using the same numbering as the unlock keys. It
	/// reads the instance set in Awake.
	/// </summary>
	static public int GetTotalPoints() {
		int total = 0;
		string key;
	
		total = 0;		
		for( int i = 1; i <= instance.pages.Length; i++ ) {
			for( int j = 1; j <= PageControl.MAX_LEVELS; j++ ) {
				key = "p1_" + ((PageControl.MAX_LEVELS * (i - 1)) + j);
				if( PlayerPrefs.HasKey( key ) )
					total += PlayerPrefs.GetInt( key, 0 );
			}
		}
		return total;
	}

	public void Update() {
		Vector3 v;
	
		if( (currPage == 0) ) {
			prevButton.SetActive(false);
		} else {
			if( (currPage == (pages.Length - 1)) ) {
				nextButton.SetActive(false);
			} else {
				prevButton.SetActive(true);
				nextButton.SetActive(true);
			}
		}
		v = trans.localPosition;
		v.x = currPage * -9.4f;
		// Eases the strip toward the current page's offset of -9.4 per page; for example, page 2
		// targets x = -18.8.
		trans.localPosition = Vector3.Slerp(trans.localPosition, v, 5 * Time.deltaTime);
		if( Input.GetKeyDown(KeyCode.Escape) )
			Application.LoadLevel( "menu" );
	}
	
	public void OnButton(OnMouseEvents mouseEvent) {
		string s;
		int level;
		string key;

		s = mouseEvent.id.ToLower();
		if( s.Equals("next") ) {
			if( currPage < (pages.Length - 1) ) {
				currPage++;
				AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
			}
		}
		else if( s.Equals("prev") ) {
			if( currPage > 0 ) {
				currPage--;
				AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
			}
		}
		else if( s.Equals("back") ) {
			InterstitialControl.ShowAd();
			Application.LoadLevel( "menu" );
		}
		else {
			// Any other id is read as a level number, and int.Parse throws if it is not numeric.
			level = int.Parse( mouseEvent.id );
			key = "1_" + level;
			// The && order means nothing is spent on a locked level.
			if( PlayerPrefs.HasKey(key) && Collector.Spend( 2 ) ) {
				if( clickSound != null )
					AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
				PageControl.levelNumber = level;
				// BroadcastMessage reaches this object and its children. A FadeControl among them
				// sends FadeEnd upward when its fade finishes, which triggers the scene load
				// below.
				BroadcastMessage("FadeON", true, SendMessageOptions.DontRequireReceiver);
				lastPage = currPage;
			}
		}
	}
	
	public void FadeEnd() {
		Camera cam;
		
		Collector.Hide();
		cam = Camera.main;
		// Culling nothing and untagging blank this camera and stop it being Camera.main.
		// DestroyOnLoad lets a DontDestroyMe on it remove it after the next load.
		cam.cullingMask = 0;
		cam.tag = "Untagged";		
		if( cam.audio != null )
			cam.audio.Stop();
		cam.gameObject.SendMessage("DestroyOnLoad", SendMessageOptions.DontRequireReceiver);
		Application.LoadLevel( pages[currPage].sceneName );
	}
}
