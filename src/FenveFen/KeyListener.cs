using UnityEngine;

namespace FenveFen
{
    /// <summary>
    /// Reports the Escape key, which is also Android's back button, to OnKeyPressed. One is needed
    /// in the scene for the event to be raised.
    /// </summary>
    public class KeyListener : MonoBehaviour
    {
        public static System.Action<KeyCode> OnKeyPressed;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && OnKeyPressed != null)
                OnKeyPressed(KeyCode.Escape);
        }
    }
}
