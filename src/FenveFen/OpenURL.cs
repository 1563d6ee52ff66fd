/*
 * Opens the configured URL with Application.OpenURL when the button is clicked, through the
 * ButtonClickHandler hook.
 */
using UnityEngine;

namespace FenveFen
{
    public class OpenURL : ButtonClickHandler
    {
        public string URL = "http://www.developer.example/";

        void Action()
        {
            Application.OpenURL(URL);
        }

        protected override void OnButtonClick()
        {
            Action();
        }
    }
}
