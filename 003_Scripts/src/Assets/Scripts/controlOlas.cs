/*
 * Drives waves and obstacles made from the direct children of this object. At start, and each time
 * every chosen item has passed local x -1100 after a random delay, it draws a count capped by area
 * + 1. It then picks that many distinct children and lines them up from x 0. Each item's y is its
 * initial y plus the tide level, and non-"ola" items get random rotations. The chosen items move
 * left at a random speed. While the area is changing they are held at x 0.
 */
using UnityEngine;
[System.Serializable]
public class controlOlas : MonoBehaviour {

	public float tiempoRandomMin;
	public float tiempoRandomMax;
	public float velocidadOlasMin;
	public float velocidadOlasMax;
	public bool animado;
	public bool rotationRandom;
	public int maximo;
	public float cantidadEscogida;
	
	private GameObject[] olas;
	private float velocidadOlas;
	private float tiempoRandom;
	private Vector3[] posicionInicial;
	
	private int[] escogidos;
	
	private bool reiniciarOlas;
	
	private float countTemp;
	
	private bool animationPlayed;
	
	public controlOlas()
	{
		tiempoRandomMin=2f;
		tiempoRandomMax=5f;
		velocidadOlasMin=20;
		velocidadOlasMax=50;
	}

	public virtual void Start () 
	{
		contarSubOjects();
		maximo=olas.Length;
		velocidadOlas=Random.Range(velocidadOlasMin,velocidadOlasMax);
		tiempoRandom = Random.Range(tiempoRandomMin,tiempoRandomMax);
		posicionInicial=new Vector3[maximo];
		
		for(int i=0;i<maximo;i+=1)
			posicionInicial[i]=olas[i].transform.localPosition;
		
		escogidos= new int[maximo];
		escogerCantidad();
		
		escogerObstaculosAzar();
		posicionar();
	}
	
	public virtual void contarSubOjects()
	{
		Component[] children;
		int numChildren;
		Transform trans;
		Transform parent;
		GameObject[] temporal;
		
		int n;

		parent=this.transform;
		children= GetComponentsInChildren(typeof(Transform));
		numChildren=children.Length;
		temporal=new GameObject[numChildren];
		n=0;
		for (int i = 0;i < numChildren;i++) 
		{
			trans = children[i] as Transform;
			// Only direct children are kept, unlike the all-descendant scan in controlFondos2.
			if (trans.parent != parent) 
				continue;
			temporal[n]=trans.gameObject;
			n++;
		
		}		
		olas=new GameObject[n];		
		System.Array.Copy(temporal,olas,n);
	}

	public virtual void escogerObstaculosAzar()
	{
		for(int i =0;i<cantidadEscogida;i+=1)
		{
			if(i!=0)
			comprobarDiferenciaRandom(i);
			else
			escogidos[i]=Random.Range(0, maximo);
		}
	}
	
	/// <summary>
	/// Redraws recursively until escogidos[x] differs from every earlier pick. This ends only
	/// because escogerCantidad keeps the count at or below maximo.
	/// </summary>
	public virtual void comprobarDiferenciaRandom(int x)
	{
		escogidos[x]=Random.Range(0, maximo);
		for(int y = x; y>-1; y-=1)
		{
			if(x!=y)
			if((escogidos[x]==escogidos[y]))
				comprobarDiferenciaRandom(x);
		}
	}
	
	public virtual void posicionar()
	{
		float pos =0;
		for(int i=0;i<cantidadEscogida;i+=1)
		{
			if(i<maximo)
			{
			if(i==0)
			{
				Vector3 posicionX = olas[escogidos[i]].transform.localPosition;
				posicionX.x=0;
				olas[escogidos[i]].transform.localPosition = posicionX;
				pos = 0;
			}	
			else
			{
				Vector3 posicionX = olas[escogidos[i]].transform.localPosition;
				// Each item sits 230 to 259 units past the previous one, for example at 0, 245,
				// 483.
				posicionX.x=pos+Random.Range(230,260);
				olas[escogidos[i]].transform.localPosition = posicionX;
				pos = olas[escogidos[i]].transform.localPosition.x;
			}
			
			if(!(olas[escogidos[i]].name == "ola"))
				{
					Vector3 rotacion = olas[escogidos[i]].transform.eulerAngles;
					// The integer ranges give angles from 0 to 179 degrees.
					rotacion.z=Random.Range(0, 180);
					olas[escogidos[i]].transform.eulerAngles = rotacion;
			
					rotacion = olas[escogidos[i]].transform.eulerAngles;
					rotacion.y=Random.Range(0, 180);
					olas[escogidos[i]].transform.eulerAngles = rotacion;
				}
				
				Vector3 posicionY = olas[escogidos[i]].transform.localPosition;
				posicionY.y=posicionInicial[escogidos[i]].y+marea.mareNivel;
				olas[escogidos[i]].transform.localPosition = posicionY;
			}
		}
	}
	
	public virtual void comprobarposicionFinal()
	{
		reiniciarOlas=false;
		countTemp=0;
		for(int i = 0 ; i <cantidadEscogida ; i+=1)
		{
			if(i<maximo)
			{
				if(!(olas[escogidos[i]].transform.localPosition.x>=-1100))
				{
					countTemp+=1;
				}
			}
		}
		// With zero chosen items, countTemp is 0 and matches, so a reset is allowed immediately.
		if(countTemp==cantidadEscogida)
			reiniciarOlas=true;
	}
	
	public virtual void moverOlas()
	{
		for(int i =0 ; i<cantidadEscogida ; i+=1)
		{
			if(i<maximo)
			{
				if(!animationPlayed&&olas[escogidos[i]].name=="ola")
				{
					if(!(olas[escogidos[i]].transform.localPosition.x>=-290))
					{
						olas[escogidos[i]].animation.Play("olaAnimacion");
						animationPlayed=true;
					}
				}
				Vector3 posicionX = olas[escogidos[i]].transform.localPosition;
				posicionX.x-=velocidadOlas*Time.deltaTime;
				olas[escogidos[i]].transform.localPosition = posicionX;
			}
		}
	}
	
	public virtual void escogerCantidad()
	{
		float area = controlCamara.area;
		area+=1;
		// With area 0 the cap is 1: for maximo 4, a draw from 0 to 4 is reduced to at most 1.
		cantidadEscogida=Random.Range(0,maximo+1);
		if(!(cantidadEscogida<=area))
			cantidadEscogida=area;
	}

	public virtual void Update () 
	{
	
		if(!controlCamara.cambiandoArea)
		{
		
			tiempoRandom-= 1 * Time.deltaTime;
			// Once the timer goes negative it stays negative. The items then move every frame
			// until the next reset redraws the timer.
			if(!(tiempoRandom>=0))
			{
				comprobarposicionFinal();
				if(reiniciarOlas)
				{
					if(!controlCamara.cambiandoArea&&marea.crearOlas)
					{
						escogerCantidad();
						escogerObstaculosAzar();
						posicionar();
						velocidadOlas=Random.Range(velocidadOlasMin,velocidadOlasMax);
						tiempoRandom = Random.Range(tiempoRandomMin,tiempoRandomMax);
						animationPlayed=false;
					}
				}
				else
					moverOlas();
			}			
		}
		else
		{
			// During an area change, the chosen items are pinned at x 0 and the wave animation is
			// re-armed.
			for(int i=0;i<cantidadEscogida;i+=1)
			{
				if(i<maximo)
				{
					Vector3 posicionX = olas[escogidos[i]].transform.localPosition;
					posicionX.x=0;
					olas[escogidos[i]].transform.localPosition = posicionX;
					animationPlayed=false;
				}
			}
		}
	}

}
