/*
 * Player surface state; mousePlayer blocks starting a jump while it is Aire.
 */
using UnityEngine;

[System.Serializable]
public enum ItemType
{
    Nubes,
    Marea,
    Fondo,
    OlaAlta,
    OlaBaja,
    OlaLarga,
    Aire,
}
