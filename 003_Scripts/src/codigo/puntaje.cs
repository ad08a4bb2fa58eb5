/*
 * Keeps the run's shared score state in static fields that other scripts read. It resets at Start,
 * shows points on a sprite font, and shows the result screen once w drops to zero. It then stores
 * and submits a new best score one time.
 */
using UnityEngine;

[System.Serializable]
public class puntaje : MonoBehaviour
{
    public GameObject resultado;
    /// <summary>
    /// Reset to MAX_POINTS at Start and capped there each frame; mousePlayer only lets the player
    /// jump while it is above zero.
    /// </summary>
    public static int w;
    public static int comida;
    private exSpriteFont sprite;
    private float cantidadNecesaria;
    private float puntajeActual = 10;
    
    public static float meters;
    
    private bool submit = false;
    
    private readonly float MAX_POINTS = 500;

    public void Start() 
    { 
        w = (int)MAX_POINTS;
        comida = 0;
        meters = 0;
        sprite = GetComponent<exSpriteFont>();
    }
    
    public void Update()
    {
        int maxInt;
        int meterInt;
        string scoreTxt;
        
        
        // Caps w at 500, since other scripts may raise it past the limit between frames.
        if(w > MAX_POINTS) w = (int)MAX_POINTS;
               
        // Verifica si el player deberia mostrar el resultado del player perdio.
        if (!resultado.active && w <= 0) {
            w = 0;    
            resultado.SetActiveRecursively(true);
        }

        // Points only grow while the result screen is hidden: at 0.5 per second, 30 seconds gives
        // meters 15, shown as "15 pts".
        if (!resultado.active) {
        	//puntaje en pantalla
        	meters += 0.5f * Time.deltaTime;
			
			meterInt = (int)meters;
        	
        	sprite.text = meterInt + " pts";
            sprite.ForceUpdateMesh(sprite.meshFilter.sharedMesh);
        }
        else if (!submit) {
        	submit = true;

			meterInt = (int)meters;
        	// Best score is stored per level under a key such as "p1_3" for level 3; it is only
        	// overwritten when the new run is higher.
        	scoreTxt = "p1_" + PageControl.levelNumber;
        	maxInt = PlayerPrefs.GetInt(scoreTxt, 0);
        	
        	if (meterInt > maxInt) {
        		maxInt = meterInt;
        		PlayerPrefs.SetInt(scoreTxt, maxInt);
        		PlayerPrefs.Save();
        		
        		meterInt = PageSelector.GetTotalPoints();
        		HeyzapLib.submitScore(meterInt.ToString(), meterInt + " pts", HeyZapControl.GetLeaderboardID(0));
        		InterstitialControl.ShowDoubleAd(4);
        	}
        }
        
        
        // puntajeActual starts at 10 while comida starts at 0, so the first frame always
        // recomputes; area 2 gives cantidadNecesaria 30.
        if (puntajeActual != comida) {
            puntajeActual = comida;
            
            //modifica el tamanio de la barra de acuerdo al area en la que esta
            cantidadNecesaria = (controlCamara.area +1) * 10;
        }
    }
    
    public void ScoreReported(bool success) {
    }
}
