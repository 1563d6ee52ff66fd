/*
 * Holds the owning shelf controller and caches this object's SpriteRenderer in Awake for other
 * code to read.
 */
using UnityEngine;

public class ShelvesObject: MonoBehaviour
{
	public ShelveController parentShelve
	{ get; set;}

	public Transform originPlaceHolder
	{ get; private set;}

	public SpriteRenderer spriteRenderer
	{ get; private set;}

	private void Awake()
	{
		spriteRenderer = GetComponent <SpriteRenderer>();
	}

	private void Start()
	{
		
	}

	private void Update()
	{
		
	}
}
