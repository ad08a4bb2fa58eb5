/*
 * Runs one pickup or hazard item. The item slides along x at velocidad and reacts when a "player"
 * collider overlaps it from the player's down side. A pickup reports itself upward, plays a sound,
 * and adds to the static puntaje and combos counters. A mina instead tells the player to destruir.
 * In both cases the item hides and returns after about 3 seconds. Animated items switch to a
 * random sprite clip on a timer.
 */
using UnityEngine;
using Boo.Lang.Runtime;

public enum TipeItem{none,ananas,appleRed,appleGreen,peaches,busches,watermelon,bananas,mushroom,berry,wheat,tomtato,pumpkin,carrot,corn,
					strawberry,eggPlant,peppers,chorri,ojo,peces,mina,aves,star}

[System.Serializable]
public class collisionTargets : MonoBehaviour {

	public TipeItem tipo;
	
	public int points;

	public int velocidad;
	
	public bool animado;
	
	public exSprite sprite;
	
	public float tiemporandom;
	
	private float esperarCount;
	private bool esperarBoolean;
	
	private int index;
	private int animacionRandom;
	private int animacionActual;
	
	private Vector3 posicionTemp;
	private Vector3 posicionSumada;
	
	private Vector3 forward;
	private Vector3 toOther;
	
	public collisionTargets ()
	{
		points = 100;
		
	}

	public virtual void Start () 
	{
		sprite = GetComponent<exSprite>();

	}
	
	
	public virtual void OnTriggerStay(Collider collision)
	{
		// A hit counts only while puntaje.w is above zero.
		if (collision.gameObject.tag == "player" && puntaje.w > 0){
			
			// A positive dot product means the item lies in the direction of the player's local
			// down axis. Overlaps from other sides are ignored.
			forward = collision.transform.TransformDirection(Vector3.down);
			toOther = this.transform.position - collision.transform.position;
			
			if(!(Vector3.Dot(forward, toOther)<=0))
			{
				// A peces item loses its Rigidbody here. Update adds a new one when the item
				// returns.
				if(tipo==TipeItem.peces)
					Destroy(rigidbody);
				Vector3 position = transform.position;
				if(tipo!=TipeItem.mina)
				{
					this.SendMessageUpwards("collision",this.tipo,SendMessageOptions.DontRequireReceiver);
					if(tipo==TipeItem.aves)
						this.SendMessageUpwards("playSound","biteBird",SendMessageOptions.DontRequireReceiver);
					else if(tipo==TipeItem.star)
						this.SendMessageUpwards("playSound","biteStar",SendMessageOptions.DontRequireReceiver);
					else
						this.SendMessageUpwards("playSound","bite",SendMessageOptions.DontRequireReceiver);
					// The particle spawn point is pushed 10 units along z from the item.
					position.z += 10;
					esperarCount =  0;
					velocidad = 0;
					puntaje.w += this.points;
					// meters gains half the points, using integer division, so 101 points adds 50.
					puntaje.meters += (this.points/2);
					puntaje.comida++;
					combos.comboNumber++;
				}
				else
					collision.gameObject.SendMessageUpwards("destruir",SendMessageOptions.DontRequireReceiver);
				this.SendMessageUpwards("tipoPart",this.tipo,SendMessageOptions.DontRequireReceiver);
				this.SendMessageUpwards("crearParticulas",position,SendMessageOptions.DontRequireReceiver);
				
				esperarCount = 0;
				velocidad = 0;
				// The hidden, collider-less state lasts until Update has counted esperarCount past
				// 3 seconds.
				this.collider.enabled=false;
				this.renderer.enabled=false;
				esperarBoolean=true;
			}
		}
	}

	public virtual void animacionRandomFunction()
	{
		// The integer Random.Range excludes its maximum, so this picks clip 1, 2 or 3. It draws
		// again recursively until the clip differs from the current one. The next timer is 3 or 4
		// seconds.
		animacionRandom= Random.Range(1, 4);
		if(animacionActual==animacionRandom)
			animacionRandomFunction();
		else
		{
			animacionActual=animacionRandom;
			sprite.spanim.Play(animacionRandom+"");
			tiemporandom=Random.Range(3,5);
		}
	}
	
	public virtual void Update () 
	{
	
		if(tipo!=TipeItem.peces)
		{
			Vector3 posicion = transform.position;
			posicion.x+=velocidad * Time.deltaTime;
			transform.position = posicion;
			posicionTemp = transform.position;
		}
		
		if(tipo==TipeItem.mina)
		{
			// A mina rises at 4 units per second only while its local x is below -130 and its
			// local y is below 35.
			if(!(transform.localPosition.x>= -130))
				if(!(transform.localPosition.y>=35))
				{
					Vector3 posicion = transform.position;
					posicion.y+=4 * Time.deltaTime;
					transform.position = posicion;		
				}
		}
		
		
		
		if(esperarBoolean)
		{
			esperarCount += 1 * Time.deltaTime;
			// After more than 3 seconds the item is placed back in play.
			if(!(esperarCount<=3))
			{
				this.collider.enabled=true;
				this.collider.isTrigger = false;
				if(tipo==TipeItem.peces)
				{
					Vector3 posicion = transform.localPosition;
					// A peces item goes back to local y -97 plus the tide level. It gets a fresh
					// Rigidbody whose rotation is frozen.
					posicion.y=-97 + marea.mareNivel;
					transform.localPosition = posicion;
					this.gameObject.AddComponent<Rigidbody>();
					this.gameObject.collider.isTrigger=false;
					this.rigidbody.constraints =  RigidbodyConstraints.FreezeRotation;
				}
				else
				{
					Vector3 posicion = transform.localPosition;
					// Other items restart from local x -750.
					posicion.x=-750;
					transform.localPosition = posicion;
				}
				esperarBoolean=false;
			}
		}
		if(animado)
		{
			tiemporandom-= 1 * Time.deltaTime;
			if(!(tiemporandom>=0))
				animacionRandomFunction();
		}
	}


}
