/*
 * Moves this object vertically toward its starting position plus marea.fondosNivel, at 1.5 units
 * per second. The level then rises or falls smoothly instead of jumping.
 */
using UnityEngine;
[System.Serializable]
public class tierraFondo : MonoBehaviour
{
    // este script es el que se encarga de que el level suba o baje

    private Vector3 posicionInicial;
    /// <summary>
    /// Holds the position being eased, separate from the fixed start, so each frame moves on from
    /// the last one.
    /// </summary>
    private Vector3 posicionTemp;
    private Vector3 posicionSumada;
    
    public void Start ()
    {
        posicionInicial = transform.position;
        posicionTemp = posicionInicial;
        posicionSumada = posicionInicial;
    }
    
    public void Update ()
    {
        posicionSumada = posicionInicial;
        posicionSumada.y = posicionSumada.y + marea.fondosNivel;

        if(posicionTemp != posicionSumada)
        {
            // Going from a level of 0 to 3 takes 2 seconds at this speed.
            posicionTemp = Vector3.MoveTowards(posicionTemp,posicionSumada, Time.deltaTime*1.5f);
            transform.position = posicionTemp;
        } 
    }
}
