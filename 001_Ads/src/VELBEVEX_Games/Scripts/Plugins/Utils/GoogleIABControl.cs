using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Billing under StoreControl: starts Google Play billing with the public key, fills the products'
/// title, description and price from the store's answer, buys and restores them.
/// </summary>
public class GoogleIABControl
{
  static StoreProduct[] products;
  static bool ready;
  
  /// <summary>
  /// Calls back with the products once the store has answered, or with null when billing is not available.
  /// </summary>
  public static void Init(StoreProduct[] _products, System.Action<object> callback, string publicKey) {
    products = _products;
    ready = false;
    
    // The callback runs only after both init and the inventory query have answered; ready stays
    // false until then.
    GoogleIAB.init(publicKey, delegate(bool supported) {
      if(!supported) {
        Debug.Log("Billing not supported");
        callback(null);
        return;
      }
      
      GoogleIAB.queryInventory(getIDs(), delegate(List<string> owned, List<GoogleSkuInfo> skus) {
        if(skus == null) {
          callback(null);
          return;
        }
        
        // The store's title, description and price overwrite whatever the products held.
        foreach(GoogleSkuInfo _sku in skus) {
          StoreProduct _sp = findID(_sku.productId);
          _sp.title = _sku.title;
          _sp.description = _sku.description;
          _sp.price = _sku.price;
        }
        
        ready = true;
        callback(products);
      });
    });
  }
  
  public static bool StoreReady() {
    return ready;
  }
  
  /// <summary>
  /// Calls back with the product bought, or null when the purchase failed or was cancelled.
  /// </summary>
  public static void Purchase(string id, System.Action<StoreProduct> callback) {
    GoogleIAB.purchaseProduct(id, delegate(string bought) {
      // The answered ID is matched back to a product. Consumable products are consumed at once so
      // they can be bought again.
      StoreProduct _sp = (bought != null ? findID(bought) : null);
      
      if(_sp == null)
        Debug.Log("Purchase failed: '" + id + "'");
      else if(_sp.consumable)
        GoogleIAB.consumeProduct(bought);
        
      callback(_sp);
    });
  }
  
  /// <summary>
  /// Calls back with the non-consumable products owned, or null on failure.
  /// </summary>
  public static void RestorePurchases(System.Action<StoreProduct[]> callback) {
    GoogleIAB.queryInventory(getIDs(), delegate(List<string> owned, List<GoogleSkuInfo> skus) {
      if(owned == null) {
        callback(null);
        return;
      }
      
      List<StoreProduct> _restored = new List<StoreProduct>();
      foreach(string _id in owned) {
        StoreProduct _sp = findID(_id);
        // Consumable products are never restored.
        if(!_sp.consumable)
          _restored.Add(_sp);
      }
      
      callback(_restored.ToArray());
    });
  }
  
  public static StoreProduct[] GetProducts() {
    return products;
  }
  
  /// <summary>
  /// The product of that name, once the store has given its price; else null.
  /// </summary>
  public static StoreProduct GetProductName(string name) {
    if(products != null) {
      foreach(StoreProduct _sp in products) {
        // A product without a price counts as not yet loaded, so GoldInfo keeps polling.
        if(_sp.name.Equals(name) && !string.IsNullOrEmpty(_sp.price))
          return _sp;
      }
    }
    return null;
  }
  
  public static void ApplicationQuit() {
    ready = false;
    GoogleIAB.unbindService();
  }
  
  static StoreProduct findID(string id) {
    // products must be set by Init first.
    foreach(StoreProduct _sp in products) {
      if(_sp.ID().Equals(id))
        return _sp;
    }
    return null;
  }
  
  static string[] getIDs() {
    // IDs are in the same order as products.
    string[] _ids = new string[products.Length];
    for (int i = 0; i < products.Length; i++)
      _ids[i] = products[i].ID();
    return _ids;
  }
}
