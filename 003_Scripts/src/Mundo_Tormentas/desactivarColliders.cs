/*
 * Collects every descendant GameObject into objetos at Start. Each frame, it passes
 * controlCamara.cambiandoArea to desactivarObstaculos, whose body is empty.
 */
using UnityEngine;
[System.Serializable]
public class desactivarColliders : MonoBehaviour
{
 public GameObject[] objetos;
 public int _count;
 public bool estado;
 public virtual void Start ()
 {
  contarSubOjects();
 }

 public virtual void contarSubOjects ()
 {
  Component[] subSprites;
  int _ssCount;
  Transform _trans;
  Transform _rootTrans;
  GameObject[] _objects;
  _rootTrans = transform;
  // The result includes this object's own Transform, which is skipped, and the array is then
  // trimmed. With three descendants, 4 transforms are found and _count ends at 3.
  subSprites = GetComponentsInChildren(typeof(Transform));
  _ssCount = subSprites.Length;
  _objects = new GameObject[_ssCount];
  _count = 0;

  for (int _num = 0; _num < _ssCount; _num += 1)
  {
   _trans = subSprites[_num] as Transform;
   //Let's not count the root
   if (_trans == _rootTrans)
   {
    continue;
   }

   _objects[_count] = _trans.gameObject;
   _count += 1;
  }
  objetos = new GameObject[_count];
  System.Array.Copy(_objects, objetos, _count);
 }
 public virtual void Update ()
 {
  if(controlCamara.cambiandoArea)
   desactivarObstaculos(true);
  else
   desactivarObstaculos(false);
 }

 public virtual void desactivarObstaculos (bool activar)
 {
  
 }
 public virtual void Main ()
 {
 }
}
