/*
 * Spawns a copy of prefab at the given position through Cut; the Start and Update callbacks are
 * empty.
 */
using UnityEngine;

public class ObjectOfSlicing : MonoBehaviour {

	public SpriteRenderer _sprite;

	public GameObject prefab;
	public GameObject piecePrefab;

	public void Cut(Sprite sprite,Vector2 position, int size)
	{
		GameObject item = Instantiate(prefab, position, Quaternion.identity) as GameObject;
		
	}


	void Start () {
		
	}
	
	void Update () {
		
	}
}
