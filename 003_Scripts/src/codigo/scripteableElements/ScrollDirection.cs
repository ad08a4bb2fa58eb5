/*
 * Scroll axes: horizontal, vertical, or both directions together.
 */
using UnityEngine;

[System.Serializable]
public enum ScrollDirection
{
    LeftToRight,
    DownToUp,
    LeftToRightAndDownToUp,
}
