/*
 * Sets the sibling exSpriteFont's text to the entry matching the device language, falling back to
 * an English entry, then disables itself.
 */
using UnityEngine;

[System.Serializable]
public class LanguageValue {
	public SystemLanguage language;
	public string text;
}

[System.Serializable]
public class LocalizedLabel : MonoBehaviour {
	public LanguageValue[] languages;
	
	public void Awake() {
		int len = 0;
		SystemLanguage lang = SystemLanguage.English;
		exSpriteFont component = null;
		string txt = null;
	
		component = this.GetComponent( typeof(exSpriteFont) ) as exSpriteFont;
		if( component != null ) {
			lang = Application.systemLanguage;
	
			len = languages.Length;
			// Example: on a French device with English and Spanish entries, the text is the
			// English one. With no match and no English entry, the text becomes null.
			for(int i = 0; i < len; i++ ) {
				if( languages[i].language == SystemLanguage.English ) // por defecto, si no encuentra el idioma
					txt = languages[i].text;
				if( languages[i].language != lang )
					continue;
				txt = languages[i].text;
				break;
			}
			component.text = txt;
		}
		this.enabled = false;
	}
}
