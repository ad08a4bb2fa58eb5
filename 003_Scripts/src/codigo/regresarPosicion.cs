/*
 * Per-player flag that rebotarPlayer sets when the player drifts back, then clears after pushing.
 */
using UnityEngine;
[System.Serializable]
public class regresarPosicion : MonoBehaviour
{
    public Transform positionPlayer;
    public bool regresando = false;
    private float dist;
    private int estado;
    public float regresandoCount = 0;
}
