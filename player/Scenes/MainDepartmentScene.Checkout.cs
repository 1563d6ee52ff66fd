// MainDepartmentScene's checkout as its scene file would hold it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>The wallet's banknotes, largest first; every note but the largest is also paid out as change.</summary>
    public static readonly int[] Banknotes = { 100, 50, 10, 5, 1 };

    /// <summary>
    /// Everything hangs under pg.checkoutTranasform, so ShopFloor must have set that before this
    /// runs.
    /// </summary>
    static partial void BuildCheckout(PlaygroundController playground)
    {
        PlaygroundController pg = playground;
        // Templates live under this inactive holder, so they stay out of play until copied.
        GameObject prefabs = Make("CheckoutPrefabs");
        prefabs.SetActive(false);
        GameObject canvas = Make("CheckoutCanvas");
        canvas.AddComponent<Canvas>();
        Transform checkout = pg.checkoutTranasform;

        // The cash register gets CheckoutPrefabs for its bag and receipt templates, and the canvas
        // for its price texts.
        pg.cashRegister = CashRegister(checkout, prefabs.transform, canvas.transform);
        pg.momControllerOfKasa = Character("MomAtCheckout", checkout, -6.5f, -1.2f, CharactersAnimatorController.Character.Mom);
        pg.present = Make("Present", checkout, -3, 1);
        // The present is drawn at sorting order 21 and starts hidden.
        Art(pg.present, "present", 2, 2, false).sortingOrder = 21;
        pg.present.SetActive(false);

        pg.tableSwitchPayMethod = Make("PayMethodTable", canvas.transform).AddComponent<RectTransform>();
        // The two pay buttons pass the strings "cash" and "terminal" to SwitchPayMethod.
        UIButton("PayCash", pg.tableSwitchPayMethod, () => pg.SwitchPayMethod("cash"));
        UIButton("PayCard", pg.tableSwitchPayMethod, () => pg.SwitchPayMethod("terminal"));

        // Both the payment and the terminal roots are created inactive.
        pg.payment = Payment(prefabs.transform);
        pg.terminal = CardTerminal();
    }

    static CashRegisterController CashRegister(Transform checkout, Transform prefabs, Transform canvas)
    {
        GameObject go = Make("CashRegister", checkout);
        CashRegisterController register = go.AddComponent<CashRegisterController>();
        GameObject cashier = Make("Cashier", go.transform, -1, 1.8f);
        Art(cashier, "cashier", 2, 3, false);
        register.skeleton = SpineSkeleton(cashier);
        // AddAnimation returns the data asset, which lets the cashier's six animations be chained.
        register.skeleton.skeletonDataAsset
            .AddAnimation("PackagingGoods", 0.5f).AddAnimation("PutGoods", 0.5f).AddAnimation("GetPackage", 1.2f)
            .AddAnimation("ShowPackage", 0.8f).AddAnimation("GetReceipt", 1f).AddAnimation("Goodbye", 1f);
        register.weaponLFake = Make("CashierHand", cashier.transform, -0.8f, 0.2f).transform;

        register.conveyor = Make("Conveyor", go.transform, -3.5f, 0).transform;
        Art(register.conveyor.gameObject, "conveyor", 5, 0.5f, false);
        // The track's points run in order from start to scanner to bag, at x -6, -3.5 and -1.5.
        register.trackPoints = new List<Transform>
        {
            Make("TrackStart", go.transform, -6, 0.2f).transform,
            Make("TrackScanner", go.transform, -3.5f, 0.2f).transform,
            Make("TrackBag", go.transform, -1.5f, 0.2f).transform,
        };
        register.packageSprites = Art(Make("FoldedBags", go.transform, -1.5f, 1.2f), "bags_folded", 1.2f, 0.6f, false);
        register.insertPoint = Make("BagPoint", go.transform, -1.5f, -1.2f).transform;

        GameObject bag = Make("Bag", prefabs);
        PackageForGoods package = bag.AddComponent<PackageForGoods>();
        package.spriteRenderer = Art(bag, "bag_open", 1.2f, 1.5f);
        package.spriteRenderer.sortingOrder = 8;
        package.spriteNew = Sprite.Placeholder("bag_closed", 1.2f, 1.5f);
        // The prefab is the bag under the inactive holder, not a live object.
        register.packagePrefab = bag.transform;

        GameObject printerGo = Make("Printer", go.transform, -4, 1);
        PrinterCheck printer = printerGo.AddComponent<PrinterCheck>();
        printer.checkMask = Make("CheckMask", printerGo.transform);
        printer.check = Make("CheckPaper", printer.checkMask.transform).AddComponent<RectTransform>();
        printer.sponePosition = Make("ReceiptSpawn", printerGo.transform, 0, 0.5f).transform;
        printer.prefabCheck = Make("Receipt", prefabs);
        Art(printer.prefabCheck, "receipt", 0.6f, 1, false);
        register.printer = printer;

        register.textCost = Make("CostText", canvas).AddComponent<Text>();
        register.textCostAll = Make("CostAllText", canvas).AddComponent<Text>();
        return register;
    }

    static PaymentController Payment(Transform prefabs)
    {
        GameObject go = Make("Payment");
        go.SetActive(false);
        // PayingCashTutorial is added first, so GetComponent finds it for payment.tutorial.
        go.AddComponent<PayingCashTutorial>();
        PaymentController payment = go.AddComponent<PaymentController>();
        payment.tutorial = go.GetComponent<PayingCashTutorial>();

        GameObject plate = Make("Plate", go.transform, 0, -0.5f);
        Art(plate, "plate", 3, 1.5f, false).sortingOrder = 1;
        payment.plate = plate.AddComponent<PolygonCollider2D>();
        payment.hend = Make("CashierHandForMoney", go.transform, 0, 4).transform;
        GameObject wallet = Make("Wallet", go.transform, -4.5f, -3);
        Art(wallet, "wallet", 8, 2, false);
        payment.walletPoint = wallet.transform;

        payment.banknotes = new List<PaymentController.Banknote>();
        payment.moneyInWallet = new List<MoneyController>();
        for (int i = 0; i < Banknotes.Length; i++)
        {
            Sprite sprite = Sprite.Placeholder("banknote_" + Banknotes[i], 1.6f, 0.8f);
            // Every note gets a Banknote entry. Since isChange is i > 0, only 100 is left out of
            // change.
            payment.banknotes.Add(new PaymentController.Banknote { sprite = sprite, value = Banknotes[i], isChange = i > 0 });
            // Notes below 5, here only the 1, get no object in the wallet. The wallet holds 100,
            // 50, 10 and 5.
            if (Banknotes[i] < 5)
            {
                continue;
            }
            // Spacing uses the wallet's count rather than i, so skipped notes leave no gap. The
            // four notes land at x -2.7, -0.9, 0.9 and 2.7.
            GameObject note = Make("Note" + Banknotes[i], wallet.transform, -2.7f + 1.8f * payment.moneyInWallet.Count, -0.3f);
            note.AddComponent<SpriteRenderer>().sprite = sprite;
            note.GetComponent<SpriteRenderer>().sortingOrder = 5;
            note.AddComponent<BoxCollider2D>();
            MoneyController money = note.AddComponent<MoneyController>();
            money.value = Banknotes[i];
            payment.moneyInWallet.Add(money);
        }

        // A change note is a copy of this inactive template, drawn at sorting order 10.
        GameObject change = Make("ChangeNote", prefabs);
        Art(change, "banknote", 1.6f, 0.8f).sortingOrder = 10;
        change.AddComponent<ChangeBanknote>();
        payment.changeBanknotePrefab = change;

        GameObject texts = Make("PaymentCanvas", go.transform);
        texts.AddComponent<Canvas>();
        payment.textCost = Make("PriceText", texts.transform).AddComponent<Text>();
        payment.textBanknote = Make("NoteText", texts.transform).AddComponent<Text>();
        payment.textZn = Make("SignText", texts.transform).AddComponent<Text>();
        return payment;
    }

    static TerminalManager CardTerminal()
    {
        GameObject go = Make("Terminal");
        go.SetActive(false);
        // The tutorial and the manager share the inactive Terminal object.
        TerminalTutorial tutorial = go.AddComponent<TerminalTutorial>();
        TerminalManager manager = go.AddComponent<TerminalManager>();

        GameObject card = Make("Card", go.transform, -5, -2.5f);
        Art(card, "card", 1.6f, 1).sortingOrder = 10;
        SpriteTouchHandler handler = card.AddComponent<SpriteTouchHandler>();
        // Fields here are set by their names given as strings, unlike the direct assignments
        // elsewhere. These strings follow each component's field names.
        Serialized(handler, "dragOnTouch", true);
        Serialized(handler, "turnBack", true);
        Serialized(handler, "speed", 10f);
        GameObject reader = Make("CardReader", go.transform, 3, 0);
        Art(reader, "card_reader", 1.6f, 1, false);

        GameObject keypad = Make("Keypad", go.transform);
        keypad.AddComponent<Canvas>();
        Terminal terminal = keypad.AddComponent<Terminal>();
        Text task = Make("TaskText", keypad.transform).AddComponent<Text>();
        Serialized(terminal, "DisplayTask", task);
        Serialized(terminal, "DisplayMashine", Make("ScreenText", keypad.transform).AddComponent<Text>());
        Serialized(terminal, "DisplayImage", Make("Screen", keypad.transform).AddComponent<Image>());
        // The start key carries its own Animator, with its RectTransform and Image handed to the
        // terminal.
        GameObject start = UIButton("KeyStart", keypad.transform, terminal.StartButton).gameObject;
        start.AddComponent<Animator>();
        Serialized(terminal, "startButton", start.GetComponent<RectTransform>());
        Serialized(terminal, "startButtonImage", start.GetComponent<Image>());
        Serialized(terminal, "greenStartButton", Sprite.Placeholder("start_green"));
        Serialized(terminal, "redStartButton", Sprite.Placeholder("start_red"));
        UIButton("KeyClear", keypad.transform, terminal.ClearButton);
        for (int i = 0; i < 10; i++)
        {
            // The copy is needed because a C# for loop shares one variable across iterations.
            // Without it, every key's lambda would see the final value, 10.
            int digit = i;
            UIButton("Key" + i, keypad.transform, () => terminal.Button(digit));
        }

        // The manager is given the same TaskText as the terminal.
        Serialized(manager, "card", handler);
        Serialized(manager, "helpImage", reader.transform);
        Serialized(manager, "terminal", terminal);
        Serialized(manager, "DisplayTask", task);
        Serialized(manager, "tutorial", tutorial);
        return manager;
    }
}
