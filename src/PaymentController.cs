/*
 * Runs the cash payment step. Init sets the price and plays a prompt. When MoneyController reports
 * money landing on the plate, an amount below the price is shown, bounced back, and input is
 * paused for 0.5 s; otherwise payment goes through ToPay with the selected money. AddBillOnPlate
 * works out the difference and a change list, and an exact payment raises FinishedEvent after 1 s.
 * GetChange flies the change notes in, and GoToWallet moves each one to the wallet, raising
 * FinishedEvent once their sum equals the difference.
 */
using DG.Tweening;
using FenveFen;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PaymentController : MonoBehaviour
{
    public static PaymentController Instance;

    public static System.Action FinishedEvent;
    public delegate void Action(PolygonCollider2D plate, bool paymentProcessIsActive);
    public static event Action OnPoinOnPlate;
    public delegate void Action_Init(PaymentController controller);
    public static event Action_Init OnInit;
    private EnumsOfGame.GameMode gameMode;

    public List<MoneyController> moneyInWallet;
    public int _costs;
    /// <summary>
    /// ВЫдачаа сдачи
    /// </summary>
    private List<Banknote> changes;
    //true если можно двигать деньги и добдавлят на столо, false если только массив с бякнотами
    private bool paymentProcessIsActive;
    private MoneyController _selectMoney;

    public MoneyController SelectMoney
    {
        get { return _selectMoney; }
        set { this._selectMoney = value; }
    }
    public PayingCashTutorial tutorial;
    public PayingCashTutorial Tutorial
    {
        get { return tutorial; }
    }
    [Header("max -->> min")]
    public List<Banknote> banknotes;
    #region text Lables
    [Header("text Lables")]
    public Text textCost;
    public Text textBanknote;
    public Text textZn;
    #endregion
    [Header("------------")]
    public PolygonCollider2D plate;
    public PolygonCollider2D GetPlate
    {
        get { return plate; }
    }
    public GameObject changeBanknotePrefab;
    public Transform walletPoint;
    public Transform hend;
    public EnumsOfGame.GameMode GameMode
    {
        get { return gameMode; }
    }
    public bool GetPaymentProcessIsActive { get { return paymentProcessIsActive; } set { paymentProcessIsActive = value; } }
    /// <summary>
    /// Собранние сдачи на первонач усановленые сумму
    /// </summary>
    private int cahangeInWallet;
    private int _difference;
    [Serializable]
    public struct Banknote
    {
        public Sprite sprite;
        public int value;
        public bool isChange;
    }

    public void Awake()
    {
        // Singleton: the most recently awakened controller becomes Instance.
        Instance = this;
    }
    public void Init(int costs)
    {
        this._costs = costs;
        textCost.text = costs.ToString();
        // Start sets gameMode before raising OnInit, so an Init called from an OnInit handler
        // plays the sound for the chosen mode.
        cahangeInWallet = 0;
        string sound = "csh-6";
        if (gameMode == EnumsOfGame.GameMode.Hard)
            sound = "csh-7";
        PlaySound(sound);
        tutorial.Init(walletPoint, plate.transform);
    }
    void PlaySound(string soundName)
    {
        AudioController.Release(true);
        AudioController.PlaySound(soundName, false);
    }
    public void AddBillOnPlate(int denominationBanknote)
    {

        string text = "<";
        // A bill below the price changes nothing here: textZn keeps its sign and changes is not
        // recomputed. A larger bill shows "<" and an equal one "=".
        if (denominationBanknote >= _costs)
        {
            _difference = denominationBanknote - _costs;
            if (_difference == 0)
            {
                text = "=";
                TweenCallback callBack = () =>
                {
                    FinishedEvent();
                };
                DOVirtual.DelayedCall(1, callBack);
            }
            textZn.text = text;
            changes = CalculateChanges(_difference);
        }
    }

    public List<Banknote> CalculateChanges(int difference)
    {
        // Greedy change: walks banknotes in list order (largest first, per the header), uses only
        // isChange entries and repeats each one while it still fits. Example: change notes 50, 10
        // and 5 with a difference of 65 give 50, 10, 5. A difference of 0, or one smaller than
        // every change note, gives an empty list.
        List<Banknote> result = new List<Banknote>();
        var tmpD = 0;
        for (int i = 0; i < banknotes.Count; i++)
        {
            if (banknotes[i].isChange)
            {
                while ((tmpD + banknotes[i].value) <= difference)
                {
                    result.Add(banknotes[i]);
                    tmpD += banknotes[i].value;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Выдача сдачи
    /// </summary>
    public void GetChange()
    {
        float animationTime = 0.2f;
        float interval = 0.1f;
        if (_difference != 0)
        {
            PlaySound("csh-9");
        }
        // Each note spawns at (0, 10, 0) turned 90° and flies to a random x in [-2, 2] and y in
        // [-0.2, 0.2]. z grows by 0.001 per note so later notes stack in order. Delays are 0.1 +
        // 0.3·i, so note 0 starts at 0.1 s and note 1 at 0.4 s. Every landing calls
        // tutorial.PlaySecondStep.
        Vector3 step = Vector3.zero;
        for (int i = 0; i < changes.Count; i++)
        {
            var change = Instantiate(changeBanknotePrefab, Vector3.up * 10, Quaternion.Euler(0, 0, 90)).GetComponent<ChangeBanknote>();
            change.transform.parent = this.gameObject.transform;
            change.Init(changes[i].sprite, changes[i].value, this);
            step = new Vector3(UnityEngine.Random.Range(-2f, 2), UnityEngine.Random.Range(-0.2f, 0.2f), i * 0.001f);
            change.transform.DOMove(step, animationTime).SetEase(Ease.OutCirc).SetDelay(interval + (interval + animationTime) * i)
                .OnComplete(() =>
                {
                    tutorial.PlaySecondStep();
                });
        }
    }
    public void GoToWallet(ChangeBanknote change)
    {
        change.transform.DOMove(walletPoint.position + Vector3.up * 1.5f, 0.2f).SetEase(Ease.Linear)
            .OnComplete(() =>
        {
            change.transform.DOMove(walletPoint.position + Vector3.right * UnityEngine.Random.Range(-1f, 1f), 0.3f)
             .OnComplete(() =>
            {
                // FinishedEvent fires only when the running total equals _difference exactly.
                // Example: with a difference of 65, notes of 50, 10 and 5 reach 50, 60, then 65,
                // and the event fires.
                cahangeInWallet += change.GetValue;
                if (cahangeInWallet == _difference)
                {
                    FinishedEvent();
                }
            });
        });

    }
    public void OnOverlapPoint(MoneyController money)
    {
        print(money.GetValue());
        // The price check uses the reported money, but the payment goes through _selectMoney, the
        // one set through SelectMoney.
        if (money.GetValue() < _costs)
        {
            textBanknote.DOText(money.GetValue().ToString(), 0.2f);
            money.MoveBack();
            paymentProcessIsActive = false;
            PlaySound("csh-8");
            TweenCallback callBack = () =>
            {
                paymentProcessIsActive = true;
                textBanknote.DOText("0", 0.2f);
            };
            DOVirtual.DelayedCall(0.5f, callBack);

        }
        else
        {
            paymentProcessIsActive = false;
            ToPay(_selectMoney);
        }
    }
    public void OnEnable()
    {
        MoneyController.OnOverlapPoint += OnOverlapPoint;
    }
    public void OnDisable()
    {
        MoneyController.OnOverlapPoint -= OnOverlapPoint;
    }
    void Start()
    {
        // Unlike the receipt, this controller falls back to Hard when no mode is stored.
        if (BufferManager.GetVar(BufferManager.Vars.GameMode) != null)
            gameMode = (EnumsOfGame.GameMode)BufferManager.GetVar(BufferManager.Vars.GameMode);
        else
            gameMode = EnumsOfGame.GameMode.Hard;
        changes = new List<Banknote>();
        paymentProcessIsActive = true;
        textCost.DOText(_costs.ToString(), 0.1f);
        textBanknote.text = "0";
        textZn.text = ">";

        OnInit(this);

    }
}
