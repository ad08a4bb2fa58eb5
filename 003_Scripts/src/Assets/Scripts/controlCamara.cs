/*
 * Manages a two-player camera. Each frame it reassigns every player's return point and picks the
 * player to follow: the one farther from return point 0, or the survivor if one has died. It zooms
 * the orthographic camera to keep that player in view. When both players are dead, it shows the
 * game-over panel once. It raises the static area each time puntaje.comida reaches (area + 1) *
 * 10.
 */
using UnityEngine;
using Boo.Lang.Runtime;
[System.Serializable]
public class controlCamara : MonoBehaviour {

	[System.NonSerialized]
	public static bool cambiandoArea;
	
	[System.NonSerialized]
	public static bool[] muertes = new bool[2];
	
	[System.NonSerialized]
	public static float area;
	
	public GameObject resultadoObject;
	
	public GameObject[] players;
	public Transform[] positionregresos;
	public Camera gameCamera;
	
	private float[] distancias = new float[2];
	private Vector3 posicionInicial;
	
	private float orgSize;
	private Transform objTrans;
	private float maxPos;
	private int valorMayor;
	private Transform[] positionPlayers;
	private float distanci1;
	private float distanci2;
	
	private mousePlayer[] propiedades;
	
	private Vector3 posicion1;
	private Vector3 posicion2;
	
	private bool GameOver;
	
	private resultado propiedadesText;
	
	/// <summary>
	/// These statics outlive the scene, so Awake resets them. copiarComponentes must run before
	/// anything reads positionPlayers or propiedades.
	/// </summary>
	public virtual void Awake()
	{
		area=0;
		muertes[0]=false;
		muertes[1]=false;
		cambiandoArea=false;
		copiarComponentes();
		posicionInicial=positionregresos[0].position;
		distanciasReturn();
		orgSize=gameCamera.orthographicSize;
		objTrans=players[valorMayor].transform;
		maxPos=1;	
	}
	//componentes
	public virtual void copiarComponentes()
	{
		positionPlayers=new Transform[players.Length];
		propiedades = new mousePlayer[players.Length];
		for(int _i=0;_i<players.Length;_i+=1)
		{
			positionPlayers[_i]=players[_i].transform;
			propiedades[_i]=players[_i].GetComponent<mousePlayer>();
		}		
	}
	
	public virtual float distanciasCalcular(Vector3 posicion)
	{
		float distancia = Vector3.Distance(posicion,posicionInicial);
		return distancia;
	}
	
	public virtual void distanciasReturn()
	{
		// Indexes 0 and 1 directly, so players needs at least two entries.
		distancias[0] = distanciasCalcular(players[0].transform.position);
		distancias[1] = distanciasCalcular(players[1].transform.position);
		
		if(!muertes[0]&&!muertes[1])
		{
			// valorMayor is the index of the player farther from posicionInicial; a tie picks
			// player 1.
			if(!(distancias[0]<=distancias[1]))
				valorMayor=0;
			else
				valorMayor=1;
		}
		else if(muertes[0])
			valorMayor=1;
		else
			valorMayor=0;
	}
	
	/// <summary>
	/// id indexes the two-entry muertes array, so it must be 0 or 1.
	/// </summary>
	public virtual void muerte(int id)
	{
		muertes[id]=true;
	}
	
	public virtual void actualizarPosicionRegreso()
	{
		if(!muertes[0]&&!muertes[1])
		{
			posicion1=positionregresos[0].position;
			posicion2=positionregresos[0].position;
			// Only x differs from return point 0, so each distance is the player's horizontal gap
			// to it.
			posicion1.x=positionPlayers[0].position.x;
			posicion2.x=positionPlayers[1].position.x;
			
			distanci1=Vector3.Distance(posicion1,positionregresos[0].position);
			distanci2=Vector3.Distance(posicion2,positionregresos[0].position);
			
			// The player nearer to return point 0 gets that point and the other gets point 1; a
			// tie gives point 0 to player 1.
			if(!(distanci1>=distanci2))
			{
				propiedades[0].positionPlayer=positionregresos[0];

				propiedades[1].positionPlayer=positionregresos[1];
			}
			else
			{
				propiedades[1].positionPlayer=positionregresos[0];
				propiedades[0].positionPlayer=positionregresos[1];
			}
		}
		else if(muertes[0])
			propiedades[1].positionPlayer=positionregresos[0];
		else
			propiedades[0].positionPlayer=positionregresos[0];
			
		
	}

	public virtual void Update () 
	{
		float max;
		Vector2 position;
		
		actualizarPosicionRegreso();
		
		distanciasReturn();
		
		objTrans=players[valorMayor].transform;
		
		position=gameCamera.WorldToViewportPoint(objTrans.position);
		// The larger of the viewport x and y, plus 0.9, scales the camera size. maxPos grows at
		// once but shrinks by only 0.1 per frame, and never below 1. A target at viewport (0.5,
		// 0.7) aims for orgSize * 1.6.
		max=position.x;
		if(!(position.y<=max))
			max=position.y;
		max+=0.9f;
		if(!(max<=maxPos))
			maxPos=max;
		else
			if(!(max>=maxPos-0.1f))
			{
				maxPos-=0.1f;
				if(!(maxPos>=1))
					maxPos=1;
			}
		
		
		gameCamera.orthographicSize=Mathf.Lerp(gameCamera.orthographicSize,orgSize*maxPos,2*Time.deltaTime);
		
		// GameOver stops the panel from being set up again on later frames.
		if(!cambiandoArea&&!GameOver&&muertes[0]&&muertes[1])
		{
			resultadoObject.SetActiveRecursively(true);
			propiedadesText = resultadoObject.GetComponent<resultado>();
			propiedadesText.titutoloText="You Loose";
			propiedadesText.botonText="Aceptar";
			GameOver=true;
		}
		
		// With area 0, the player needs 10 comida; comida then resets and area 1 needs 20.
		if(!(puntaje.comida<(area+1)*10))
		{
			area+=1;
			puntaje.comida=0;
		}
		
	}
	
}
