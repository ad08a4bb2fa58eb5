/*
 * Scrolls the renderer's main texture offset each frame along x, y or both, by damping times
 * deltaTime per frame.
 */
using UnityEngine;

[System.Serializable]
public class ShiftTexture : MonoBehaviour {
  
	public ScrollDirection direction;
	public bool reverse;
	public float damping = 1;

	private Material mat;

	public void Start() {
		Renderer rend = GetComponent(typeof(Renderer)) as Renderer;
		mat = rend.material;
	}

	public void Update() {
		float offset;
		Vector2 v;
	
		if( mat != null ) {
			// For example, damping 1 at 60 fps shifts the offset by about 0.0167 per frame, a full
			// texture repeat each second.
			offset = damping * Time.deltaTime;
			switch( direction ) {
				case ScrollDirection.LeftToRight:
					v = mat.mainTextureOffset;
					v.x = v.x - offset;
					mat.mainTextureOffset = v;
					break;
				case ScrollDirection.DownToUp:
					v = mat.mainTextureOffset;
					v.y = v.y - offset;
					mat.mainTextureOffset = v;
					break;
				case ScrollDirection.LeftToRightAndDownToUp:
					v = mat.mainTextureOffset;
					v.x = v.x - offset;
					mat.mainTextureOffset = v;
					v = mat.mainTextureOffset;
					v.y = v.y - offset;
					mat.mainTextureOffset = v;
					break;
			}
		}
	}
}
