/*
 * One page of level tiles, mapping 1-based level numbers to levels entries. It also holds the
 * static levels-per-page count and the chosen level number.
 */
using UnityEngine;

[System.Serializable]
public class PageControl : MonoBehaviour {
	
	public string sceneName;
	public LevelControl[] levels;

	[System.NonSerialized]
	static public int levelNumber;
	[System.NonSerialized]
	static public int MAX_LEVELS = 9;

	public void Unlock( int level ) {
		// level is 1-based: level 1 maps to levels[0].
		levels[level - 1].Unlock();
	}

	public void SetStars( int level, int quantity ) {
		levels[level - 1].SetStars(quantity);
	}
}
