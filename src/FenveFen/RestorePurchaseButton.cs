using System;
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    /// <summary>
    /// Defines the behavior for the restore purchases button.
    /// </summary>
    public class RestorePurchaseButton : ButtonClickHandler
    {
        void Start()
        {
            // This button always hides itself on start, and its action does nothing.
            gameObject.SetActive(false);
        }

        private void Action()
        {
        }



        protected override void OnButtonClick()
        {
            Action();
        }
    }

}
