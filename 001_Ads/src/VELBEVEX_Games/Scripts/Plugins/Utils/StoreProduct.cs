/*
 * Serializable inspector entry for one product: a name used for lookup, platform IDs, hidden
 * fields for store data and state, and a consumable flag; ID returns googleID.
 */
using UnityEngine;

[System.Serializable]
public class StoreProduct
{
  public const int PURCHASED = 0;
  public const int CANCELED  = 1;
  public const int REFUNDED  = 2;
  
  public string name;
  public string iosID;
  public string googleID;
  
  [HideInInspector]
  public string title;
  [HideInInspector]
  public string description;
  [HideInInspector]
  public string price;
  [HideInInspector]
  public int state;
  
  public bool consumable = true;
  
  public string ID() {
    string _id = googleID;
    return _id;
  }
  
  public override string ToString() {
    return "name='" + name + "' consumable='" + consumable + "' id='" + ID() + "'";
  }
}
