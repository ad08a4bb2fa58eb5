/*
 * Drives the rising tide: two wave sprites take turns sweeping left, and each sweep raises the
 * static mareNivel and fondosNivel that other scripts read. Awake resets those statics, because
 * static fields keep their values across scene loads. Update runs a countdown in randonCount.
 * Below zero it clears crearOlas and raises fondosNivel; below -20 it moves the chosen wave until
 * its local x passes 97, then swaps waves and restarts the countdown. Everything pauses while
 * controlCamara.cambiandoArea is set.
 */
using UnityEngine;
[System.Serializable]
public class marea : MonoBehaviour
{
 public GameObject[] v;
 public float velocidad = 40;
 public float countMin = 30;
 public float countMax = 40;
 public float randonCount;
 private float mareaEscogida = 1;
 [System.NonSerialized]public static bool crearOlas=true;
 private bool aumentarAltura;
 [System.NonSerialized]public static float mareNivel=0;
 [System.NonSerialized]public static float fondosNivel=0;
 private bool subirFondos;
 public virtual void Awake ()
 {
  crearOlas = true;
  mareNivel = 0;
  fondosNivel = 0;
  contarSubOjects();
  randonCount = Random.Range(countMin, countMax);
 }
 public virtual void contarSubOjects ()
 {
  Component[] subSprites;
  exSprite xSprites;
  int _ssCount;
  Transform _trans;
  Transform _rootTrans;
  GameObject[] _objects;
  int _count;
  _rootTrans = transform;
  subSprites = GetComponentsInChildren(typeof(exSprite));
  _ssCount = subSprites.Length;
  _objects = new GameObject[_ssCount];
  _count = 0;
  for (int _num = 0; _num < _ssCount; _num += 1)
  {
   xSprites = subSprites[_num] as exSprite;
   _trans = xSprites.transform.parent;
   // Only exSprites that are direct children are kept. Update indexes v[0] and v[1], so at least
   // two are needed.
   if (_trans != transform)
   {
    continue;
   }
   _objects[_count] = xSprites.gameObject;
   _count += 1;
  }
  v = new GameObject[_count];
  System.Array.Copy(_objects, v, _count);
 }
 public virtual void randomContador ()
 {
  // The countdown shortens as the area grows: (area + 1), capped at 5, times 5 is taken off both
  // bounds. Area 2 gives 15, turning the default 30..40 into 15..25; area 4 or more gives 5..15.
  float cinco = controlCamara.area;
  cinco += 1;
  if(cinco > 5) cinco = 5;
  cinco *= 5;
  randonCount = Random.Range(countMin - cinco, countMax - cinco);
 }
 public virtual void Update ()
 {
  if(!controlCamara.cambiandoArea)
  {
   randonCount -= 1*Time.deltaTime;
   if(randonCount < 0)
   {
    crearOlas =false;
    if(subirFondos)
    {
     fondosNivel += 1*60;
     subirFondos = false;
    }
    // The wave stays still for 20 seconds after the countdown reaches zero.
    if(randonCount < -20)
    {
     if(v[(int)mareaEscogida].transform.localPosition.x < 97)
     {
      randonCount = Random.Range(countMin, countMax);
      if(mareaEscogida==0)
      {
       // The incoming wave is placed 60 above the wave just used and brought forward to z -5,
       // while the old wave goes back to z 0. The incoming wave then restarts at local x 1205.
       mareaEscogida=1;
       float alturaOla = v[0].transform.position.y + 60;
       Vector3 posicionOla1 = v[1].transform.position;
       posicionOla1.y = alturaOla;
       v[1].transform.position = posicionOla1;
       Vector3 posicionOla0 = v[0].transform.position;
       posicionOla0.z = 0;
       v[0].transform.position = posicionOla0;
       Vector3 profundidadOla1 = v[1].transform.position;
       profundidadOla1.z = -5;
       v[1].transform.position = profundidadOla1;
      }else
      {
       mareaEscogida=0;
       float alturaOla = v[1].transform.position.y + 60;
       Vector3 posicionOla0 = v[0].transform.position;
       posicionOla0.y = alturaOla;
       v[0].transform.position = posicionOla0;
       Vector3 posicionOla1 = v[1].transform.position;
       posicionOla1.z = 0;
       v[1].transform.position = posicionOla1;
       Vector3 profundidadOla0 = v[0].transform.position;
       profundidadOla0.z = -5;
       v[0].transform.position = profundidadOla0;
      }
      Vector3 inicioOla = v[(int)mareaEscogida].transform.localPosition;
      inicioOla.x = 1205;
      v[(int)mareaEscogida].transform.localPosition = inicioOla;
     }else
     {
      // mareNivel rises once per sweep, on the first frame the wave is left of local x 560;
      // aumentarAltura is only rearmed during the next countdown.
      if(v[(int)mareaEscogida].transform.localPosition.x < 560 && aumentarAltura )
      {
       mareNivel += 1*60;
       aumentarAltura = false;
       subirFondos = false;
      }
      float nuevaX = v[(int)mareaEscogida].transform.position.x - velocidad*Time.deltaTime;
      Vector3 avanceOla = v[(int)mareaEscogida].transform.position;
      avanceOla.x = nuevaX;
      v[(int)mareaEscogida].transform.position = avanceOla;
     }
    }
   }else
   {
    // While the countdown is positive, these flags rearm the one-time raises for the next sweep.
    crearOlas = true;
    aumentarAltura = true;
    subirFondos = true;
   }
  }else
  {
   // During an area change the wave is not advanced; if it is still right of local x 800, it is
   // parked back at 1205.
   if(v[(int)mareaEscogida].transform.localPosition.x > 800)
   {
    Vector3 inicioOla = v[(int)mareaEscogida].transform.localPosition;
    inicioOla.x = 1205;
    v[(int)mareaEscogida].transform.localPosition = inicioOla;
   }
  }
 }
 public virtual void Main ()
 {
 }
}
