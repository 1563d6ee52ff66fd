/*
 * Base component with empty virtual Init, Process and Release hooks for subclasses.
 */
using UnityEngine;

public class BaseController : MonoBehaviour {

	public GameObject self;
	
	public virtual void Init(){}
	public virtual void Process(){}
	public virtual void Release(){}
}
