/*
 * Loads the "game" scene additively when this object wakes, then destroys this object.
 */
using UnityEngine;
[System.Serializable]
public class gameLoader : MonoBehaviour
{
 public virtual void Awake ()
 {
  Application.LoadLevelAdditive("game");
  Destroy(gameObject);
 }
 public virtual void Main ()
 {
 }
}
