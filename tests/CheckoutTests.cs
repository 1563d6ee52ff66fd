/*
 * Drives the main shop's checkout through the game's own controllers. ArriveFromFruits rebuilds
 * MainDepartmentScene as if the family came back from VegetablesAndFruitsScene with a full
 * trolley. Checkout taps the goods onto the conveyor, and each fact then pays by cash or card in
 * easy or hard mode, or bags up and leaves. The helpers must run in that order because each reads
 * state the step before it left in PlaygroundController.Instance and its register, payment and
 * terminal. Results are read from object state, from UI texts found by name, and from the "sound:
 * ", "music: " and "scene: " lines in Printed.
 */
using System.Linq;
using FenveFen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = EnumsOfGame.GameMode;

public class CheckoutTests : GameTest
{
    static PlaygroundController Shop => PlaygroundController.Instance;
    static CashRegisterController Register => Shop.cashRegister;
    /// <summary>
    /// Finds the object by name and reads its UI Text. It throws if no active object has that name,
    /// so it is only called while the screen that owns the text is showing.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// World position of the cash plate, kept as a Vector2 because Game.Drag takes 2D points.
    /// </summary>
    static Vector2 Plate => Shop.payment.plate.transform.position;

    /// <summary>
    /// Back from VegetablesAndFruitsScene: HomeScene's tasks, and the trolley kept as the departments leave it
    /// (the shop's five task goods, the slicer's two packs and the fruit department's two bags).
    /// </summary>
    void ArriveFromFruits(Mode mode, bool present = false)
    {
        Start("Push");
        // These values are set before LoadWithHomeTasks so the loaded scene starts with the wanted
        // mode, no George and the present flag.
        BufferManager.SetVar(BufferManager.Vars.GameMode, mode);
        BufferManager.SetVar(BufferManager.Vars.GeorgeIsActive, false);
        BufferManager.SetVar(BufferManager.Vars.Present, present);
        // These static events outlive a fact, so they are cleared to drop handlers hooked up by an
        // earlier fact's controllers.
        PaymentController.FinishedEvent = null;
        TerminalManager.FinishedEvent = null;
        SceneBuilders.LoadWithHomeTasks("MainDepartmentScene");
        BufferManager.SetVar(BufferManager.Vars.PreviousScene, Scenes.VegetablesAndFruitsScene);

        TrolleyController trolley = Shop.trolley;
        trolley.init();
        // The trolley's collider is switched on so Game.Tap can hit it; Checkout and the facts tap
        // the trolley to unload it.
        trolley.GetComponent<Collider2D>().enabled = true;
        // Each Main task sprite becomes a good in a free trolley slot. The five goods here plus
        // the four packages below make the 9 goods J25 counts.
        foreach (Sprite sprite in GameTaskController.Instance.GetTaskByDepartment<Sprite>(EnumsOfGame.Department.Main))
        {
            GoodController good = Object.Instantiate(Shop.goodPrefab).GetComponent<GoodController>();
            good.name = sprite.name;
            good.spriteRenderer.sprite = sprite;
            // The good's own collider is switched off so taps over the trolley reach the trolley
            // and not the good.
            good.GetComponent<Collider2D>().enabled = false;
            // With worldPositionStays false the good keeps its local coordinates, so it lands
            // where its holder is.
            good.transform.SetParent(trolley.getFreePlaceHolder(good).transform, false);
            trolley.addToTrolley(good, "player");
        }
        TrolleyControllerInMeatDepartment kept = trolley.GetComponent<TrolleyControllerInMeatDepartment>();
        // Each package is added twice: to the meat-department trolley component that keeps
        // packages across scenes, and to the main trolley as an extra good to be checked out.
        foreach (string name in new[] { "meat_pack", "cheese_pack", "fruit_bag", "vegetable_bag" })
        {
            GameObject package = new GameObject(name);
            SceneBuilders.Art(package, "bag_open", 1.5f, 1.5f, false);
            kept.AddPackage(package);
            trolley.AddExtraGoods(package.AddComponent<GoodController>(), "player");
        }
        // The trolley is stored the way the departments hand it on, and one frame then lets the
        // scene see it.
        BufferGameObjects.Instance.SaveObject(BufferGameObjects.SaveObjects.trolley, trolley.gameObject);
        Game.Frame();
    }

    /// <summary>Taps the trolley until its goods are all bagged and the pay-method table is up.</summary>
    static void Checkout()
    {
        Game.Wait(1);
        // Each tap sends one good to the conveyor, and the loop stops when the trolley is empty.
        // The cap of 100 taps ends the loop if goods stop leaving, and the following asserts then
        // fail. The final 5 s wait lets the bagging finish and the pay-method table come up.
        for (int i = 0; i < 100 && Shop.trolley.goodsInTrolley.Count > 0; i++)
        {
            Game.Tap(Shop.trolley.gameObject);
            Game.Wait(0.5f);
        }
        Game.Wait(5);
    }

    /// <summary>
    /// Face values of every change note now in the scene. J26 expects them to sum to 100 minus the
    /// price, and the exact-note fact expects none.
    /// </summary>
    static int[] ChangeInWallet => Object.FindObjectsOfType<ChangeBanknote>().Select(c => c.GetValue).ToArray();

    static void TapChangeIntoWallet()
    {
        for (int i = 0; i < 20; i++)
        {
            // Only notes above y = -2 are tapped, so a note that has already moved below that line
            // is not tapped again. The loop ends early when none is left and gives up after 20
            // taps.
            ChangeBanknote note = Object.FindObjectsOfType<ChangeBanknote>().FirstOrDefault(c => c.transform.position.y > -2);
            if (note == null)
            {
                return;
            }
            Game.Tap(note.gameObject);
            Game.Wait(0.6f);
        }
    }

    /// <summary>Easy card payment: the card dragged to the reader fills the PIN, Start pays, the receipt prints.</summary>
    static void PayByCardAndPrint()
    {
        // This works only in Easy mode, where dropping the card on the reader fills the PIN by
        // itself. In Hard mode the total has to be typed instead.
        Game.Press("PayCard");
        Game.Wait(2);
        Game.Drag(GameObject.Find("Card").transform.position, GameObject.Find("CardReader").transform.position);
        Game.Press("KeyStart");
        Game.Wait(5);
    }

    static void TapBagsIntoTrolley(GameObject[] bags)
    {
        foreach (GameObject bag in bags)
        {
            // Every tap goes to the insert point and not to the bag, so the array is used only for
            // its count: one tap per bag.
            Game.Tap(Register.insertPoint.position);
            Game.Wait(0.6f);
        }
    }

    static GameObject[] Bags => Register.insertPoint.GetComponentsInChildren<PackageForGoods>().Select(p => p.gameObject).ToArray();

    /// <summary>Adds up each price the register shows as a good rides the conveyor.</summary>
    class Prices : MonoBehaviour
    {
        public int count, sum;
        /// <summary>
        /// The initializer reads the total when the component is added, so only later changes of
        /// the total are counted as goods.
        /// </summary>
        string total = Register.textCostAll.text;

        void Update()
        {
            // Each change of the running total counts as one more good, and that good's price is
            // read from textCost. For example, if the total goes from "20" to "55" while textCost
            // shows "35", then count becomes 1 and sum becomes 35. int.Parse throws if textCost
            // does not hold a whole number.
            if (Register.textCostAll.text != total)
            {
                total = Register.textCostAll.text;
                count++;
                sum += int.Parse(Register.textCost.text);
            }
        }
    }

    [Fact]
    public void J25_TrolleyGoodsRideTheConveyorPriceAddsUpBagsCloseCashierAsksHowToPay()
    {
        ArriveFromFruits(Mode.Easy);
        Prices prices = new GameObject("Prices").AddComponent<Prices>();
        Game.Wait(1);
        Assert.Equal(PlaygroundController.GameStates.CheckOutAnimatoin, Shop.gameState);
        Assert.Equal(9, Shop.trolley.goodsInTrolley.Count);

        // Two quick taps move only one good from 9 to 8, so a tap made while a good is already
        // going to the conveyor is ignored.
        Game.Tap(Shop.trolley.gameObject);
        Game.Tap(Shop.trolley.gameObject);
        Assert.Equal(8, Shop.trolley.goodsInTrolley.Count);
        Assert.Equal(CashRegisterController.GameStates.GoodsGoToConveyor, Register.GetState);
        Checkout();

        Assert.Empty(Shop.trolley.goodsInTrolley);
        // Nine recorded prices, one per good, must add up to the register total that CostAllText
        // shows. The four bags match the four packages added on arrival.
        Assert.Equal(9, prices.count);
        Assert.Equal(prices.sum, Register.GetCostAll);
        Assert.Equal(Register.GetCostAll.ToString(), Text("CostAllText"));
        Assert.Equal(4, Bags.Length);
        Assert.Contains("sound: CheckoutBeep", Printed);
        Assert.Contains("sound: csh-1", Printed);
        Assert.Equal(CashRegisterController.GameStates.Paying, Register.GetState);
        // A scale of 1 on x (checked to three decimals) means the pay-method table is fully open.
        Assert.Equal(1f, Shop.tableSwitchPayMethod.localScale.x, 3);
        Assert.DoesNotContain("error: ", Printed);
    }

    [Fact]
    public void J25_PeppaWithoutAMouthSkeletonTalksWithHerBodyOnTheWayToTheCheckout()
    {
        ArriveFromFruits(Mode.Easy);
        CharactersAnimatorController peppa = Shop.peppaController;
        // With no mouth skeleton, Say has to animate Peppa's body instead. The body track shows
        // "SayCycle" while she talks and must be back on "Say" within 10 s after the hp-24 line.
        peppa.mouth = null;
        peppa.Say();
        Assert.Equal("SayCycle", peppa.spineSkeleton.state.GetCurrent(0).Animation.Name);
        WaitFor(() => Printed.Contains("sound: hp-24"));
        WaitFor(() => peppa.spineSkeleton.state.GetCurrent(0).Animation.Name == "Say", 10);
        Assert.DoesNotContain("error: ", Printed);
    }

    [Fact]
    public void J26_CashNoteDraggedToPlateChangeTappedIntoWalletFinishes()
    {
        ArriveFromFruits(Mode.Easy);
        Checkout();
        int price = Register.GetCostAll;
        Assert.True(Game.Press("PayCash"));
        Game.Wait(2);
        // The cash screen replaces the shopping view and shows the basket total as the price to
        // pay.
        Assert.False(Shop.ShoppingGame.activeSelf);
        Assert.Equal(price.ToString(), Text("PriceText"));

        GameObject five = GameObject.Find("Note5");
        Vector3 fivePlace = five.transform.position;
        // Dropping the 5 note on the plate does not pay: the note is back in its place and csh-8
        // plays.
        Game.Drag(fivePlace, Plate);
        Game.Wait(1);
        Assert.Equal(fivePlace, five.transform.position);
        Assert.Contains("sound: csh-8", Printed);

        Game.Drag(GameObject.Find("Note100").transform.position, Plate);
        Game.Wait(2);
        Assert.Null(GameObject.Find("Note100"));
        // The 100 note is taken, and the change comes out as notes worth 100 minus the price; a
        // price of 37 gives 63 in change. Tapping them into the wallet ends the payment and brings
        // back the shopping view.
        Assert.Equal(100 - price, ChangeInWallet.Sum());
        TapChangeIntoWallet();
        Game.Wait(1);
        Assert.True(Shop.ShoppingGame.activeSelf);
        Assert.False(Shop.payment.gameObject.activeSelf);
        Assert.DoesNotContain("error: ", Printed);
    }

    [Fact]
    public void J27_CardDraggedToTerminalPinFilledForBasketTotalFinishes()
    {
        ArriveFromFruits(Mode.Easy);
        Checkout();
        string total = Register.GetCostAll.ToString();
        Assert.True(Game.Press("PayCard"));
        Game.Wait(2);
        Assert.True(Shop.terminal.gameObject.activeSelf);
        Assert.Equal(total, Text("TaskText"));

        Game.Drag(GameObject.Find("Card").transform.position, GameObject.Find("CardReader").transform.position);
        // Dropping the card on the reader uses it up and fills the screen with the basket total,
        // so KeyStart pays at once.
        Assert.Null(GameObject.Find("Card"));
        Assert.Equal(total, Text("ScreenText"));
        Assert.True(Game.Press("KeyStart"));
        Game.Wait(1.5f);
        Assert.False(Shop.terminal.gameObject.activeSelf);
        Assert.True(Shop.ShoppingGame.activeSelf);
        Assert.DoesNotContain("error: ", Printed);
    }

    [Fact]
    public void J28_ReceiptPrintsBagsGoIntoTrolleyPresentAddedCashierSaysGoodbyeRoadLoads()
    {
        ArriveFromFruits(Mode.Easy, present: true);
        Checkout();
        PayByCardAndPrint();
        // The card payment prints the receipt, this music starts, and the register then waits for
        // the bags.
        Assert.Contains("music: bymaznie dengi", Printed);
        Assert.Equal(CashRegisterController.GameStates.GetPackes, Register.GetState);

        GameObject[] bags = Bags;
        TapBagsIntoTrolley(bags);
        Assert.All(bags, b => Assert.Same(Shop.trolley.transform, b.transform.parent));
        // With a present, the present appears on the trolley about 4.5 s after the bags. The
        // goodbye line csh-18 comes only after 5 more seconds, and RoadScene loads 6 s after that.
        // Without a present, csh-18 plays right after the last bag, as the last fact shows.
        Game.Wait(4.5f);
        Assert.True(Shop.present.activeSelf);
        Assert.Same(Shop.trolley.transform, Shop.present.transform.parent);
        Assert.DoesNotContain("sound: csh-18", Printed);
        Game.Wait(5);
        Assert.Contains("sound: csh-18", Printed);
        Game.Wait(6);
        Assert.Contains("scene: RoadScene", Printed);
        // Leaving for the road records MainDepartmentScene as the previous scene.
        Assert.Equal(Scenes.MainDepartmentScene, BufferManager.GetVar(BufferManager.Vars.PreviousScene));
        Assert.DoesNotContain("error: ", Printed);
    }

    [Fact]
    public void HardNotesAreTapped_TooSmallComesBack_ExactNoteFinishesAfterOneSecondWithoutChange()
    {
        ArriveFromFruits(Mode.Hard);
        Checkout();
        Game.Press("PayCash");
        Game.Wait(2);
        // The price is forced to 50 so that a 10 note is too small and a 50 note is exact,
        // whatever the basket costs.
        Shop.payment._costs = 50;

        GameObject ten = GameObject.Find("Note10");
        Vector3 tenPlace = ten.transform.position;
        // In Hard mode notes are tapped, not dragged. A 10 note shows "10" and after about 0.5 s
        // goes back to its place while the count resets to "0".
        Game.Tap(ten);
        Game.Wait(0.6f);
        Assert.Equal("10", Text("NoteText"));
        Game.Wait(0.5f);
        Assert.Equal(tenPlace, ten.transform.position);
        Assert.Equal("0", Text("NoteText"));

        Game.Tap(GameObject.Find("Note50"));
        Game.Wait(0.6f);
        // An exact note shows "=" and ends the payment with no change. The shopping view is back
        // within a second, and the wallet stays empty.
        Assert.Equal("=", Text("SignText"));
        Assert.False(Shop.ShoppingGame.activeSelf);
        Game.Wait(0.8f);
        Assert.True(Shop.ShoppingGame.activeSelf);
        Assert.Empty(ChangeInWallet);
        Assert.DoesNotContain("error: ", Printed);
    }

    [Fact]
    public void HardCardFliesOnATap_WrongPinShowsErrorUntilTheTotalIsTyped()
    {
        ArriveFromFruits(Mode.Hard);
        Checkout();
        string total = Register.GetCostAll.ToString();
        Game.Press("PayCard");
        Game.Wait(2);
        // A tap on an empty spot does nothing. Two taps on the card send it to the terminal once:
        // splitting the log on csh-2 gives exactly two pieces, which means exactly one such sound.
        Game.Tap(new Vector2(0, 3));
        Game.Wait(1);
        Assert.DoesNotContain("sound: csh-2", Printed);
        Game.Tap(GameObject.Find("Card"));
        Game.Tap(GameObject.Find("Card"));
        Game.Wait(1);
        Assert.Null(GameObject.Find("Card"));
        Assert.Single(Printed.Split("sound: csh-2").Skip(1));
        // In Hard mode nothing is filled in, so the screen starts at "0". Here a wrong PIN shows
        // ERROR and the terminal stays open; the correct total, typed key by key, then pays.
        Assert.Equal("0", Text("ScreenText"));

        Game.Press("Key1");
        Game.Press("KeyStart");
        Assert.Equal("ERROR", Text("ScreenText"));
        Game.Wait(3);
        Assert.True(Shop.terminal.gameObject.activeSelf);

        foreach (char digit in total)
        {
            Game.Press("Key" + digit);
        }
        Assert.Equal(total, Text("ScreenText"));
        Game.Press("KeyStart");
        Game.Wait(1.5f);
        Assert.False(Shop.terminal.gameObject.activeSelf);
        Assert.DoesNotContain("error: ", Printed);
    }

    [Fact]
    public void EasyCardDroppedAwayFromTheReaderGoesBackAndFillsNothing()
    {
        ArriveFromFruits(Mode.Easy);
        Checkout();
        Game.Press("PayCard");
        Game.Wait(2);
        GameObject card = GameObject.Find("Card");
        Vector3 place = card.transform.position;
        // A drop away from the reader sends the card back to where it started. The screen stays
        // empty ("" in Easy mode, unlike "0" in Hard mode) and autoFilled stays false.
        Game.Drag(place, new Vector2(-1, 3));
        Game.Wait(2);
        Assert.True(card.activeSelf);
        Assert.Equal(place, card.transform.position);
        Assert.Equal("", Text("ScreenText"));
        Assert.False(Shop.terminal.GetComponentInChildren<Terminal>().autoFilled);
    }

    [Fact]
    public void EasyCardIgnoresTapsBesideIt_AMissLeavesTheKeypadOff_ItComesBackUnderAMovedTerminal()
    {
        ArriveFromFruits(Mode.Easy);
        Checkout();
        string total = Register.GetCostAll.ToString();
        // The terminal is moved before it opens. The card must still ignore a tap beside it,
        // return to its own place after a missed drop, and the keypad must stay off.
        Shop.terminal.transform.position = new Vector3(1, 1, 0);
        Game.Press("PayCard");
        Game.Wait(2);
        GameObject card = GameObject.Find("Card");
        Vector3 place = card.transform.position;
        Game.Tap(new Vector2(0, 3));
        Game.Wait(1);
        Assert.Equal(place, card.transform.position);

        Game.Drag(place, new Vector2(-1, 3));
        Game.Wait(2);
        Assert.Equal(place, card.transform.position);
        // Typing the total by hand does nothing in Easy mode, so the terminal stays open and the
        // screen never shows the total.
        foreach (char digit in total)
        {
            Game.Press("Key" + digit);
        }
        Game.Press("KeyStart");
        Game.Wait(1.5f);
        Assert.True(Shop.terminal.gameObject.activeSelf);
        Assert.NotEqual(total, Text("ScreenText"));
    }

    [Fact]
    public void WithoutPresentTheFamilyLeavesAfterTheLastBag()
    {
        ArriveFromFruits(Mode.Easy);
        Checkout();
        PayByCardAndPrint();
        TapBagsIntoTrolley(Bags);
        Assert.Contains("sound: csh-18", Printed);
        Assert.False(Shop.present.activeSelf);
        Game.Wait(6);
        Assert.Contains("scene: RoadScene", Printed);
    }
}
