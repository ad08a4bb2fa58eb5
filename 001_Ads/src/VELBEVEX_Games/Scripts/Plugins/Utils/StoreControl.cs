/*
 * Runs in-app purchases and restores through GoogleIABControl and shows a modal overlay with a
 * spinner while connecting, then a success or failure sign. A single persistent instance holds the
 * state machine: Purchase and RestorePurchases start only when state is END, switch to CONNECT and
 * fade the overlay in. The store's reply, or a timeout, sets SUCCESS or FAIL; the result shows for
 * five seconds or until a click, then the overlay fades out, and once it is fully hidden the
 * purchase callback receives END. A purchase asked for before the store is ready waits in
 * toPurchaseID until initialization ends.
 */
using UnityEngine;
using System.Collections;

public class StoreControl : MonoBehaviour
{
  /// <summary>
  /// Offsets from screen center measured in window-texture sizes, with positive y going up.
  /// </summary>
  public Vector2 messageOffset;
  public Vector2 spinOffset;
  public Vector2 signOffset;
  
  /// <summary>
  /// Seconds in CONNECT before the request ends as FAIL.
  /// </summary>
  public int purchaseTimeoutSecs = 60;
  
  public StoreProduct[] productsID;
  
  public string androidPublicKey;
  
  System.Action<int> callback;
  System.Action<StoreProduct[]> restoreCallback;
  string toPurchaseID;
  
  /// <summary>
  /// A 1x1 half-transparent black texture stretched over the screen to dim it.
  /// </summary>
  Texture2D dummy;
  Texture bkg;
  Texture spin;
  Texture signOK;
  Texture signNG;
  Texture msg;
  Texture msgOK;
  Texture msgNG;
  
  /// <summary>
  /// A Time.time deadline; in FAIL or SUCCESS, a value of 0 means the result was dismissed.
  /// </summary>
  float timeout;
  
  int angle;
  float nextAngle;
  
  float alpha;
  float targetAlpha;
  
  /// <summary>
  /// CONNECT is private, so callbacks only ever receive FAIL, SUCCESS or END.
  /// </summary>
  int state;
  const int CONNECT = -1;
  public const int FAIL = 0;
  public const int SUCCESS = 1;
  public const int END = 2;
  
  static StoreControl instance;
  
  //------------------------------
  //  Unity Fn
  //------------------------------
  void Awake() {
    if(instance == null) {
      instance = this;
      DontDestroyOnLoad(gameObject);
      
    } else {
      Destroy(gameObject);
    }
    
    // Each copy starts idle, so Purchase can begin.
    state = END;
  }
  
  /// <summary>
  /// Called with the list of products once the store has initialized.
  /// </summary>
  public static System.Action<StoreProduct[]> persistentCallback;
 
   void Start() {
    if(instance == this) {
      
      if(persistentCallback == null)
        Debug.LogWarning("'persistentCallback' not assigned.");
      
      GoogleIABControl.Init(productsID, storeInitialized, androidPublicKey.Trim());
      
      dummy = new Texture2D(1, 1);
      dummy.SetPixel(0, 0, new Color(0, 0, 0, 0.5f));
      dummy.Apply();
      
      bkg   = Resources.Load("Store/Window")    as Texture;
      spin  = Resources.Load("Store/Spin")      as Texture;
      signOK= Resources.Load("Store/SignOK")    as Texture;
      signNG= Resources.Load("Store/SignNG")    as Texture;
      msg   = Resources.Load("Store/en/Message")    as Texture;
      msgOK   = Resources.Load("Store/en/MessageOK")    as Texture;
      msgNG   = Resources.Load("Store/en/MessageNG")    as Texture;
    }
  }
  
  /// <summary>
  /// On success it reports the products, then sends any queued purchase and restarts its timeout;
  /// on null it retries Init every 5 s until success.
  /// </summary>
  void storeInitialized(object obj) {
    Debug.Log("STORE INITIALIZED");
    
    if(obj != null) {
      if(persistentCallback != null) {
        StoreProduct[] _products = obj as StoreProduct[];
        persistentCallback(_products);
      }
      
      if(toPurchaseID != null) {
        GoogleIABControl.Purchase(toPurchaseID, purchaseFinished);
        timeout = Time.time + purchaseTimeoutSecs;
      }
    } else {
      StartCoroutine(reinitialize());
    }
  }
  
  IEnumerator reinitialize() {
    yield return new WaitForSeconds(5);
    GoogleIABControl.Init(productsID, storeInitialized, androidPublicKey.Trim());
  }

  void OnApplicationQuit() {
    GoogleIABControl.ApplicationQuit();
    
    StopAllCoroutines();
  }
  
  void Update() {
    
    if(targetAlpha != alpha) {
      // Fades in at rate 3 and out at rate 8 per second, snapping once within 0.01.
      alpha = Mathf.Lerp(alpha, targetAlpha, (targetAlpha == 1 ? 3 : 8)*Time.deltaTime);
      
      float _diff = targetAlpha - alpha;
      
      if(_diff > -0.01f && _diff < 0.01f) {
        alpha = targetAlpha;
        
        // END is reported once, when the fade-out after a result ends; clearing callback stops a
        // repeat.
        if(state == END) {
          if(callback != null) {
            callback(END);
            callback = null;
          }
        }
      }
    }
    
    switch(state) {
      
      case CONNECT: // Connecting
        // The spinner steps 30 degrees every 0.1 s, a full turn in 1.2 s.
        if(Time.time > nextAngle) {
          nextAngle = Time.time + 0.1f;
          angle += 30;
          if(angle >= 360) angle = 0;
        }
        
        // With no reply in time, the request ends as FAIL; in the editor no request is sent, so
        // every purchase ends this way.
        if(Time.time > timeout) {
          purchaseFinished(null);
        }
        break;
        
      case FAIL: // fail
      case SUCCESS: // success
        
        // Set 5 s ahead by purchaseFinished or restoreFinished; a click or that deadline starts
        // the fade-out.
        if(timeout != 0) {
          if(Time.time > timeout || Input.GetMouseButtonDown(0)) {
            timeout = 0;
            
            targetAlpha = 0;
            state = END;
          }
        }
        
        break;
    }
  }
  
  //----------------------------
  /// Get Products
  //----------------------------
  public static StoreProduct[] GetProducts() {
    return GoogleIABControl.GetProducts();
  }
  
  /// <summary>
  /// Find a product by name.
  /// </summary>
  /// <param name="name">
  /// Name to look for.
  /// <see cref="StoreProduct"/>
  /// </param>
  /// <returns>
  /// returns the StoreProduct, or null
  /// </returns>
  public static StoreProduct GetProductName(string name) {
    return GoogleIABControl.GetProductName(name);
  }
  
  //------------------------------
  //  Purchase Item
  //------------------------------
  /// <summary>
  /// Purchase an product.
  /// </summary>
  /// <param name="product">
  /// Name of the product (as defined in the inspector).
  /// </param>
  
  /// <param name="callback">
  /// A function that will be called when the purchase completed.
  /// It will receive one argument with the value of one of these.
  /// 
  /// - 0 : Canceled or failed purchase.
  /// - 1 : Purchase successful.
  /// - 2 : Dialog has closed. Call this after the previous purchase to have a chance 
  /// to grant any remaining consumables (SUCCESS can happen immediately after the purchase but END 
  /// comes after animation has completed), or just pass always 'null'.
  /// </param>
  public static void Purchase(string product, System.Action<int> callback) {
    
    // Ignored while another request or its result is still on screen.
    if(instance && instance.state == END) {
      instance.state = CONNECT;
      instance.targetAlpha = 1;
      instance.callback = callback;
      
      if(Application.isEditor) {
        
      } else {
        
        instance.toPurchaseID = null;
        string _key = instance.getID(product);
        
        // If the store is not ready, the ID is kept and storeInitialized sends it.
        if(GoogleIABControl.StoreReady()) {
          GoogleIABControl.Purchase(_key, instance.purchaseFinished);
        } else {
          instance.toPurchaseID = _key;
        }
      }
      
      // The timeout also covers waiting for the store to initialize.
      instance.timeout = Time.time + instance.purchaseTimeoutSecs;
    }
  }
  
  /// <summary>
  /// Maps an inspector name to the product's ID, giving an empty string and an error log when no
  /// name matches.
  /// </summary>
  string getID(string product) {
    string _id = string.Empty;
    
    int _count = productsID.Length;
    StoreProduct _sp;
    for (int i = 0; i < _count; i++) {
      _sp = productsID[i];
      if(_sp.name.Equals(product)) {
        _id = _sp.ID();
        break;
      }
    }
    
    if(_id.Equals(string.Empty))
      Debug.LogError("Product Name '"+product+"' not found.");
      
    return _id;
  }
  
  /// <summary>
  /// A null product means failure; the callback hears SUCCESS or FAIL at once and END after the
  /// fade.
  /// </summary>
  void purchaseFinished(StoreProduct product) {
    
    int _state = (product != null ? SUCCESS : FAIL);
    
    if(callback != null)
      callback(_state);
    
    state = _state;
    toPurchaseID = null;
    
    timeout = Time.time + 5;
  }
  
  //------------------------------
  //  Purchase Restore
  //------------------------------
  public static void RestorePurchases(System.Action<StoreProduct[]> callback) {
    if(instance && instance.state == END) {
      instance.state = CONNECT;
      instance.targetAlpha = 1;
      instance.restoreCallback = callback;
      
      // With no ready store, no request is sent and the CONNECT timeout ends it as FAIL through
      // purchaseFinished.
      if(GoogleIABControl.StoreReady()) {
        GoogleIABControl.RestorePurchases(instance.restoreFinished);
      }
      
      instance.timeout = Time.time + instance.purchaseTimeoutSecs;
    }
  }
  
  /// <summary>
  /// A null list means failure; restoreCallback gets the list or null once and is then cleared.
  /// </summary>
  void restoreFinished(StoreProduct[] products) {
    
    state = (products != null ? SUCCESS : FAIL);
    
    if(restoreCallback != null)
      restoreCallback(products);
      
    restoreCallback = null;
    
    timeout = Time.time + 5;
  }
  
  //------------------------------
  //  GUI
  //------------------------------
  public static bool isVisible() {
    // True from the start of the fade-in until the fade-out finishes.
    bool _visible = false;  
    if(instance)
      _visible = instance.alpha > 0;
    return _visible;
  }
  
  void OnGUI() {
    
    // A lower depth draws on top, so the overlay covers GUI left at the default depth.
    GUI.depth = -100;
    
    if(alpha > 0) {
      
      GUI.color = new Color(1,1,1,alpha);
      
      GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), dummy);
      DrawImage(bkg, Vector2.zero);
      
      switch(state) {
        
        case CONNECT: // Connecting
          DrawImage(msg, messageOffset, 1.5f);
          DrawImage(spin, spinOffset, 1, angle);
          break;
          
        case SUCCESS: // success
          DrawImage(msgOK, messageOffset, 1.5f);
          DrawImage(signOK, signOffset);
          break;
          
        case FAIL: // fail
          DrawImage(msgNG, messageOffset, 1.5f);
          DrawImage(signNG, signOffset);
          break;
      }
    }
  }
  
  void DrawImage(Texture img, Vector2 offset) {
    DrawImage(img, offset, 1f, 0);
  }
  
  void DrawImage(Texture img, Vector2 offset, float scale) {
    DrawImage(img, offset, scale, 0);
  }
  
  /// <summary>
  /// Same layout as Collector's DrawImage but anchored at screen center and with no fill; in
  /// landscape fact is Screen.height/768.
  /// </summary>
  void DrawImage(Texture img, Vector2 offset, float scale, float angle) {
    float centerX, centerY;
    float newX, newY;
    
    float aspect = (float)Screen.width/(float)Screen.height;
    centerX = Screen.width*0.5f;
    centerY = Screen.height*0.5f;
    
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
    
    GUI.DrawTexture(new Rect(offset.x, offset.y, newX, newY), img);
    
    if(angle != 0) {
      GUI.matrix = _matrix;
    }
  }
}
