/*
 * Moves this object's direct children left in world x at velocidad units per second. A child that
 * reaches this object's x respawns at local x 800 with a random y rotation and scale. All children
 * share a height that moves toward the first child's starting y plus marea.fondosNivel.
 */
using UnityEngine;

[System.Serializable]
public class arbolesFondo : MonoBehaviour {
		
	public float velocidad = 10;

	private GameObject[] arboles;
	private int _count;
	private Vector3 posicionIni;
	private Vector3 posicionesSumadas;
	private Vector3 posicionesTemp;
	
	public void Start() {
		Component[] cols;
		int len;
		Transform trans;
		Transform tr;
		GameObject[] aux;
		
		tr = transform;
		cols = this.GetComponentsInChildren(typeof(Transform));
		len = cols.Length;
		aux = new GameObject[len];
		_count = 0;
		for( int i = 0; i < len; i++ ) {
			trans = cols[i] as Transform;
			// Only direct children are collected; the root and deeper descendants are skipped.
			if( trans == tr ) {
				continue;
			}
			if( trans.parent != tr ) {
				continue;
			}
			aux[_count] = trans.gameObject;
			_count++;
		}
		arboles = new GameObject[_count];
		System.Array.Copy(aux, arboles, _count);
		// Needs at least one direct child, because the first one's start position is the base for
		// the shared height.
		posicionIni = arboles[0].transform.localPosition;
		posicionesSumadas = posicionIni;
	}
	
	public void Update() {
		float zoom;
		int angulo;
		Vector3 pos;
		
		// For example, base y 2 with fondosNivel 3 moves the shared y toward 5, at 1.5 units per
		// second.
		if( posicionesSumadas.y != posicionIni.y + marea.fondosNivel ) {
			posicionesTemp = new Vector3(posicionIni.x, posicionIni.y + marea.fondosNivel, posicionIni.z);
			posicionesSumadas = Vector3.MoveTowards(posicionesSumadas, posicionesTemp, Time.deltaTime * 1.5f);
		}
		for( int i = 0; i < _count; i++ ) {
			if( transform.position.x >= arboles[i].transform.position.x ) {
				// Integer Random.Range excludes 360, so angles run from 0 to 359.
				angulo = Random.Range(0, 360);
				pos = arboles[i].transform.eulerAngles;
				pos.y = angulo;
				arboles[i].transform.eulerAngles = pos;
				// Float Random.Range gives a uniform scale from 1 to 1.5.
				zoom = Random.Range(1, 1.5f);
				arboles[i].transform.localScale = new Vector3(zoom, zoom, zoom);
				pos = arboles[i].transform.localPosition;
				pos.x = 800;
				pos.y = posicionesSumadas.y;
				arboles[i].transform.localPosition = pos;
			} else {
				pos = arboles[i].transform.position;
				pos.x -= velocidad * Time.deltaTime;
				arboles[i].transform.position = pos;
				pos = arboles[i].transform.localPosition;
				pos.y = posicionesSumadas.y;
				arboles[i].transform.localPosition = pos;
			}
		}
	}
}
