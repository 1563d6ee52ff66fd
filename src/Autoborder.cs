/*
 * On Start, pins the object's x to the left screen edge in world space, or to its negation for
 * Right, keeping y and z.
 */
using UnityEngine;

public class Autoborder : MonoBehaviour
{
    public enum Autoborber
    {
        Left,
        Right
    }

    public Autoborber me_autoborder = Autoborber.Left;

    private void Start()
    {
        Vector3 tmpPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 121, 0));
        transform.position = new Vector3(me_autoborder == Autoborber.Right ? -tmpPos.x : tmpPos.x, transform.position.y, transform.position.z);
    }

    void Update()
    {
    }
}
