using UnityEngine;

//el player rebota en el objeto
[System.Serializable]
public class rebotarPlayer : MonoBehaviour
{
    /// <summary>
    /// Bouncing surface. It copies tipo onto the player's mousePlayer and pushes the player up, or
    /// back toward positionPlayer when its regresarPosicion is returning. The player needs both
    /// components.
    /// </summary>
    public ItemType tipo;
    public Transform positionPlayer;
    private float fuerzaX = 400;
    private float fuerzay = 10;
    private float dist;
    private regresarPosicion propiedades;
    private mousePlayer propiedades2;
    public float fuerza1 = 400;
    public float fuerza2 = 465;
    public float fuerza3 = 1000;
    public void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "player")
        {
            propiedades = (regresarPosicion) collision.gameObject.GetComponent(typeof(regresarPosicion));
            propiedades2 = (mousePlayer) collision.gameObject.GetComponent(typeof(mousePlayer));
            
            float magnitude = collision.rigidbody.velocity.magnitude;

            dist = Vector3.Distance(collision.gameObject.transform.position,positionPlayer.position);
            
            // Un estado en el que esté el player y al entrar
            // todavia no se termine de regresar, simplemente
            // se envia hacia el cielo. Para que no hayan
            // cosas de animaciones extrañas.
            // El problema es que Joint.addForce va en contra del
            // player, o sea Updload versus arriba del player, entonces
            // en este codigo se detecta si esta volviendo al centro
            // o si ya estaba volviendo al centro.
            propiedades2.tipo = tipo;
            // On entry, a player that is not returning gets 200 straight up. Otherwise it gets
            // dist*5 on x toward positionPlayer, fuerza2 up and fuerza3 on z, and the flag is
            // cleared so this fires once.
            if(!propiedades.regresando)
                collision.gameObject.rigidbody.AddForce(Vector3.up*200);
            else
            {
               if(propiedades.transform.position.x < propiedades.positionPlayer.position.x)
                {
                   collision.gameObject.rigidbody.AddForce(new Vector3(dist*5, fuerza2,fuerza3));
				   propiedades.regresando = false;
				}else{
				   collision.gameObject.rigidbody.AddForce(new Vector3(-dist*5, fuerza2,fuerza3));
				   propiedades.regresando = false;
				}
			}
        }
    }
    public void OnCollisionStay(Collision collision)
    {
        if(collision.gameObject.tag == "player")
        {
            propiedades = (regresarPosicion) collision.gameObject.GetComponent(typeof(regresarPosicion));
            propiedades2 = (mousePlayer) collision.gameObject.GetComponent(typeof(mousePlayer));

            float magnitude = collision.rigidbody.velocity.magnitude;
        	
            dist = Vector3.Distance(collision.gameObject.transform.position,positionPlayer.position);
            
            // Returning starts when the player is over 30 from the anchor and slower than 30. The
            // same frame applies the return push and clears the flag; at dist 40 the x push is
            // 200.
            if(dist > 30 &&  magnitude < 30){
                // aca es donde la velocidad comienza a disminuir
                // cuando ya no tiene balance y comienza a regresar al centro
                propiedades.regresando = true;
            }
            propiedades2.tipo = tipo;
            // Without returning, each contact frame pushes up by fuerza3, much stronger than the
            // 200 on entry.
            if(!propiedades.regresando)
                collision.gameObject.rigidbody.AddForce(Vector3.up*fuerza3);
            else
            {
                // Esto es como decir, "si el player es mayor o menor que el player en la posicion sost, hay que
                // invertir el ajuste.
               if(propiedades.transform.position.x < propiedades.positionPlayer.position.x)
                {
                   collision.gameObject.rigidbody.AddForce(new Vector3(dist*5, fuerza2,fuerza3));
				   propiedades.regresando = false;
				}else{
				   collision.gameObject.rigidbody.AddForce(new Vector3(-dist*5, fuerza2,fuerza3));
				   propiedades.regresando = false;
				}
			}
        }
    }
}
