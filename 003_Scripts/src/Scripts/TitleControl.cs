/*
 * Sways each title font's horizontal shear between -0.2 and 0.2, following the cosine of elapsed
 * time.
 */
using UnityEngine;

[System.Serializable]
public class TitleControl : MonoBehaviour {
	
	public exSpriteFont[] fonts;

	public void Start() {
	}

	public void Update() {
		float angle;
		int len;
	
		angle = Mathf.Cos( Time.time );
		len = fonts.Length;
		for( int i = 0; i < len; i++ )
			fonts[i].shear = new Vector2(angle * 0.2f, 0);
	}
}
