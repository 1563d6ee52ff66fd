/*
 * Adds no behaviour: both Unity callbacks are empty.
 */
using UnityEngine;

public class Place : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
