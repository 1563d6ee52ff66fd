using UnityEngine;

/// <summary>
/// No behaviour; both Unity callbacks are empty.
/// </summary>
public class TrolleyInSlaceScene : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
