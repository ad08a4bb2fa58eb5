/*
 * Spawns waves of moving targets (stars, birds or fish) from the sprites under this object. Each
 * wave is placed relative to this transform and to the shared tide level marea.mareNivel. Start
 * clears the static star tally and starts enabler, which fills Targets and only then sets
 * enabled2, so Update can begin. Update picks one of three two-state routines by tipo: state 0
 * counts a random delay down and launches a wave, and state 1 waits until the wave has left, then
 * rearms the delay. No wave is launched while controlCamara.cambiandoArea is set.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class controlTargets : MonoBehaviour
{
 public TipeItem tipo;
 public float limitesX;
 public float limitesY;
 public float velocidad=40;
 /// <summary>
 /// Bounds in seconds for the random delay before the next wave; aves and star rearm from these
 /// when state 1 finishes, while peces uses 2 to 5 instead.
 /// </summary>
 public float timpoMinRand=1;
 public float timpoMaxRand=4;
 private float tiempoRandom;
 public float cantidadRandom;
 GameObject[] Targets;
 private int cantidad;
 /// <summary>
 /// Wave cycle state: 0 waits to launch and 1 waits for the wave to leave. It is stored as a float
 /// but compared after an int cast.
 /// </summary>
 private float estados;
 /// <summary>
 /// Set at the end of enabler; until then Update does nothing, so Targets and cantidad are never
 /// read before they are filled.
 /// </summary>
 bool enabled2;
 int starCount=3;
 /// <summary>
 /// Static, so every instance shares it. It is reset in Start, and star reads it to stop launching
 /// once starCount (3) stars have been counted.
 /// </summary>
 [System.NonSerialized]public static int starsCollected;

 public virtual void collision (TipeItem type)
	{
		// Only star hits are counted; other types are ignored.
		if (type == TipeItem.star)
			starsCollected += 1;
	}
 public virtual void Start ()
 {
  starsCollected=0;
  StartCoroutine(enabler());
 }

 public virtual IEnumerator enabler ()
 {
  Component[] _objs;
  int _len;
  exSprite xSprites;
  Transform _rootTrans;
  GameObject[] _temp;
  _rootTrans = transform;
  // The two-second wait comes before the hierarchy is activated.
  yield return new WaitForSeconds(2);
  gameObject.SetActiveRecursively(true);
  // GetComponentsInChildren also returns a component on this object itself, so Targets holds every
  // exSprite in the hierarchy. The order it returns decides which target is index 0.
  _objs = GetComponentsInChildren(typeof(exSprite));
  _len = _objs.Length;
  _temp = new GameObject[_len];
  for (int _num = 0; _num < _len; _num++)
  {
   xSprites = _objs[_num] as exSprite;
   _temp[_num] = xSprites.gameObject;
  }
  Targets = _temp;
  cantidad = Targets.Length;
  tiempoRandom = Random.Range(timpoMinRand,timpoMaxRand);
  // Waits one more frame before letting Update run the routines.
  yield return null;
  
  enabled2=true;
 }
 public virtual void star ()
 {
  
  switch ((int)estados)
  {
   case 0:
    tiempoRandom -= Time.deltaTime;
    float yPos = 0;
    float xPos = 0;
    if(!controlCamara.cambiandoArea)
    {
     // Once starCount stars are counted, the routine stays in state 0 and launches nothing more.
     if(tiempoRandom<0 && starsCollected < starCount)
     {
      int i2 = 0;
      // With a loop bound of 1, each star wave moves only Targets[0].
      while(i2 < 1)
      {
       if(i2 == 0){
        xPos = Random.Range(transform.position.x, transform.position.x + limitesX);
        // x falls in [position.x, position.x + limitesX], and y falls in the limitesY band under
        // the tide-adjusted height, shifted 60 lower. For example, with position.y 0, mareNivel 60
        // and limitesY 20, the draw is 40..60 and y ends between -20 and 0.
        yPos = Random.Range(transform.position.y + marea.mareNivel - limitesY, transform.position.y + marea.mareNivel) - 60;
        Vector3 posicionX = Targets[i2].transform.position;
        posicionX.x = xPos;
        Targets[i2].transform.position = posicionX;
        Vector3 posicionY = Targets[i2].transform.position;
        posicionY.y = yPos;
        Targets[i2].transform.position = posicionY;
       }else{
        yPos += Random.Range(PageControl.levelNumber -1, PageControl.levelNumber) * 4;
        xPos += Random.Range(100, 200);
        Vector3 posicionY = Targets[i2].transform.position;
        posicionY.y = yPos;
        Targets[i2].transform.position = posicionY;

        Vector3 posicionX = Targets[i2].transform.position;
        posicionX.x = xPos;
        Targets[i2].transform.position = posicionX;
       }
       // Keeps targets above a floor that rises with the tide: a local y below -49.18819 +
       // mareNivel is replaced by a random value 30 to 49 above -mareNivel's base, i.e. between
       // -49 + mareNivel and -30 + mareNivel.
       if(Targets[i2].transform.localPosition.y < -49.18819f + marea.mareNivel)
       {
        Vector3 posicionLocal = Targets[i2].transform.localPosition;
        posicionLocal.y = Random.Range(-49 + marea.mareNivel, -30 + marea.mareNivel);
        Targets[i2].transform.localPosition = posicionLocal;
       }
       
       // Speed is drawn within 3 of velocidad, then negated and truncated to int; with velocidad
       // 40, a draw of 41.7 gives -41.
       float velocidadRandom = Random.Range(velocidad-3,velocidad+3);
       collisionTargets colTargetx=Targets[i2].GetComponent<collisionTargets>();
       Vector3 posicionZ = Targets[i2].transform.localPosition;
       posicionZ.z = 0;
       Targets[i2].transform.localPosition = posicionZ;
       // Local z and rotation are zeroed, and the target is shown with its collider in trigger
       // mode before the wave is released.
       Targets[i2].transform.localEulerAngles = Vector3.zero;
       colTargetx.velocidad = (int)(-velocidadRandom);
       Targets[i2].renderer.enabled = true;
       Targets[i2].collider.isTrigger = true;
       if(colTargetx.animado)
       {
        // Random.Range with int arguments excludes the upper bound, so animated targets get 5 or
        // 6.
        colTargetx.tiemporandom = Random.Range(5,7);
        colTargetx.sprite.spanim.Play("0");
       }

       i2 += 1;
      }
      tiempoRandom =2;
      estados = 1;
     }
    }
     break;
   case 1:
    int subenTotal = 0;
    for(int i = 0;i < cantidad; i +=1)
    {
     // A wave ends only when every cached target, launched this wave or not, has a local x below
     // -700. Each target found there is halted and its collider set back to solid.
     if(Targets[i].transform.localPosition.x < -700)
     {
      collisionTargets col=Targets[i].GetComponent<collisionTargets>();
      col.velocidad = 0;
      Targets[i].collider.isTrigger = false ;
      subenTotal += 1;
     }
    }
    if(subenTotal==cantidad)
    {
     // Rearms a fresh random delay and returns to state 0.
     tiempoRandom =Random.Range(timpoMinRand,timpoMaxRand);
     estados =0;
    }
    break;
   default:
    break;
  }
 }

 public virtual void aves ()
 {
  switch ((int)estados)
  {
   case 0:
    tiempoRandom -= Time.deltaTime;
    float yPos = 0;
    float xPos = 0;
    if(!controlCamara.cambiandoArea)
    {
     if(tiempoRandom<0)
     {
      // Integer Random.Range excludes its upper bound, so with 4 targets a wave uses 1 to 4 of
      // them, always starting from index 0.
      cantidadRandom =Random.Range(1,cantidad + 1);
      int i2 = 0;
      while(i2 < cantidadRandom)
      {
       if(i2 == 0){
        // The first bird lands within ±limitesX of this object and in the limitesY band under the
        // tide-adjusted height. Each later bird is offset from the previous one by 30..59 to the
        // right and -35..19 vertically.
        xPos = Random.Range(transform.position.x - limitesX, transform.position.x + limitesX);
        yPos = Random.Range(transform.position.y + marea.mareNivel - limitesY, transform.position.y + marea.mareNivel);
        Vector3 posicionX = Targets[i2].transform.position;
        posicionX.x = xPos;
        Targets[i2].transform.position = posicionX;
        Vector3 posicionY = Targets[i2].transform.position;
        posicionY.y = yPos;
        Targets[i2].transform.position = posicionY;
       }else{
        yPos += Random.Range(-35, 20);
        xPos += Random.Range(30, 60);
        Vector3 posicionY = Targets[i2].transform.position;
        posicionY.y = yPos;
        Targets[i2].transform.position = posicionY;

        Vector3 posicionX = Targets[i2].transform.position;
        posicionX.x = xPos;
        Targets[i2].transform.position = posicionX;
       }
       if(Targets[i2].transform.localPosition.y < -49.18819f + marea.mareNivel)
       {
        Vector3 posicionLocal = Targets[i2].transform.localPosition;
        posicionLocal.y = Random.Range(-49 + marea.mareNivel, -30 + marea.mareNivel);
        Targets[i2].transform.localPosition = posicionLocal;
       }
       
       float velocidadRandom = Random.Range(velocidad-3,velocidad+3);
       collisionTargets colTargetx=Targets[i2].GetComponent<collisionTargets>();
       Vector3 posicionZ = Targets[i2].transform.localPosition;
       posicionZ.z = 0;
       Targets[i2].transform.localPosition = posicionZ;
       Targets[i2].transform.localEulerAngles = Vector3.zero;
       colTargetx.velocidad = (int)(-velocidadRandom);
       Targets[i2].renderer.enabled = true;
       Targets[i2].collider.isTrigger = true;
       if(colTargetx.animado)
       {
        colTargetx.tiemporandom = Random.Range(5,7);
        colTargetx.sprite.spanim.Play("0");
       }

       i2 += 1;
      }
      tiempoRandom =2;
      estados = 1;
     }
    }
     break;
   case 1:
    int subenTotal = 0;
    for(int i = 0;i < cantidad; i +=1)
    {
     if(Targets[i].transform.localPosition.x < -700)
     {
      collisionTargets col=Targets[i].GetComponent<collisionTargets>();
      col.velocidad = 0;
      Targets[i].collider.isTrigger = false ;
      subenTotal += 1;
     }
    }
    if(subenTotal==cantidad)
    {
     tiempoRandom =Random.Range(timpoMinRand,timpoMaxRand);
     estados =0;
    }
    break;
   default:
    break;
  }
 }
 public virtual void peces ()
 {
  switch ((int)estados)
  {
   case 0:
    tiempoRandom -= 1*Time.deltaTime;
    float yPos = 0;
    float xPos = 0;
    if(!controlCamara.cambiandoArea)
    {
     if(tiempoRandom<0)
     {
      cantidadRandom =Random.Range(1,cantidad + 1);
      int i2 = 0;
      while(i2 < cantidadRandom)
      {
       if(i2 == 0){
        // Fish start within ±limitesY of the tide-adjusted height. Each later fish is offset
        // 20..29 to the right and -25..39 vertically from the previous one.
        yPos = Random.Range(transform.position.y + marea.mareNivel - limitesY, transform.position.y + marea.mareNivel + limitesY);
        xPos = Random.Range(transform.position.x - limitesX, transform.position.x + limitesX);
        Vector3 posicionY = Targets[i2].transform.position;
        posicionY.y = yPos;
        Targets[i2].transform.position = posicionY;
        Vector3 posicionX = Targets[i2].transform.position;
        posicionX.x = xPos;
        Targets[i2].transform.position = posicionX;
       }else{
        yPos += Random.Range(-25, 40);
        xPos += Random.Range(20, 30);
        Vector3 posicionY = Targets[i2].transform.position;
        posicionY.y = yPos;
        Targets[i2].transform.position = posicionY;

        Vector3 posicionX = Targets[i2].transform.position;
        posicionX.x = xPos;
        Targets[i2].transform.position = posicionX;
       }
       // fuerza is an int draw of 4000..4399, and the push is upward with a fifth of it to the
       // left; for example, 4000 gives (-800, 4000, 0).
       float fuerza = Random.Range(4000, 4400);
       Targets[i2].renderer.enabled = true;
       Targets[i2].collider.isTrigger = true;
       Vector3 posicionZ = Targets[i2].transform.localPosition;
       posicionZ.z = 0;
       Targets[i2].transform.localPosition = posicionZ;
       Targets[i2].transform.localEulerAngles = Vector3.zero;
       Targets[i2].rigidbody.AddForce(new Vector3 (-fuerza/5, fuerza, 0));
       i2 += 1;
      }
      tiempoRandom =2;
      estados = 1;
     }
    }
     break;
   case 1:
    int subenTotal = 0;
    for(int i = 0;i < cantidad; i +=1)
    {
     // Fish sinking below mareNivel - 210 are lifted back to mareNivel - 110, and those between
     // the two heights count as finished and lose trigger mode. A lifted fish sits exactly at
     // -110, so it is not counted until it drops below that again.
     if(Targets[i].transform.localPosition.y < marea.mareNivel - 210)
     {
      Vector3 posicionLocal = Targets[i].transform.localPosition;
      posicionLocal.y = marea.mareNivel-110;
      Targets[i].transform.localPosition = posicionLocal;
     }else if(Targets[i].transform.localPosition.y < marea.mareNivel - 110)
     {
      Targets[i].collider.isTrigger = false ;
      subenTotal += 1;
     }
    }
    if(subenTotal==cantidad)
    {
     // Integer draw, so the next fish delay is 2 to 5 seconds.
     tiempoRandom =Random.Range(2,6);
     estados =0;
    }
    break;
   default:
    break;
  }
 }

 public virtual void Update ()
 {
   // Any tipo other than peces or aves, star included, runs the star routine.
   if(enabled2)
      switch(tipo)
      {
         case TipeItem.peces:
            peces();
            break;
         case TipeItem.aves:
            aves();
            break;
        default:
            star();
            break;
      }
 }
 public virtual void Main ()
 {
 }
}
