/*
 * Component with empty Start and Update methods and no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DepartmentController : MonoBehaviour {
	
	void Start () {}
	
	void Update () {}
}
