/*
 * Scrolls every descendant of this object left in viewport space and wraps each one back to x =
 * 2.5 at a random height once it passes -0.2. Nubes heights range from 0.57 to 0.96; other types
 * range from 0.09 to 0.13. Every descendant needs an exViewportPosition.
 */
using UnityEngine;

[System.Serializable]
public class controlFondos2 : MonoBehaviour {
	
	public float velocidad;
	
	public ItemType tipo;
	
	private GameObject[] Nubes;
	
	private exViewportPosition[] propiedades;
	
	private int cantidad;
	
	public controlFondos2()
	{
		velocidad = 0.05f;
	}

	public virtual void Start () 
	{
		Component[] children;
		int numChildren;
		Transform trans;
		Transform parent;
		GameObject[] temporal;
		
		int n;

		parent=this.transform;
		// The result includes this object's own Transform, which the loop skips.
		children= GetComponentsInChildren(typeof(Transform));
		numChildren=children.Length;
		temporal=new GameObject[numChildren];
		n=0;
		for (int i = 0;i < numChildren;i++) 
		{
			trans = children[i] as Transform;
			if (trans==parent) 
				continue;
			temporal[n]=trans.gameObject;
			n++;
		
		}		
		Nubes=new GameObject[n];		
		System.Array.Copy(temporal,Nubes,n);
		
		cantidad=Nubes.Length;
		propiedades = new exViewportPosition[Nubes.Length];
		obtenerDatos(Nubes,propiedades);
	}
	
	public virtual void obtenerDatos(GameObject[] objeto, exViewportPosition[] propiedad)
	{
		for(int i=0;i<objeto.Length;i+=1)
			propiedad[i] = objeto[i].GetComponent<exViewportPosition>();
	}
	
	public virtual void Update () 
	{
		for(int i=0;i<cantidad;i+=1)
		{
			// At the default speed of 0.05, one pass from 2.5 to -0.2 takes 54 seconds.
			if(!(propiedades[i].x>=-0.2f))
				{
					if(tipo==ItemType.Nubes)
					propiedades[i].y=Random.Range(0.57f,0.96f);
					else
					propiedades[i].y=Random.Range(0.09f,0.13f);
					propiedades[i].x=2.5f;
				}
			else
					propiedades[i].x-=velocidad*Time.deltaTime;
		}
	
	}

}
