using UnityEngine;

// Un boton: al hacerle click envia OnButton hacia arriba con el mismo boton,
// salvo que los botones esten deshabilitados (MenuControl) o bloqueados (PageSelector).
[System.Serializable]
public class OnMouseEvents : MonoBehaviour {

	public string id;

	private bool disabled = false;
	private bool locked = false;

	public void OnMouseUpAsButton() {
		if( !disabled && !locked )
			SendMessageUpwards("OnButton", this, SendMessageOptions.DontRequireReceiver);
	}

	public void DisableButtons() {
		disabled = true;
	}

	public void EnableButtons() {
		disabled = false;
	}

	public void LockButtons() {
		locked = true;
	}

	public void UnlockButtons() {
		locked = false;
	}
}
