/*
 * ClickNo invokes the static Back action, which needs a subscriber; ClickYes and the Unity
 * callbacks are empty.
 */
using UnityEngine;
using FenveFen;

public class ConfirmButtons : MonoBehaviour
{
    public static System.Action Back;

    public void ClickNo()
    {
        Back();
    }

    public void ClickYes()
    {
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
