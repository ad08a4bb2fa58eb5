using UnityEngine;

/// <summary>
/// Drives one fish on the water. It gets pushes on contact with "ola", "mar" and "cascada", runs
/// the mouse jump state machine in stados, and, when killer is set, chases the nearest active entry
/// of victims and bites anything tagged "player".
/// </summary>
[System.Serializable]
public class mousePlayer : MonoBehaviour
{
	/// <summary>
	/// Seconds a killer must spend in the area before it reacts to collisions or gains cooldown. It
	/// is compared against areaTime.
	/// </summary>
	static int TIME_TO_ATTACK = 10;

	public Camera gameCamera;
    public float stados;
    public ItemType tipo;
    public GameObject particula;
    private Transform child;
    public int id;
    private bool agregarRigidBody = false;
    public float dist;
    public Transform positionPlayer;

    public ParticleSystem splashParticle;

    private float esperar = 0;
    private float disableParticleTime = 0;

    /* SHARD KILLER */
	public bool killer;
	public AudioSource dangerAudio1;
	public AudioSource dangerAudio2;
	public Transform[] victims;

	private int lastPoints;
	private float nextAttack;
	private float areaTime;
	private Vector3 origPos;
	private float awakeme;
	private Vector3 lastPosition;
	private float mainAudioVol;

	public void Start() {
		child = transform.Find("point1");
		origPos = transform.position;
		// Captured once, so LateUpdate ducks the music relative to the starting volume instead of
		// compounding on already lowered values.
		mainAudioVol = Camera.main.audio.volume;
	}

    public void particulas()
    {
        Vector3 position = transform.position;
        position.z-=30;
        particula.transform.position = position;
        ParticleSystem particle = particula.particleSystem;
        particle.Play();
    }

    public void destruir()
    {
        // The rigidbody goes first and the whole hierarchy is deactivated, so this fish stops
        // colliding and updating. Parents receive "muerte" with this id.
        Destroy(rigidbody);
        stados = 0;
        SendMessageUpwards("muerte", id, SendMessageOptions.DontRequireReceiver);
        gameObject.SetActiveRecursively(false);
	 }
    
    public void OnCollisionEnter(Collision collision)
    {
        Vector3 position;
        int victim;
        
		// se come a otros peces o si lleva menos de 10 seg corriendo
		if (killer && areaTime <= TIME_TO_ATTACK) return;
            
        // The target defaults to the player anchor; a killer retargets below.
        position = positionPlayer.position;
            
        if (killer) {
        	// Cooldown shrinks only while colliding, faster the longer the fish has been in the
        	// area and the higher the level. For example, areaTime 20, deltaTime 0.02 and level 3
        	// remove 0.006.
        	nextAttack -= areaTime * 0.005f * Time.deltaTime * PageControl.levelNumber;
            if (nextAttack <= 0) {
            	nextAttack = 0;
                victim = getVictim();
                if (victim != -1) position = victims[victim].position;
            }
            else {
            	// While cooling down, the killer aims back at where it started.
            	position = origPos;
			}
        }
        
        dist = Vector3.Distance(transform.position, position);
        
        // Any contact while not in Marea resets to Fondo, unless the contact is water; then it
        // splashes and becomes Marea. Marea only ends when a jump sets Aire.
        if(tipo != ItemType.Marea)
        {
            tipo = ItemType.Fondo;
            if(collision.gameObject.tag.Equals("ola") ||collision.gameObject.tag.Equals("mar") || collision.gameObject.tag.Equals("cascada"))
            {
                particulas();
                SendMessageUpwards("playSound", "downSplash", SendMessageOptions.DontRequireReceiver);
                tipo=ItemType.Marea;
            }
        }
        if (collision.gameObject.tag == "ola" && tipo != ItemType.Aire)
        {

            // The swim sound needs speed over 15; sonidosGame drops repeats while another splash
            // or swim sound is still counting down.
            float magnitude = rigidbody.velocity.magnitude;

            if(magnitude > 15)
            SendMessageUpwards("playSound","nadando", SendMessageOptions.DontRequireReceiver);
        } 
        
        if (collision.gameObject.tag == "mar")
        {
        
            // Far from the target (over 70), the fish is pushed along x toward it with dist capped
            // at 200 and 900 up. Closer, it gets only 700 up.
            if(dist > 70)
            {
                // esta a la derecha del player, mar atrás
                if (transform.position.x > position.x)
                {
                    // 200 es el maximo
                    if(dist > 200) dist = 200;
                    // se acaba de morir tiene que ir súper rápido a comerse algo antes que le ganen
                    if (resultado.isVisible()) dist = 0;
                    
                    // A hunting push is ten times the normal x push with six times the lift. At
                    // dist 200 it is -6000 instead of -600.
                    if (killer && nextAttack <= 0 && !resultado.isVisible())
                    	gameObject.rigidbody.AddForce(new Vector3(-dist*30,5400,0));
           			else
                    	gameObject.rigidbody.AddForce(new Vector3(-dist*3,900,0));
                }
                // está a la izquierda del player, mar adelante
                else
                {
                    // 200 es el maximo
                    if(dist > 200) dist = 200;
                    // la distancia maxima es de 70 para comerse a los pecesitos
                    if (killer) dist = 70;
                    // A killer always uses the fixed 70 here, giving 210 on x.
                    gameObject.rigidbody.AddForce(new Vector3(dist*3,900,0));
                }
            }
            else
            {
                gameObject.rigidbody.AddForce(new Vector3(0,700,0));
            }
        }
        
        if (killer && collision.gameObject.tag == "player") {
            SendMessageUpwards("playSound", "bite", SendMessageOptions.DontRequireReceiver);
            // tipoPart must reach the receiver before crearParticulas, which reads the stored
            // type.
            SendMessageUpwards("tipoPart", TipeItem.peces, SendMessageOptions.DontRequireReceiver);
            SendMessageUpwards("crearParticulas", collision.transform.position, SendMessageOptions.DontRequireReceiver);
            collision.gameObject.SendMessage("destruir",SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public void OnCollisionStay(Collision collision)
    {
        if(collision.gameObject.tag == "piedra" || collision.gameObject.tag == "cascada")
        {
            // Local down axis. A rock or waterfall on that side pushes the fish back 200 and up
            // 50.
            Vector3 fwd = transform.TransformDirection (Vector3.down);
            Vector3 dif = collision.transform.position-transform.position;
            if(Vector3.Dot(fwd,dif)>0)
                gameObject.rigidbody.AddForce(new Vector3(-200,50,0));
        }
        if(collision.gameObject.tag == "ola" || collision.gameObject.tag == "cascada" || collision.gameObject.tag == "mar")
        {
            if (!splashParticle.isPlaying)
                splashParticle.Play();
            // Each contact frame keeps the splash alive 0.75 s past the last contact; LateUpdate
            // stops it afterwards.
            disableParticleTime = Time.time + 0.75f;
        }
        if (collision.gameObject.tag == "mar" && tipo != ItemType.Aire)
        {
            Vector3 position = positionPlayer.position;
            
            if (killer) {
            	int victim = getVictim();
                if (victim != -1) position = victims[victim].position;
            }
            dist = Vector3.Distance(transform.position, position);
        
            // The stay push is gentler: x is the signed distance capped at ±200, with y at 100.
            // Within 20 there is only lift.
            if(dist > 20)
            {
                // 200 es el maximo
                if(dist > 200) dist = 200;
                // esta a la derecha del player, mar atrás
                if (transform.position.x > position.x) dist = -dist;
                
                // se acaba de morir tiene que ir súper rápido a comerse algo antes que le ganen
                if (resultado.isVisible()) dist = 0;
                gameObject.rigidbody.AddForce(new Vector3(dist,100,0));
            }
            else
            {
                gameObject.rigidbody.AddForce(new Vector3(0,100,0));
            }
        }
    }
    
    /// <summary>
    /// Index of the nearest active victim by x distance alone. Returns -1 when victims is empty or
    /// none is active, so callers must check before indexing. Distances of 100000 or more are never
    /// picked.
    /// </summary>
    public int getVictim()
	{
		int victim = -1;
		
		float dist;
		float minDist = 100000;
		
		// se busca la victim mas cercana y que no haya sido comida
		for (int counter = 0; counter < victims.Length; counter++) {
			if (!victims[counter].active) continue;
			
			dist = Mathf.Abs(transform.position.x - victims[counter].position.x);
			if (dist < minDist) {
				minDist = dist;
				victim = counter;
			}
		}
		
		return victim;
	}
    
    // dibuja un rayo desde el centro del auto
    // hacia abajo para detectar el contacto con el suelo
    // Esta función es de Unity solo que se grafica solo en el escenario editor
    public void OnDrawGizmos(){
        Vector3 fwd = transform.TransformDirection (Vector3.down);
 
        Debug.DrawRay(transform.position, fwd*10, Color.green);
    }

    /// <summary>
    /// In the air the fish rolls on z with its vertical speed, clamped to 95..120 degrees. It then
    /// eases toward 99 degrees. There are two easing passes of 15*deltaTime each, so the tilt moves
    /// up to 30 degrees per second.
    /// </summary>
    public void alturaVista()
        {
            if(tipo == ItemType.Aire) {
                Vector3 delta = Vector3.zero;
                delta.z = rigidbody.velocity.y;
                transform.Rotate (delta * Time.deltaTime);

                Vector3 eulerangles = transform.rotation.eulerAngles;
                Quaternion qbis = transform.rotation;
                qbis.eulerAngles = new Vector3(eulerangles.x,eulerangles.y,Mathf.Clamp (eulerangles.z, 95, 120));
                transform.rotation = qbis;
            }


            float tilt =  Mathf.MoveTowardsAngle(transform.eulerAngles.z,99,15 * Time.deltaTime);
            Vector3 euler = transform.eulerAngles;
            euler.z = tilt;
            transform.eulerAngles= euler;

            float tilt2 =  Mathf.MoveTowardsAngle(transform.eulerAngles.z,99,15*Time.deltaTime);
            Vector3 euler2 = transform.eulerAngles;
            euler2.z = tilt2;
            transform.eulerAngles= euler2;
        }

        public void LateUpdate () {
        
        	areaTime += Time.deltaTime;
        	
        	// Once past TIME_TO_ATTACK and ready, new food adds cooldown, less on higher levels.
        	// For example, 5 more food on level 5 adds 5*0.2*10 = 10.
        	if (areaTime > TIME_TO_ATTACK && nextAttack <= 0 && puntaje.comida != lastPoints) {
            	nextAttack += (puntaje.comida - lastPoints) * 0.2f * (15 - PageControl.levelNumber);
            	lastPoints = puntaje.comida;
            }
            
            // A fish that has not moved for over 0.1 s is woken and kicked up with 900, so it
            // never stays asleep.
            if (transform.position == lastPosition) {
            	awakeme += Time.deltaTime;
            
            	if (awakeme > 0.1f) {
            		awakeme = 0;
            		rigidbody.WakeUp();
            		rigidbody.AddForce(new Vector3(0,900,0));
            	}
            }
            else {
            	lastPosition = transform.position;
            	awakeme = 0;
            }
        
            if (Time.time > disableParticleTime && splashParticle.isPlaying) {
                splashParticle.Stop();
            }
            // Guarded because destruir removes the rigidbody.
            if (gameObject.rigidbody) alturaVista();
            
            if(!killer)
            {
            	// A normal fish past local x -250 dies; a killer is held at -250 instead.
            	if (transform.localPosition.x < -250) destruir();
            }
            else
            {
            	if (transform.localPosition.x < -250) {
            		Vector3 localPos = transform.localPosition;
            		localPos.x = -250;
            		transform.localPosition = localPos;
					gameObject.rigidbody.WakeUp();
                }
                else {
                    float area;
                    int victim;

                    // se busca la victim mas cercana y que no haya sido comida
					victim = getVictim();
                    if (victim != -1) {
                    	// Danger from 0 to 1 by x distance to the nearest victim within 400. A
                    	// victim 100 away gives 0.75; with no active victim the danger is 1.
                    	area = 400 - Mathf.Abs(transform.position.x - victims[victim].position.x);
                        
                        if (area < 0) area = 0;
                        area /= 400.0f;
                    }
                    else {
                        area = 1.0f;
                    }

                    // Above 0.7, track 1 settles at 0.7 and track 2 follows the danger. Below it,
                    // track 1 follows the danger and track 2 fades out.
                    if (area > 0.7f) {
                        dangerAudio1.volume = Mathf.Lerp(dangerAudio1.volume, 0.7f, 5 * Time.deltaTime);
                        dangerAudio2.volume = Mathf.Lerp(dangerAudio2.volume, area, 2 * Time.deltaTime);
                    }
                    else {
                        dangerAudio1.volume = Mathf.Lerp(dangerAudio1.volume, area, 2 * Time.deltaTime);
                        dangerAudio2.volume = Mathf.Lerp(dangerAudio2.volume, 0, 5 * Time.deltaTime);
                    }
                    
                    // At danger 1 the music target is 10% of its starting volume.
                    Camera.main.audio.volume = Mathf.Lerp(Camera.main.audio.volume, mainAudioVol * (1 - area * 0.9f), 2 * Time.deltaTime);
                }
            }
            //aca es donde se detecta el saltar, solo cuando no esta en el aire
            // y cuando la camara no esta en modo cambiando de area
            if(puntaje.w > 0 && !killer)
            {
                // escucha por el click o para saltar.
                if (stados == 0)
                {
                        if(!controlCamara.cambiandoArea && tipo != ItemType.Aire)
                        {
                            if(Input.GetKey(KeyCode.Mouse0))
                            {
                                // plano centro de la camara
                                Vector2 vector1 = gameCamera.WorldToViewportPoint(transform.position);
                                // posicion del mouse en relacion a la camara
                                Vector2 vector2 = gameCamera.ScreenToViewportPoint (Input.mousePosition);       
                                // Squared viewport distance. 0.003 allows about 0.055 of the
                                // screen around the fish.
                                float distances = (vector1 - vector2).sqrMagnitude;
                                // una pequeña zona muerta para comenzar a morrder en el circulo
                                if(distances<0.003f)
                                {
                        		    stados = 1;
                                }
                            }
                        }
                }
                // vigila y el usuario maneja a player, despues del click viene en
                //caso1
                // cambiar el estado a 2 para que el player salte
                else if (stados == 1)
                {
                        Vector3 mainPos = gameCamera.ScreenToWorldPoint(Input.mousePosition);
                        
                        // Depth is matched so only the x/y offset counts.
                        mainPos.z = transform.position.z;
                        // The squared distance becomes the launch force, capped at 5000 (about 71
                        // units of drag). Dragging past the cap launches at once; releasing under
                        // 500 (about 22 units) cancels.
                        float distances1 = (transform.position - mainPos).sqrMagnitude;
                        // la fuerza maxima del resorte esta en 5000
                        
                        if(distances1 > 5000)
                        {
                            distances1 = 5000;
                            stados = 2;
                        }
                        else
                        {
                            // el usuario solto el click
                            if(Input.GetKeyUp(KeyCode.Mouse0))
                            {
                                // menos de la mitad tiene un cardo salto corto
                                if(distances1 >= 500)
                                    stados = 2;
                                else
                                    stados = 0;
                            }
                        }
                        // Para tener un área en el cual el nivel pueda ser jugado
                        // y no sea un total degenere. Si se regula el Y o el X, el juego
                        // se convierte en un hijo de %$&#@zÑñ #@%&%$&%.
                        if(stados == 2)
                        {
                            // Aim is limited to at most 40 units behind the fish.
                            if(mainPos.x < transform.position.x - 40)
                                mainPos.x = transform.position.x - 40;

                            child.transform.position = transform.position;
                            child.transform.LookAt(mainPos);
                            if(tipo == ItemType.Marea) {
                                particulas();
                                SendMessageUpwards("playSound", "jumpSplash", SendMessageOptions.DontRequireReceiver);
                            }

                            // salto a la dirección del puntero
                            Vector3 fwd = child.transform.TransformDirection (Vector3.forward);
                            rigidbody.AddForce(fwd*distances1);
                            tipo= ItemType.Aire;
                            // One second of forced Aire before another press is accepted.
                            esperar = 1;
                            stados = 3;
                        }
                }
                // espera hasta tocar el suelo nuevamente y regresa al estado inicial
                // tambien se coloca en el aire, ya que si no se detecta como un juego
                // burdo porque salta muy poco...
                else if (stados == 3)
                {
                        tipo= ItemType.Aire;
                        esperar -= Time.deltaTime;
                        if(esperar <=0)
                            stados = 0;
                }
            }        
        }
}
