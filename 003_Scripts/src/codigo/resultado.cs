/*
 * Drives the result screen. Start caches its sprite fonts and publishes the component as the
 * static instance. Update then rewrites the title whenever titutoloText changes, for example
 * through SetTitle, and blanks the body text. Every 5 seconds it sends OnButton("level") up the
 * hierarchy.
 */
using UnityEngine;
[System.Serializable]
public class resultado : MonoBehaviour
{
    public GameObject tituloEx2D;
    public GameObject textoEx2D;
    public GameObject botonEx2D;
    public GameObject botonId;
    private exSpriteFont titulo;
    private exSpriteFont texto;
    private exSpriteFont boton;
    private OnMouseEvents mouseEvento;
    
    public string titutoloText = "You Loose";
    public string textoText = "Puntaje";
    public string botonText = "Siguiente";
    
    public float time = 5;
    
    public static resultado instance;

    public void Start()
    {
        titulo = tituloEx2D.GetComponent<exSpriteFont>();
        texto = textoEx2D.GetComponent<exSpriteFont>();
        // Setting instance here is what lets isVisible answer true; before this Start runs, it
        // returns false.
        instance = this;
    }
    
    public void SetTitle(string title) {
    	titutoloText = title;
    }
    
    /// <summary>
    /// mousePlayer calls this to stop pulling toward the player while the result screen is up.
    /// </summary>
    public static bool isVisible() {
    	return instance != null && instance.enabled;
    }
    
    public void Update()
    {
        // Asigna los textos y mete nuevamente el texto a la textura 
        // para que se genere.
        if(titulo.text != titutoloText)
        {
            titulo.text = titutoloText;
            titulo.ForceUpdateMesh(titulo.meshFilter.sharedMesh);
            
            texto.text = string.Empty;
            texto.ForceUpdateMesh(texto.meshFilter.sharedMesh);
        }
        
        // Counts down from time; after 5 seconds it resets to 5 and asks for the level button
        // again.
        time -= Time.deltaTime;
        if (time < 0) {
        	time = 5;
            SendMessageUpwards("OnButton", "level" ,SendMessageOptions.DontRequireReceiver);
        }
    }
}
