/*
 * Shows the first N star objects, where N is controlTargets.starsCollected, and updates only when
 * that count changes.
 */
using UnityEngine;

[System.Serializable]
public class StarsControl : MonoBehaviour {

	public GameObject[] stars;
	private int lastCount;

	public StarsControl() {
		// Starting at -1 forces a refresh on the first Update for any non-negative count.
		lastCount = -1;
	}

	public void Update() {
		int len;
	
		if( controlTargets.starsCollected != lastCount ) {
			lastCount = controlTargets.starsCollected;
			len = stars.Length;
			for( int i = 0; i < len; i++ )
				stars[i].SetActive( i < lastCount );
		}
	}
}
