/*
 * Central sound and particle handler, reached through SendMessageUpwards by name. playSound plays
 * one-shot clips at the origin at half volume. For some sounds it starts a lockout timer that
 * Update counts down, so splash and swim sounds don't stack. tipoPart must be sent before
 * crearParticulas, because the second call uses the type that the first one stored.
 */
using UnityEngine;
[System.Serializable]
public class sonidosGame : MonoBehaviour
{
    public AudioClip starSound;
    public AudioClip birdSound1;
    public AudioClip birdSound2;
    public AudioClip fishSound;
    public AudioClip biteSound;
    public AudioClip jumpSplash;
    public AudioClip downSplash;
    public AudioClip nadando;
    public GameObject particulaAves;
    public GameObject particulaPeces;
    public GameObject particulaStar;
    public GameObject particulamina;
    
    /// <summary>
    /// While true, downSplash and nadando are skipped; only jumpSplash plays regardless and
    /// restarts the lockout.
    /// </summary>
    private bool reproduciendo = false;
    private float contando = 0;
    
    private TipeItem tipoParticula;
    
    public void playSound(string tipo)
    {
        // Strings that match no case play nothing.
        switch (tipo) {
	        case "bite":
	            AudioSource.PlayClipAtPoint(biteSound, Vector3.zero, 0.5f);
	            break;
	        case "biteStar":
	            AudioSource.PlayClipAtPoint(starSound, Vector3.zero, 0.5f);
	            break;
	        case "biteBird":
	            // Picks one of the two bird clips at even odds, then always adds the bite clip on
	            // top.
	            if(Random.value>0.5f)
	                AudioSource.PlayClipAtPoint(birdSound1, Vector3.zero, 0.5f);
	            else
	                AudioSource.PlayClipAtPoint(birdSound2, Vector3.zero, 0.5f);
	           
	            AudioSource.PlayClipAtPoint(biteSound, Vector3.zero, 0.5f);
	            break;
	        case "biteFish":
	            AudioSource.PlayClipAtPoint(fishSound, Vector3.zero, 0.5f);
	            break;
	        case "jumpSplash":
	            AudioSource.PlayClipAtPoint(jumpSplash, Vector3.zero, 0.5f);
	            // Locks other splashes for 1 second, so a landing splash 0.5 seconds after a jump
	            // is skipped.
	            contando = 1;
	            reproduciendo = true;
	            break;
	        case "downSplash":
	            if(!reproduciendo)
	            {
	                AudioSource.PlayClipAtPoint(downSplash, Vector3.zero, 0.5f);
	                // Lockout lengths differ per sound: 0.8 seconds for the landing splash and 1.5
	                // seconds for swimming.
	                contando = 0.8f;
	                reproduciendo = true;
	            }
	            break;
	        case "nadando":
	            if(!reproduciendo)
	            {
	                AudioSource.PlayClipAtPoint(nadando, Vector3.zero, 0.5f);
	                contando = 1.5f;
	                reproduciendo = true;
	            }
	            break;
        }
    }
    /// <summary>
    /// Only stores the type; nothing is spawned until crearParticulas is called.
    /// </summary>
    public void tipoPart(TipeItem tipo) {
        tipoParticula = tipo;
    }
    public void crearParticulas(Vector3 posicion)
    {
        // If the stored type matches none of the four cases, nothing is created.
        switch (tipoParticula) {
	        case TipeItem.aves:
	            Instantiate(particulaAves, posicion, transform.rotation);
	            break;
	        case TipeItem.peces:
	            Instantiate(particulaPeces, posicion, transform.rotation);
	            break;
	        case TipeItem.star:
	            Instantiate(particulaStar, posicion, transform.rotation);
	            break;
	        case TipeItem.mina:
	            Instantiate(particulamina, posicion, transform.rotation);
	            break;
        }
    }
    // Se encarga de calcular el tiempo que debe estar en false
    // el reproducir y al pasar el tiempo lo vuelve a prender
    // para que pueda reproducir sonido de nuevo.
    public void Update()
    {
        if(reproduciendo)
        {
            // contando falls one unit per second; once it goes below zero, the lockout ends on
            // that frame.
            contando -= 1 * Time.deltaTime;
            if(contando <0)
                reproduciendo=false;
        }
    }
}
