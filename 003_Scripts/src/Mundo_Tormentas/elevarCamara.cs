/*
 * Keeps this object at its start position raised by the shared tide level. It also handles a
 * button that either loads the "levels" scene or revives the players.
 */
using UnityEngine;
[System.Serializable]
public class elevarCamara : MonoBehaviour
{
 public AudioClip touchSound;
 private float smooth = 9;
 public GameObject[] players;
 public Transform[] posicion;
 private Vector3 posicionInicial;
 private Vector3 posicionNueva;
 public virtual void Start ()
 {
  posicionInicial = transform.position;
 }

 public virtual void OnButton (string id)
 {
  if(id == "level")
  {
   AudioSource.PlayClipAtPoint(touchSound, Vector3.zero);
   Application.LoadLevel("levels");
  }
  else
  {
   AudioSource.PlayClipAtPoint(touchSound, Vector3.zero);
   // Both players are activated, but only those flagged in controlCamara.muertes are moved to
   // their posicion point and given a new Rigidbody with rotation and z frozen. Those players are
   // also set to ItemType.Aire. Clearing cambiandoArea afterwards lets marea and controlTargets
   // resume.
   players[0].SetActiveRecursively(true);
   players[1].SetActiveRecursively(true);
   if(controlCamara.muertes[0])
   {
    players[0].transform.position = posicion[0].position;
    players[0].AddComponent("Rigidbody");
    players[0].rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
    mousePlayer customPlayer = players[0].GetComponent<mousePlayer>();
    customPlayer.tipo = ItemType.Aire;
   }
   if(controlCamara.muertes[1])
   {
    players[1].transform.position = posicion[1].position;
    players[1].AddComponent("Rigidbody");
    players[1].rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
    mousePlayer customPlayer2 = players[1].GetComponent<mousePlayer>();
    customPlayer2.tipo = ItemType.Aire;
   }
   controlCamara.muertes[0] = false;
   controlCamara.muertes[1] = false;
   controlCamara.cambiandoArea = false;
  }
 }

 public virtual void OnButton (OnMouseEvents mouseEvent)
 {
  // Forwards a mouse event to the string overload using its id.
  OnButton(mouseEvent.id);
 }

 public virtual void Update ()
 {
  posicionNueva = posicionInicial;
  posicionNueva.y = posicionNueva.y + marea.mareNivel;
  if(transform.position != posicionNueva)
  {
   // MoveTowards limits travel to smooth (9) units per second, so following a 60-unit tide rise
   // takes about 6.7 seconds.
   transform.position = Vector3.MoveTowards(transform.position, posicionNueva, Time.deltaTime * smooth);
  }
 }
 public virtual void Main ()
 {
 }
}
