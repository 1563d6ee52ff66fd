/*
 * A buy button that hides itself once its product counts as bought and asks BillingManager to
 * purchase it on click. Start sets visibility from the stored purchase state and subscribes to
 * purchase results; OnDestroy removes those handlers. Results for other products or for consumable
 * purchases leave the button unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    /// <summary>
    /// Defines the behavior for a buy button.
    /// </summary>
    public class PurchaseButton : ButtonClickHandler
    {
        public BillingManager.Products product = BillingManager.Products.SKU_ADMOB;

        void Start()
        {
            bool enb = true;

            enb = !BillingManager.IsProductPurchased(product);
            gameObject.SetActive(enb);

            // Subscribes even after hiding itself, so a later cancel can show the object again.
            BillingManager.OnPurchaseSucceded += OnPurchaseSucceded;
            BillingManager.OnPurchaseCancelled += OnPurchaseCancelled;

        }

        void OnDestroy()
        {
            BillingManager.OnPurchaseSucceded -= OnPurchaseSucceded;
            BillingManager.OnPurchaseCancelled -= OnPurchaseCancelled;
        }

        private void Action()
        {
            BillingManager.Instance.Purchase(product);
        }

        private void OnPurchaseSucceded(BillingManager.Products _product, bool consumable)
        {
            if (_product == product && !consumable)
            {
                gameObject.SetActive(false);
            }

        }

        private void OnPurchaseCancelled(BillingManager.Products _product, bool consumable)
        {
            if (_product == product && !consumable)
            {
                // A cancelled non-consumable purchase brings the button back for another attempt.
                gameObject.SetActive(true);
            }

        }

        protected override void OnButtonClick()
        {
            Action();
        }

    }

}
