using DG.Tweening;
using UnityEngine;

public partial class PaymentController
{
    /// <summary>
    /// Pays with a banknote that covers the price: the cashier's hand takes the note, the change
    /// is worked out and paid out, and the first hint ends.
    /// </summary>
    public void ToPay(MoneyController money)
    {
        tutorial.StopFirstStep();
        textBanknote.DOText(money.GetValue().ToString(), 0.2f);
        AddBillOnPlate(money.GetValue());

        money.transform.DOMove(hend.position, 0.3f).OnComplete(() =>
        {
            money.gameObject.SetActive(false);
            GetChange();
        });
    }
}
