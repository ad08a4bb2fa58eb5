/*
 * Fills a shop entry's Amount and Price sprite-font labels from inspector values, then polls
 * StoreControl once a second until the store knows the product and replaces the price with the
 * store's price. Update switches the component off after that update, or right away when no Price
 * label was set.
 */
using UnityEngine;

public class GoldInfo : MonoBehaviour {
	
	public string productName;
	public int amount;
	public string price;
	
	exSpriteFont priceLabel;
	float nextCheck;
	
	void Start () {
		GameObject _found = FindWithName("Amount");
		if(_found != null) {
			exSpriteFont _font = _found.GetComponentInChildren(typeof(exSpriteFont)) as exSpriteFont;
			if(_font != null) {
				_font.text = amount.ToString();
				_font.ForceUpdateMesh(_font.meshFilter.sharedMesh);
			}
		}
		
		_found = FindWithName("Price");
		if(_found != null) {
			priceLabel = _found.GetComponentInChildren(typeof(exSpriteFont)) as exSpriteFont;
			priceLabel.text = price;
			priceLabel.ForceUpdateMesh(priceLabel.meshFilter.sharedMesh);
		}
	}
	
	void Update () {
		if(priceLabel != null) {
			if(Time.time > nextCheck) {
				nextCheck = Time.time + 1;
				// Stops polling after the first product found by clearing priceLabel.
				StoreProduct _prod = StoreControl.GetProductName(productName);
				if(_prod != null) {
					priceLabel.text = _prod.price;
					priceLabel.ForceUpdateMesh(priceLabel.meshFilter.sharedMesh);
					priceLabel = null;
				}
			}
			
		} else {
			enabled = false;
		}
	}

	/// <summary>
	/// Searches this object and its descendants for an exact name, then for the lowercased name,
	/// and returns the first match or null.
	/// </summary>
	GameObject FindWithName(string name) {
		Component[] _comps = transform.GetComponentsInChildren(typeof(Transform));
		
		GameObject _found = null;
		
		int i, _count = _comps.Length;
		for (i = 0; i < _count; i++) {
			if(_comps[i].name.Equals(name)) {
				_found = _comps[i].gameObject;
				break;
			}
		}
		
		if(_found == null) {
			name = name.ToLower();
			for (i = 0; i < _count; i++) {
				if(_comps[i].name.Equals(name)) {
					_found = _comps[i].gameObject;
					break;
				}
			}
		}
		
		return _found;
	}
}
