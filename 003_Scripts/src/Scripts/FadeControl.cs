/*
 * Fades the material of the first child renderer toward opaque or transparent in fadeColor. At
 * zero alpha it hides the renderer, and when a fade ends it sends FadeEnd upward.
 */
using UnityEngine;

[System.Serializable]
public class FadeControl : MonoBehaviour {
		
	public Color fadeColor;
	public float damping = 1.0f;
	private Renderer render;
	private Material mat;
	private float lerp;
	private float alpha;
	private bool fading = false;
	
	public void Awake() {
		render = GetComponentInChildren( typeof(Renderer) ) as Renderer;
		if( render != null )
			mat = render.material;
	}

	public void Update() {
		float dif = 0;
	
		if( fading ) {
			if( mat != null ) {
				// The factor 5*damping*deltaTime eases lerp toward alpha. Once lerp is within 0.1
				// of the target it snaps there and the fade ends.
				lerp = Mathf.Lerp( lerp, alpha, 5 * damping * Time.deltaTime );
				dif = lerp - alpha;
				if( dif > -0.1f && dif < 0.1f ) {
					lerp = alpha;
					fading = false;
					if( alpha == 0 && render != null )
						render.enabled = false;
					SendMessageUpwards("FadeEnd", SendMessageOptions.DontRequireReceiver );
				}
				// The color is rebuilt from fadeColor each frame with only alpha replaced, so the
				// alpha in fadeColor itself has no effect.
				mat.color = fadeColor;
				Color c = mat.color;
				c.a = lerp;
				mat.color = c;
			}
		}
	}

	public void FadeON(bool animated) {
		alpha = 1;
		fading = true;
		if( render != null )
			render.enabled = true;
		// Without animation lerp jumps to the target, so the next Update ends the fade at once.
		if( !animated )
			lerp = alpha;
	}

	public void FadeOFF(bool animated) {
		alpha = 0;
		fading = true;
		if( render != null )
			render.enabled = true;
		if( !animated )
			lerp = alpha;
	}

}
