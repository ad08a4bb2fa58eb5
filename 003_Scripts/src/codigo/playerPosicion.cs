/*
 * Copies the player object's position onto this transform every frame, following it.
 */
using UnityEngine;
[System.Serializable]
public class playerPosicion : MonoBehaviour
{
    public GameObject player;
    public void Start ()
    {
    
    }

    public void Update ()
    {
        transform.position = player.transform.position;
    }
}
