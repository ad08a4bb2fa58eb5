/*
 * Keeps a persistent gold counter in PlayerPrefs, grants free gold over time up to a ceiling, and
 * draws the counter with a fill gauge in a screen corner through immediate-mode GUI. One instance
 * survives scene loads, and the static API works on the static gold value; when the instance
 * exists, Add and Spend also move its schedule. Time is counted in whole minutes: awakeTime from
 * the clock at Awake plus elapsedTime seconds, compared against the stored nextTime. Update and
 * resume from pause call incrementEarns, which turns the passed minutes into coins through Add,
 * and Add restarts the timer.
 */
using UnityEngine;
using System.Collections;

public class Collector : MonoBehaviour
{
  /// <summary>
  /// Pulse states for Update: Add sets SCALE_UP, which grows curScale toward 1.3, and SCALE_DOWN
  /// then brings it back to 1.
  /// </summary>
  private const int SCALE_NONE = 0;
  private const int SCALE_UP   = 1;
  private const int SCALE_DOWN = 2;
  
  /// <summary>
  /// Minutes: smallInterval is the wait after each grant, largeInterval the extra minutes per
  /// additional coin when catching up, and maxEarnWhenReturn caps the coins granted in one
  /// catch-up.
  /// </summary>
  public int   smallInterval = 10;
  public int   largeInterval = 60;
  public int   earn = 1;
  public int   maxEarnWhenReturn = 5;
  /// <summary>
  /// Fractions of the overlay texture's height kept out of the gauge at the top and bottom;
  /// DrawImage maps the fill into the band between them.
  /// </summary>
  public float overlayCropTop = 0.1f;
  public float overlayCropBottom = 0.1f;
  /// <summary>
  /// offset and the static shift are added to the 0.1 / 0.165 screen-fraction anchor in every
  /// drawing routine and in moveStar.
  /// </summary>
  public Vector2 offset;
  public AudioClip audioClip;
  
  const string GOLD_KEY = "Gold";
  const string TIME_KEY = "Time";
  const int    INITIAL_GOLD = 20;
  const int    FREE_GOLD_TOTAL = 10;
  
  private long pauseTime = -1;
  private Texture bkg;
  private Texture iconOverlay;
  private Texture icon;
  private float   curScale = 1;
  
  /// <summary>
  /// nextTime and awakeTime hold minutes from GetTime, while elapsedTime holds seconds since Awake,
  /// including long pauses.
  /// </summary>
  private long  nextTime;
  private long  awakeTime;
  private float elapsedTime;
  
  private int scaleState;
  
  private GUIStyle style;
  private ParticleSystem particle;
  private AudioClip sound;
  
  /// <summary>
  /// Flipped on each moveStar call, so successive flights arc to opposite sides.
  /// </summary>
  private bool side;
  
  public static Vector2 shift;
  
  static int gold;
  static Collector instance;
  
  public Collector() {}
  
  //------------------------------
  //  Static Fn
  //------------------------------
  static bool visible = true;
  public static void Show() {
    visible = true;
  }
  public static void Hide() {
    visible = false;
  }
  
  public static int Get() {
    return gold;
  }
  
  /// <summary>
  /// Every call restarts the free-coin timer at the current minute plus smallInterval and saves it.
  /// </summary>
  public static void Add(int val) {
      gold += val;
      PlayerPrefs.SetInt(GOLD_KEY, gold);
      
      if(instance != null) {
        instance.scaleState = SCALE_UP;
        instance.nextTime = instance.awakeTime + (long)(instance.elapsedTime/60) + instance.smallInterval;
        PlayerPrefs.SetString(TIME_KEY, instance.nextTime.ToString());
      }
      
      PlayerPrefs.Save();
  }
  
  public static bool Spend(int val, Vector3 target) {
    return Spend(val, target, null);
  }
  /// <summary>
  /// func runs only when the spend succeeds and an instance exists: after the particle flight if
  /// the particle loaded, otherwise at once.
  /// </summary>
  public static bool Spend(int val, Vector3 target, System.Action func) {
    bool success = Spend(val);
    
    if(success && instance != null) {
      
      AudioClip _clip = instance.sound;
      if(instance.audioClip != null) {
        _clip = instance.audioClip;
      }
      
      AudioSource.PlayClipAtPoint(_clip, Vector3.zero);
      
      if(instance.particle != null) {
        instance.StartCoroutine(instance.moveStar(target, func));
      } else if(func != null) {
        func();
      }
    }
    
    return success;
  }
  
  public static bool Spend(int val) {
    bool success = false;
    
    // A spend that would go negative is refused and gold is left unchanged; for example gold 3 and
    // val 5 returns false.
    if(gold - val >= 0) {
      gold -= val;
      PlayerPrefs.SetInt(GOLD_KEY, gold);
      
      // When a spend takes gold from at or above the ceiling to below it, the wait for the next
      // coin starts now; for example 12 minus 4 leaves 8 and resets nextTime.
      if(instance != null && gold < FREE_GOLD_TOTAL && gold+val >= FREE_GOLD_TOTAL) {
        instance.nextTime = instance.awakeTime + (long)(instance.elapsedTime/60) + instance.smallInterval;
      }
      
      PlayerPrefs.Save();
      
      success = true;
    }
    
    return success;
  }
  
  /// <summary>
  /// Milliseconds until the next free coin, 0 if already due, or -1 with no instance or gold at the
  /// ceiling; awakeTime 1000, elapsedTime 90.5 s and nextTime 1010 give 60600000 - 60090500 =
  /// 509500.
  /// </summary>
  public static long GetTimeRemain() {
    long diff = -1;
    if(instance != null && gold < FREE_GOLD_TOTAL) {
      diff = instance.awakeTime*60000 + (int)(instance.elapsedTime*1000);
      diff = instance.nextTime*60000 - diff;
      if(diff < 0) diff = 0;
    }
    return diff;
  }
  
  
  /// <summary>
  /// DateTime ticks are 100 ns, so dividing by 600,000,000 yields whole minutes of local time.
  /// </summary>
  private static long GetTime() {
    return (System.DateTime.Now.Ticks/600000000);
  }
  
  void Awake() {
    
    if(instance == null) {
      instance = this;
    
      useGUILayout = false;
      
      Random.seed = (int)System.DateTime.Now.Ticks;
      
      awakeTime = GetTime();
      
      gold = PlayerPrefs.GetInt(GOLD_KEY, INITIAL_GOLD);
      
      // A saved schedule lets coins accrue for minutes that passed while the game was closed;
      // without one, the first coin is due smallInterval minutes from now.
      if(PlayerPrefs.HasKey(TIME_KEY) && long.TryParse(PlayerPrefs.GetString(TIME_KEY), out nextTime)) {
        incrementEarns();
        
      } else {
        nextTime = awakeTime + smallInterval;
        PlayerPrefs.SetString(TIME_KEY, nextTime.ToString());
        PlayerPrefs.Save();
      }
      
      style = new GUIStyle();
      style.normal.textColor = Color.white;
      style.alignment = TextAnchor.MiddleCenter;
    
      // Without this prefab, Spend skips the flight animation and calls func at once.
      GameObject go = Resources.Load("Collector/Particle", typeof(GameObject)) as GameObject;
      if(go != null) {
        go = Instantiate(go) as GameObject;
        DontDestroyOnLoad(go);
        particle = go.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
      }
      
      sound = Resources.Load("Collector/Sound", typeof(AudioClip)) as AudioClip;
      
      DontDestroyOnLoad(gameObject);
    } 
    else {
      // Only the first Collector survives, and later copies destroy themselves.
      Destroy(gameObject);
    }
  }
  
  void Start() {
    if(instance == this) {
      bkg  = Resources.Load("Collector/Frame") as Texture;
      iconOverlay  = Resources.Load("Collector/IconOverlay") as Texture;
      icon = Resources.Load("Collector/Icon") as Texture;
    }
  }
  
  // Update is called once per frame
  void Update() {
    
    elapsedTime += Time.deltaTime;
    
    incrementEarns();
    
    switch(scaleState) {
    
      case SCALE_UP:
        // Lerp scaled by frame time never lands exactly, so the 1.29 and 1.01 thresholds end each
        // phase.
        curScale = Mathf.Lerp(curScale, 1.3f, 10*Time.deltaTime);
        if(curScale > 1.29f) scaleState = SCALE_DOWN;
        break;
      
      case SCALE_DOWN:
        curScale = Mathf.Lerp(curScale, 1f, 10*Time.deltaTime);
        if(curScale < 1.01f) {
          curScale = 1;
          scaleState = SCALE_NONE;
        }
        break;
    }
  }
  
  /// <summary>
  /// Paused seconds count toward the timer only when the pause is longer than smallInterval minutes
  /// (600 s when it is 10); shorter pauses are not added.
  /// </summary>
  void OnApplicationPause(bool pause) {
    if(instance == this) {
      if(pause) {
        pauseTime = System.DateTime.Now.Ticks/10000000;
      }
      else if(pauseTime != -1) {
        long elapsed = System.DateTime.Now.Ticks/10000000 - pauseTime;
        
        if(elapsed > smallInterval*60)
          elapsedTime += elapsed;
        
        incrementEarns();
        
        pauseTime = -1;
      }
    }
  }
  
  void incrementEarns() {
    int earns = calculateEarns();
    if(earns > 0) {
      // When the device has no network, a single grant gives at most 2 coins.
      if(Application.internetReachability == NetworkReachability.NotReachable)
        if(earns > 2)
          earns = 2;
      
      // Keeps gold from passing FREE_GOLD_TOTAL; gold 8 with earns 5 gives 2, and gold already at
      // or above the ceiling gives nothing.
      if(gold + earns > FREE_GOLD_TOTAL)
        earns = FREE_GOLD_TOTAL - gold;
      
      if(earns > 0)
        Add(earns);
    }
  }
  
  /// <summary>
  /// One coin once nextTime is reached, plus one per full largeInterval beyond it, up to
  /// maxEarnWhenReturn; nextTime 100, current minute 185 and largeInterval 60 give 2.
  /// </summary>
  int calculateEarns() {
    int earns = 0;
    
    long cur = awakeTime + (long)(elapsedTime/60);
    if(cur >= nextTime) {
      ++earns;
      cur -= nextTime;
      while(cur >= largeInterval) {
        cur -= largeInterval;
        ++earns;
        
        if(earns >= maxEarnWhenReturn) break;
      }
    }
    
    return earns;
  }
  
  IEnumerator moveStar(Vector3 target, System.Action func) {
    
    Transform _trans = particle.transform;
    
    // Same layout as DrawImage, but y is measured from the bottom because ScreenToWorldPoint uses
    // a bottom-left origin; the 0.12 frame widths match the icon offset in OnGUI.
    float _aspect = (float)Screen.width/(float)Screen.height;
    float _centerX = Screen.width * (0.1f + offset.x + shift.x);
    float _centerY = Screen.height - Screen.height * (0.165f + offset.y + shift.y);
    // Landscape gives Screen.height/768 and portrait Screen.width/768; 1024x768 gives 1.
    float _factor;
    if(_aspect > 1)
      _factor = (float)Screen.width/(768f*_aspect);
    else
      _factor = (float)Screen.width/768f;
      
    _centerX += 0.12f*bkg.width*_factor;
    
    Vector3 _start = Camera.main.ScreenToWorldPoint(new Vector2((int)_centerX, (int)_centerY));
    // Puts the particle 2 units past the camera's near-plane distance along z, with the target at
    // the same depth.
    _start.z = Camera.main.transform.position.z + Camera.main.near + 2;
    target.z = _start.z;
    
    _trans.position = _start;
    particle.Stop();
    particle.Play();
    
    Vector3 _center = (_start + target) * 0.5f;
    // Moves the arc's pivot one unit up or down, so the Slerp part bends the path.
    _center += new Vector3(0,1,0) * (side ? -1 : 1);
    side = !side;
    
    _start -= _center;
    target -= _center;
    
    float _lerp = 0;
    float _range = Random.Range(0.2f, 0.35f);
    // _lerp grows by frame time, so the flight lasts about 0.95 s and then snaps onto the target.
    do {
      yield return false;
      _lerp += Time.deltaTime;
      Vector3 _pos = Vector3.Lerp(Vector3.Lerp(_start, target, _lerp), Vector3.Slerp(_start, target, _lerp), _range) + _center;
      _pos.z = target.z;
      _trans.position = _pos;
      
    } while(_lerp < 0.95f );
    
    _trans.position = target + _center;
    
    do {
      yield return false;
    } while(particle.isPlaying);
    
    if(func != null)
      func();
  }
  
  //------------------------------
  //  GUI
  //------------------------------
  void OnGUI() {
    if(instance == this && visible) {
      DrawImage(bkg, new Vector2(0, 0), 0.6f);
      DrawImage(icon, new Vector2(0.12f, 0.01f), 0.4f);
      
      if(gold < FREE_GOLD_TOTAL) {
        // Fraction of the current interval already passed; smallInterval 10 with 150000 ms left
        // gives 1 - 150000/600000 = 0.75.
        float _fill = 1-(float)GetTimeRemain() / (float)(smallInterval * 60000);
        Vector2 _crop = new Vector2(overlayCropTop, overlayCropBottom);
        DrawImage(iconOverlay, new Vector2(0.12f, 0.01f), 0.4f, 0, _fill, _crop);
      }
      
      DrawText(gold.ToString(), new Vector2(-0.12f, -0.02f), curScale);
    }
  }
  
  void DrawImage(Texture img, Vector2 offset) {
    DrawImage(img, offset, 1f, 0);
  }
  
  void DrawImage(Texture img, Vector2 offset, float scale) {
    DrawImage(img, offset, scale, 0);
  }
  
  void DrawImage(Texture img, Vector2 offset, float scale, float angle) {
    DrawImage(img, offset, scale, angle, 1, Vector2.zero);
  }
  
  /// <summary>
  /// offset is measured in frame-texture sizes from the anchor, with positive y going up, so bkg
  /// must be loaded before any draw; the image is centered on that point and rotated about it when
  /// angle is nonzero.
  /// </summary>
  void DrawImage(Texture img, Vector2 offset, float scale, float angle, float fill, Vector2 crop) {
    float centerX, centerY;
    float newX, newY;
    
    float aspect = (float)Screen.width/(float)Screen.height;
    centerX = Screen.width * (0.1f + this.offset.x + shift.x);
    centerY = Screen.height * (0.165f + this.offset.y + shift.y);
    
    float fact;
    if(aspect > 1)
      fact = (float)Screen.width/(768f*aspect);
    else
      fact = (float)Screen.width/768f;
      
    newX = (float)(img.width) * scale * fact;
    newY = (float)(img.height) * scale * fact;
    offset.x = (int)(centerX + offset.x * (float)(bkg.width*fact));
    offset.y = (int)(centerY - (offset.y * (float)(bkg.height*fact)));
    
    Matrix4x4 _matrix = GUI.matrix;
    
    if(angle != 0) {
      GUIUtility.RotateAroundPivot(angle, offset);
    }
    
    offset.x -= newX * 0.5f;
    offset.y -= newY * 0.5f;
    
    if(fill > 1)
      fill = 1;
    else if(fill < 0)
      fill = 0;
    
    float _ctop = crop.x;
    float _cbot = crop.y;
      
    // Maps fill into the band left by the crop; a crop of 0.1 and 0.1 with fill 0.5 gives 0.1 +
    // 0.8 * 0.5 = 0.5, and fill 0 gives 0.1.
    fill = _cbot + ((1f - (_ctop+_cbot)) * fill);
    fill += fill == 1 ? _ctop : 0;
      
    // Height is cut to whole pixels and fill is recomputed from it, so the texture coordinates
    // match the drawn height.
    float _y = (int)(newY * fill);
    fill = _y / newY;
    
    // Draws only the bottom slice of both the rectangle and the texture, so the gauge fills
    // upward.
    GUI.DrawTextureWithTexCoords(new Rect(offset.x, offset.y + (newY-_y), newX, _y), img, new Rect(0, 0, 1, fill));
    
    if(angle != 0)
      GUI.matrix = _matrix;
  }
  
  void DrawText(string text, Vector2 offset, float scale) {
    float centerX, centerY;
    float newX, newY, newW, newH;
    
    float aspect = (float)Screen.width/(float)Screen.height;
    centerX = Screen.width * (0.1f + this.offset.x + shift.x);
    centerY = Screen.height * (0.165f + this.offset.y + shift.y);
    
    float fact;
    if(aspect > 1)
      fact = (float)Screen.width/(768f*aspect);
    else
      fact = (float)Screen.width/768f;
      
    offset.x = (int)(centerX + offset.x * (float)(bkg.width*fact));
    offset.y = (int)(centerY - (offset.y * (float)(bkg.height*fact)));
    
    // Font size follows the layout factor and the pulse scale; the label box is 80 reference
    // pixels wide and centered on the point.
    style.fontSize = (int)(40 * fact * scale);
    
    newW = 80 * fact;
    newH = style.lineHeight;
    newX = offset.x - newW * 0.5f;
    newY = offset.y - newH * 0.5f;
    GUI.Label(new Rect(newX, newY, newW, newH), text, style);
  }
}
