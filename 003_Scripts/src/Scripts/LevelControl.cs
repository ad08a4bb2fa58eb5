/*
 * Level-select tile that hides its lock sprite, then lights the first quantity stars by swapping
 * in the atlas sprite named Icon, tinted white.
 */
using UnityEngine;

[System.Serializable]
public class LevelControl : MonoBehaviour {
	
	public exSprite locked;
	public exSprite[] stars;

	public void Unlock() {
		locked.gameObject.SetActive( false );
	}

	public void SetStars( int quantity ) {
		exAtlas atlas;
		int indx;
	
		// Every star takes the first star's atlas. quantity must not exceed stars.Length.
		atlas = stars[0].atlas;
		indx = atlas.GetIndexByName("Icon");
		for( int i = 0; i < quantity; i++ ) {
			stars[i].SetSprite(atlas, indx, false);
			stars[i].color = Color.white;
			stars[i].ForceUpdateMesh( stars[i].meshFilter.sharedMesh );
		}
	}
}
