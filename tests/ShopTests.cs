/*
 * Plays through the main shop department with simulated taps, frames and waits. It checks the task
 * list, scrolling speed, trolley contents, the trolley view, the character choice panel and trips
 * through other department scenes. Shop and Trolley read the controller singleton fresh on each
 * use, so they follow the new instance after a scene switch. StartWalking gets past the intro list
 * into play, and TakeTaskGoods then taps matching goods as they scroll by. Private members are
 * reached by reflection where a test must trigger or read them directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenveFen;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Read on every access rather than cached, so after a scene switch these resolve to the new
    /// controller and its trolley.
    /// </summary>
    static PlaygroundController Shop => PlaygroundController.Instance;
    static TrolleyController Trolley => Shop.trolley;

    /// <summary>
    /// Starts the shop, waits 2.1 s for the list intro and taps the lower screen to dismiss it. J19
    /// shows that this tap puts the game into Playing.
    /// </summary>
    void StartWalking(bool george = false)
    {
        StartShop(george);
        Game.Wait(2.1f);
        Game.Tap(new Vector2(0, -4.5f));
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so the button must be visible for each of the
    /// taps.
    /// </summary>
    static void Press(string button, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Game.Tap(GameObject.Find(button));
        }
    }

    /// <summary>
    /// Goods on any shelf that still exist, have their collider enabled and lie within 7 units of
    /// the center on x; the tests treat these as tappable on screen.
    /// </summary>
    static IEnumerable<GoodController> OnScreen => Shop.shelves.SelectMany(s => s.goodsOnShelve)
        .Where(g => g != null && g.GetComponent<Collider2D>().enabled && Mathf.Abs(g.transform.position.x) < 7);

    /// <summary>Taps task goods as they come on screen until that many are in the trolley.</summary>
    static void TakeTaskGoods(int count)
    {
        // Bounded to 900 iterations. Each one either taps a task good whose name is not yet in the
        // trolley or advances one frame. It can stop short if the budget runs out, leaving later
        // asserts to fail.
        for (int frame = 0; frame < 900 && Shop.TaskGoodsInTrolleyCount < count; frame++)
        {
            GoodController good = OnScreen.FirstOrDefault(g => Shop.task.Contains(g.name) && Trolley.goodsInTrolley.All(t => t.name != g.name));
            if (good != null)
            {
                Game.Tap(good.gameObject);
            }
            else
            {
                Game.Frame();
            }
        }
    }

    [Fact]
    public void J19_ShopBuildsShelvesWithTaskGoodsAndMomsListIntro()
    {
        StartShop();
        // The task is the Main department task sprites by name. Every one must appear on one of
        // the 31 shelves, and in the paper list in the same order.
        List<string> tasks = GameTaskController.Instance.GetTaskByDepartment<Sprite>(EnumsOfGame.Department.Main).Select(s => s.name).ToList();
        Assert.Equal(tasks, Shop.task);
        Assert.Equal(31, Shop.shelves.Count);
        List<string> onShelves = Shop.shelves.SelectMany(s => s.goodsOnShelve).Select(g => g.name).ToList();
        Assert.All(tasks, t => Assert.Contains(t, onShelves));
        Assert.Equal(tasks, Shop.taskGoodsList.Select(g => g.name));
        Assert.Equal(PlaygroundController.GameStates.ShowingTask, Shop.gameState);

        // After 2.1 s the spoken list line has played, the paper is centered and each task good is
        // shown at scale 1.8.
        Game.Wait(2.1f);
        Assert.Contains("sound: We have 5 things on the list", Printed);
        Assert.Equal(Vector3.zero, Shop.taskPaperListGameobject.transform.localPosition);
        Assert.All(Shop.taskGoodsList, g => Assert.Equal(1.8f, g.transform.localScale.x, 3));
        // Tapping dismisses the list. Within 0.5 s the first task good moves into the first
        // placeholder and the paper drops below y -10.
        Game.Tap(new Vector2(0, -4.5f));
        Assert.Equal(PlaygroundController.GameStates.Playing, Shop.gameState);
        Game.Wait(0.5f);
        Assert.Equal(Shop.taskPlaceholderGroup.transform.GetChild(0), Shop.taskGoodsList[0].transform.parent);
        Assert.True(Shop.taskPaperListGameobject.transform.position.y < -10);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J20_ShopScrollsAtGameSpeedWithinOneToNine()
    {
        StartWalking();
        Assert.Equal("Walk", Shop.peppaController.spineSkeleton.state.GetCurrent(0).Animation.Name);
        float x = Shop.shop.transform.position.x, marker = Shop.scalePeppa.transform.localPosition.x;
        Game.Wait(1);
        // At speed 1 the shop moves 2 units left in one second, checked to one decimal place.
        Assert.Equal(-2f, Shop.shop.transform.position.x - x, 1);
        Assert.True(Shop.scalePeppa.transform.localPosition.x > marker);

        // From 1, eight SpeedUp presses reach 9, where the shop moves 9 units per second. Nine
        // SpeedDown presses then show the floor holds at 1.
        Press("SpeedUp", 8);
        Assert.Equal(9f, Shop.gameSpeed);
        x = Shop.shop.transform.position.x;
        Game.Wait(1);
        Assert.Equal(-9f, Shop.shop.transform.position.x - x, 1);
        Press("SpeedDown", 9);
        Assert.Equal(1f, Shop.gameSpeed);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J21_TappedGoodsFillTheTrolleyAndFiveTaskGoodsBringTheCheckoutButton()
    {
        StartWalking();
        // Seven presses raise the speed from 1 to 8 so goods pass quickly.
        Press("SpeedUp", 7);
        TakeTaskGoods(4);
        Assert.Equal(4, Trolley.goodsInTrolley.Count);
        Assert.False(Shop.isCheckOutButtonAppeared);
        // 1.2 s lets the taken goods settle into trolley slots, whose parents are tagged
        // placeholder, and grows four task dashes to scale 1.
        Game.Wait(1.2f);
        Assert.All(Trolley.goodsInTrolley, g => Assert.Equal("placeholder", g.transform.parent.tag));
        Assert.Contains("sound: GoodHitsTheTrolley", Printed);
        Assert.Equal(4, Shop.taskDashesList.Count(d => d.transform.localScale.x == 1));

        // The fifth task good brings the checkout button in: it ends 2.1 left of its hidden x of
        // 10.5, that is at 8.4.
        TakeTaskGoods(5);
        Game.Wait(0.6f);
        Assert.True(Shop.isCheckOutButtonAppeared);
        Assert.Equal(-2.1f, Shop.GoToCheckOutbutton.position.x - 10.5f, 2);
        // Pressing checkout hides the button and the scale UI. After one frame the meat department
        // is centered within half a unit, the trolley is inactive and the player GUI is hidden.
        Press("GoToCheckOut");
        Assert.False(Shop.GoToCheckOutbutton.gameObject.activeSelf);
        Assert.False(Shop.scaleUIGameObject.activeSelf);
        Game.Frame();
        Assert.InRange(Shop.meatDepartament.position.x, -0.5f, 0.5f);
        Assert.False(Trolley.isActive);
        Assert.False(Shop.playerGUI.activeSelf);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J22_TrolleyViewFreezesTheWorldAndGivesGoodsBack()
    {
        StartWalking();
        Press("SpeedUp", 7);
        TakeTaskGoods(2);
        Game.Wait(1.2f);
        GoodController first = Trolley.goodsInTrolley[0], second = Trolley.goodsInTrolley[1];
        // Tapping the trolley opens its view: the state becomes PlayingOpenUi, the dad idles and
        // the shop stops scrolling. The first good sits on the first view placeholder, compared in
        // 2D only.
        Game.Tap(Trolley.gameObject);
        Game.Wait(0.5f);
        Assert.True(Trolley.isUiOpened);
        Assert.Equal(PlaygroundController.GameStates.PlayingOpenUi, Shop.gameState);
        Assert.Equal("Idle1", Shop.dadController.spineSkeleton.state.GetCurrent(0).Animation.Name);
        float x = Shop.shop.transform.position.x;
        Game.Wait(0.5f);
        Assert.Equal(x, Shop.shop.transform.position.x);
        Assert.Equal((Vector2)Trolley.trolleyUIPlaceholders[0].transform.position, (Vector2)first.transform.position);

        // Tapping a good in the view removes it from the list at once and destroys it within 0.5
        // s. Unity's overloaded == makes the destroyed reference compare equal to null.
        Game.Tap(first.gameObject);
        Assert.DoesNotContain(first, Trolley.goodsInTrolley);
        Assert.Equal(1, Shop.TaskGoodsInTrolleyCount);
        Game.Wait(0.5f);
        Assert.True(first == null);
        Press("CloseTrolleyView");
        Assert.False(Trolley.isUiOpened);
        Assert.Equal(PlaygroundController.GameStates.Playing, Shop.gameState);
        Game.Wait(0.5f);
        // After closing, the remaining good returns to a slot under the trolley's placeholder
        // group, hence parent.parent.
        Assert.Equal(Trolley.placeholdersGroup.transform, second.transform.parent.parent);

        Game.Tap(Trolley.gameObject);
        Game.Wait(0.5f);
        Assert.True(Trolley.isUiOpened);
        // A tap outside the view closes it as well.
        Game.Tap(new Vector2(0, -4.5f));
        Assert.False(Trolley.isUiOpened);
        Assert.Equal(PlaygroundController.GameStates.Playing, Shop.gameState);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J23_BadGeorgeGrabsGoodsAndTheChoicePanelSetsHim()
    {
        StartShop(george: true);
        PlayerPrefs.SetInt("firstAction", 1);
        SwitchPersonge panel = Object.FindObjectOfType<SwitchPersonge>();
        Assert.True(Shop.georgeInTrolley.gameObject.activeSelf);
        // ShowSwitchJeorge is private, so it is invoked by reflection with true to open the choice
        // panel.
        typeof(PlaygroundController).GetMethod("ShowSwitchJeorge", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Shop, new object[] { true });
        Game.Wait(0.6f);
        Assert.Contains("sound: mp_add_1", Printed);
        Assert.True(Game.Press("GoodGeorge"));
        Assert.False(Shop.georgeIsBadBoy);
        Assert.True(panel.buyBtn.activeSelf);
        Assert.Null(GameObject.Find("BadGeorge"));
        // The buy attempt is expected to log a not-initialized billing error and leave the product
        // unbought. That is why this test bars Exception rather than error from the log.
        Assert.True(Game.Press("BuyButton"));
        Assert.Contains("error: BillingManager: SKU_ADMOB purchase failed, not initialized", Printed);
        Assert.False(BillingManager.IsProductPurchased(BillingManager.Products.SKU_ADMOB));
        // NoButton closes the offer and hides the buy button. The bad choice is pressed 0.6 s
        // later, and 2.5 s after that the panel has shrunk to zero.
        Assert.True(Game.Press("NoButton"));
        Assert.False(panel.buyBtn.activeSelf);
        Game.Wait(0.6f);
        Assert.True(Game.Press("BadGeorge"));
        Assert.True(Shop.georgeIsBadBoy);
        Game.Wait(2.5f);
        Assert.Equal(Vector3.zero, panel.transform.localScale);

        Game.Tap(new Vector2(0, -4.5f));
        Assert.Equal(PlaygroundController.GameStates.Playing, Shop.gameState);
        // Up to 150 frames are allowed for the character to grab a good. Exactly one is expected,
        // with the Jump animation playing.
        for (int i = 0; i < 150 && Trolley.goodsInTrolley.Count == 0; i++)
        {
            Game.Frame();
        }
        Assert.Single(Trolley.goodsInTrolley);
        Assert.Equal("Jump", Shop.georgeController.spineSkeleton.state.GetCurrent(0).Animation.Name);
        Assert.DoesNotContain("Exception", Printed);
    }

    [Fact]
    public void J23_BackFromThePurchaseOfferLiftsTheBlockerOverTheChoice()
    {
        StartShop(george: true);
        PlayerPrefs.SetInt("firstAction", 1);
        SwitchPersonge panel = Object.FindObjectOfType<SwitchPersonge>();
        typeof(PlaygroundController).GetMethod("ShowSwitchJeorge", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Shop, new object[] { true });
        Game.Wait(0.6f);
        // The button's place is saved so the test can check it returns there after the offer is
        // declined, with both choices shown again and the blocker lifted.
        Vector3 place = GameObject.Find("GoodGeorge").transform.position;
        Assert.True(Game.Press("GoodGeorge"));
        Assert.True(panel.blocker.activeSelf);
        Assert.True(Game.Press("NoButton"));
        Game.Wait(0.6f);
        Assert.Equal(place, GameObject.Find("GoodGeorge").transform.position);
        Assert.NotNull(GameObject.Find("BadGeorge"));
        Assert.False(panel.blocker.activeSelf);
    }

    [Fact]
    public void J25_GeorgeLeavesAGoodAlreadyInTheTrolleyThere()
    {
        // Fixed seed so the character's picks repeat from run to run.
        Random.InitState(1);
        StartWalking(george: true);
        // georgeTaskList is private and read by reflection. Its first non-heap good is tapped into
        // the trolley before the character reaches it.
        var georges = (List<GoodController>)typeof(PlaygroundController).GetField("georgeTaskList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Shop);
        GoodController good = georges.First(g => !g.isHeap);
        WaitFor(() => OnScreen.Contains(good));
        Game.Tap(good.gameObject);
        // After 3 s the good must still sit in a trolley slot tagged placeholder.
        Game.Wait(3);
        Assert.Equal("placeholder", good.transform.parent.tag);
    }

    /// <summary>
    /// Waits until the named scene is active, then runs two more frames before the test reads it.
    /// </summary>
    static void WaitForScene(string scene, float seconds = 20)
    {
        WaitFor(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene, seconds);
        Game.Frame(2);
    }

    /// <summary>
    /// Requests the switch through the loader and blocks until it is done, using the enum name as
    /// the scene name.
    /// </summary>
    static void SwitchTo(Scenes scene)
    {
        SceneLoader.Instance.SwitchToScene(scene);
        WaitForScene(scene.ToString());
    }

    [Fact]
    public void J24_DepartmentsKeepTheTrolleyAndLeadToTheCheckout()
    {
        StartWalking();
        foreach (Scenes other in new[] { Scenes.MeatAndCheeseDepartmentScene, Scenes.SlicingScene, Scenes.VegetablesAndFruitsScene })
        {
            // Other departments are registered with the host as scenes built by
            // SceneBuilders.Camera, so switching to them needs only that builder.
            Host.RegisterScene(other.ToString(), () => SceneBuilders.Camera());
        }
        Press("SpeedUp", 7);
        TakeTaskGoods(2);
        string[] taken = Trolley.goodsInTrolley.Select(g => g.name).ToArray();
        // No switch is requested here; walking on reaches the meat department by itself. The
        // trolley is then held inactive in BufferGameObjects with the same goods.
        WaitForScene("MeatAndCheeseDepartmentScene");
        GameObject kept = BufferGameObjects.Instance.GetObject(BufferGameObjects.SaveObjects.trolley);
        Assert.False(kept.activeSelf);
        Assert.Equal(taken, kept.GetComponent<TrolleyController>().goodsInTrolley.Select(g => g.name));

        SwitchTo(Scenes.SlicingScene);
        // Returning to the main department puts the same buffered trolley back under trolleyParent
        // and records the department just left. The fruit department lies further right, so
        // walking on reaches it next.
        SwitchTo(Scenes.MainDepartmentScene);
        Assert.Equal(EnumsOfGame.Department.CheeseAndMeat, Shop.pastDepartament);
        Assert.Equal(PlaygroundController.GameStates.Playing, Shop.gameState);
        Assert.Equal(Shop.trolleyParent, Trolley.transform.parent);
        Assert.Equal(taken, Trolley.goodsInTrolley.Select(g => g.name));
        Assert.Same(kept, BufferGameObjects.Instance.GetObject(BufferGameObjects.SaveObjects.trolley));
        Assert.True(Shop.fruitDepartament.position.x > Shop.meatDepartament.position.x);
        WaitForScene("VegetablesAndFruitsScene");

        SwitchTo(Scenes.MainDepartmentScene);
        Assert.Equal(EnumsOfGame.Department.FruitAndVegetable, Shop.pastDepartament);
        Assert.Equal(taken, Trolley.goodsInTrolley.Select(g => g.name));
        // After the last department, one second back in the main scene starts the checkout
        // animation.
        Game.Wait(1);
        Assert.Equal(PlaygroundController.GameStates.CheckOutAnimatoin, Shop.gameState);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void MomsListIgnoresEarlyTapsAndEndsByItselfInUnscaledTime()
    {
        StartShop();
        Game.Wait(1);
        // A tap at 1 s is too early and leaves the list showing.
        Game.Tap(new Vector2(0, -4.5f));
        Assert.Equal(PlaygroundController.GameStates.ShowingTask, Shop.gameState);
        Game.Wait(1.1f);
        // With time scale 0 for the last 2.1 s, the list still shows after 3.9 s of waiting and
        // has given way to play by 4.2 s, so its timer runs on unscaled time.
        Time.timeScale = 0;
        Game.Wait(1.8f);
        Assert.Equal(PlaygroundController.GameStates.ShowingTask, Shop.gameState);
        Game.Wait(0.3f);
        Assert.Equal(PlaygroundController.GameStates.Playing, Shop.gameState);
    }

    [Fact]
    public void FullTrolleyShowsThePopupAndPutsTheGoodBack()
    {
        StartWalking();
        // Any goods, task goods or not, distinct by name, are tapped until six are held; six fills
        // the trolley, as the popup then shows.
        for (int i = 0; i < 900 && Trolley.goodsInTrolley.Count < 6; i++)
        {
            GoodController good = OnScreen.FirstOrDefault(g => Trolley.goodsInTrolley.All(t => t.name != g.name));
            if (good != null) Game.Tap(good.gameObject); else Game.Frame();
        }
        Game.Wait(1.2f);
        // A seventh good, not a heap and right of x -3, is tapped. It moves under an object named
        // EXTRA, the full popup appears and grows past scale 1, and within 1.5 s the good returns
        // to its shelf place at zero offset with its collider on.
        GoodController extra = OnScreen.First(g => !g.isHeap && g.transform.position.x > -3);
        Transform shelfPlace = extra.transform.parent;
        Game.Tap(extra.gameObject);
        Assert.Equal("EXTRA", extra.transform.parent.name);
        Assert.True(Shop.fullGui.activeSelf);
        Game.Wait(0.3f);
        Assert.True(Shop.fullGui.transform.localScale.x > 1);
        Game.Wait(1.5f);
        Assert.Equal(shelfPlace, extra.transform.parent);
        Assert.Equal(Vector3.zero, extra.transform.localPosition);
        Assert.True(extra.boxCollder2d.enabled);
        Assert.Equal(6, Trolley.goodsInTrolley.Count);
        Assert.DoesNotContain(extra, Trolley.goodsInTrolley);

        // A heap is then tapped too. After 2.5 s, no destroyed object may remain in
        // animatedObjects.
        WaitFor(() => OnScreen.Any(g => g.isHeap && g.transform.position.x > -3));
        Game.Tap(OnScreen.First(g => g.isHeap && g.transform.position.x > -3).gameObject);
        Game.Wait(2.5f);
        Assert.DoesNotContain(Shop.animatedObjects, g => g == null);
    }

    [Fact]
    public void GoodsLeftInTheTrolleyViewKeepTheirPlaces()
    {
        StartWalking();
        Press("SpeedUp", 7);
        TakeTaskGoods(3);
        Game.Wait(1.2f);
        List<GoodController> goods = Trolley.goodsInTrolley.ToList();
        List<Transform> places = goods.Select(g => g.transform.parent).ToList();
        Game.Tap(Trolley.gameObject);
        Game.Wait(0.5f);
        // Removing the middle good frees only its own slot. After closing, the first and third
        // goods keep their original slots, and no trolley good is still listed as animating.
        Game.Tap(goods[1].gameObject);
        Assert.Contains(places[1].gameObject, Trolley.freePlaceHolders);
        Assert.DoesNotContain(places[0].gameObject, Trolley.freePlaceHolders);
        Press("CloseTrolleyView");
        Game.Wait(0.5f);
        Assert.Equal(places[0], goods[0].transform.parent);
        Assert.Equal(places[2], goods[2].transform.parent);
        Assert.DoesNotContain(Shop.animatedObjects, g => Trolley.goodsInTrolley.Contains(g));
    }

    [Fact]
    public void TakingATaskGoodOutOfTheTrolleyHidesTheCheckoutButton()
    {
        StartWalking();
        Press("SpeedUp", 7);
        TakeTaskGoods(5);
        Game.Wait(1.2f);
        Assert.True(Shop.isCheckOutButtonAppeared);
        // Opening the view hides the checkout button.
        Game.Tap(Trolley.gameObject);
        Game.Wait(0.5f);
        Assert.False(Shop.isCheckOutButtonAppeared);
        GoodController good = Trolley.goodsInTrolley.First(g => Shop.task.Contains(g.name));
        // index is the good's place in the task list, so its dash is the one expected to shrink to
        // zero.
        int index = Shop.task.IndexOf(good.name);
        Game.Tap(good.gameObject);
        Assert.Equal(4, Shop.TaskGoodsInTrolleyCount);
        Assert.Equal(Vector3.zero, Shop.taskDashesList[index].transform.localScale);
        Press("CloseTrolleyView");
        Game.Wait(0.6f);
        Assert.False(Shop.isCheckOutButtonAppeared);
        // Closing the view with only four task goods does not bring the button back; it stays at
        // its hidden x of 10.5.
        Assert.Equal(10.5f, Shop.GoToCheckOutbutton.position.x, 2);
    }

    [Fact]
    public void GeorgeLeftAtHomeIsHiddenAndGrabsNothing()
    {
        StartWalking(george: false);
        Assert.False(Shop.georgeInTrolley.gameObject.activeSelf);
        // Eight seconds of walking carries the shop past x -15 while the trolley stays empty,
        // since nothing was tapped.
        Game.Wait(8);
        Assert.Empty(Trolley.goodsInTrolley);
        Assert.True(Shop.shop.transform.position.x < -15);
    }
}
