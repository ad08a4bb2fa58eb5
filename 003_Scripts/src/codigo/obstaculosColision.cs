/*
 * Pushes the player back and up while it touches this obstacle. On entering and on every frame of
 * contact with an object tagged "player", it marks that player's mousePlayer as on the ground
 * (Fondo) and adds the force (fuerzaX, fuerzaY). With the defaults, that force is 400 units toward
 * negative x and 200 units upward.
 */
using UnityEngine;
[System.Serializable]
public class obstaculosColision : MonoBehaviour
{
    /// <summary>
    /// Default is negative, so the push runs toward negative x; the component reads this fresh on
    /// every contact.
    /// </summary>
    public float fuerzaX = -400;
    public float fuerzaY = 200;

     private mousePlayer propiedades2;
     public void OnCollisionEnter(Collision collision)
     {
        if(collision.gameObject.tag == "player")
        {
            propiedades2 = (mousePlayer) collision.gameObject.GetComponent(typeof(mousePlayer));
            propiedades2.tipo = ItemType.Fondo;
            collision.gameObject.rigidbody.AddForce(new Vector3(fuerzaX,fuerzaY,0));
        }
     }
     /// <summary>
     /// Runs every physics step of contact, so the push adds up for as long as the player stays
     /// against the obstacle.
     /// </summary>
     public void OnCollisionStay(Collision collision)
     {
        if(collision.gameObject.tag == "player")
        {
            propiedades2 = (mousePlayer) collision.gameObject.GetComponent(typeof(mousePlayer));
            propiedades2.tipo = ItemType.Fondo;
             collision.gameObject.rigidbody.AddForce(new Vector3(fuerzaX,fuerzaY,0));
        }
     }
}
