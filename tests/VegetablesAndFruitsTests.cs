/*
 * Drives the fruit-and-vegetable weighing scene through whole player journeys: arriving from the
 * shop, switching on a scale, tapping products onto it, printing a label, sticking it on the bag
 * and sending the bag to the trolley. Arrive rebuilds the objects the scene expects to inherit and
 * waits until it reports GameProcess, so every test starts with the scene already playing. The
 * remaining helpers turn game steps into taps, touches and waits. Assertions read the scene
 * singleton's public fields and the printed log, where sounds appear as "sound: " lines and
 * failures as "error:" lines.
 */
using System.Collections.Generic;
using System.Linq;
using FenveFen;
using UnityEngine;
using Xunit;

public class VegetablesAndFruitsTests : GameTest
{
    static VegetablesAndFruitsSceneController Scene => VegetablesAndFruitsSceneController.Instance;

    /// <summary>Comes in as from the shop: the home scene's tasks, the shop's kept trolley and its (gone) controller.</summary>
    void Arrive(EnumsOfGame.GameMode mode, bool george = false)
    {
        Start("Push");
        BufferManager.SetVar(BufferManager.Vars.GameMode, mode);
        BufferManager.SetVar(BufferManager.Vars.GeorgeIsActive, george);
        // A fixed seed makes the random task choice the same on every run, so the task keys and
        // counts read later stay stable.
        Random.InitState(7);
        GameObject kept = new GameObject("BufferGameObjects");
        kept.AddComponent<BufferGameObjects>();
        // The task controller is parented under the kept object, so it lives where the scene looks
        // for things carried over from the shop.
        SceneBuilders.Make("GameTaskController", kept.transform).AddComponent<GameTaskController>();
        new GameObject("ProductsController").AddComponent<ProductsController>().products = SceneBuilders.ProductsByDepartment();
        GameObject trolley = SceneBuilders.MeatTrolley(null).gameObject;
        // The trolley is saved into the buffer only after a frame has run on it.
        Game.Frame();
        BufferGameObjects.Instance.SaveObject(BufferGameObjects.SaveObjects.trolley, trolley);
        var shop = new GameObject("PlaygroundController").AddComponent<PlaygroundController>();
        // The shop controller is switched off so its own update logic never runs in this scene;
        // only its task list is set.
        shop.enabled = false;
        shop.task = new List<string> { "bread" };

        SceneLoader.Instance.SwitchToScene(Scenes.VegetablesAndFruitsScene);
        // Six frames give the scene switch and the new scene's setup time to finish before its
        // state is checked.
        Game.Frame(6);
        Assert.Equal(VegetablesAndFruitsSceneController.GameStates.GameProcess, Scene.GameState);
    }

    static GoodController OnShelf(int shelf, string name)
    {
        // Matches on the object name, and First throws if no product on that shelf has that name.
        return Scene.shelves[shelf].goodsOnShelve.First(g => g.name == name);
    }

    /// <summary>How many pieces make the task's weight (a piece weighs its sprite's width plus height, floored).</summary>
    static int Pieces(VegetablesAndFruitsSceneController.StructTask task) =>
        task.count / Mathf.FloorToInt(task.sprite.bounds.size.x + task.sprite.bounds.size.y);

    /// <summary>Taps the product once for each piece the task asks for, then lets the bag close.</summary>
    static void Weigh(int shelf, VegetablesAndFruitsSceneController.StructTask task)
    {
        GoodController product = OnShelf(shelf, task.key);
        for (int i = 0; i < Pieces(task); i++)
        {
            Game.Tap(product.gameObject);
            Game.Wait(0.3f);
        }
        Game.Wait(1.5f);
    }

    /// <summary>A finger put on the label, moved to the spot and held there a moment.</summary>
    static void DragLabel(Vector2 to)
    {
        Vector2 from = GameObject.Find("Check(Clone)").transform.position;
        Host.Touch(Game.ToScreen(from), TouchPhase.Began);
        Game.Frame();
        // Five moves at fractions 0.2 through 1.0 walk the touch along a straight line, ending
        // exactly on the target.
        for (int i = 1; i <= 5; i++)
        {
            Host.Touch(Game.ToScreen(Vector2.Lerp(from, to, i / 5f)), TouchPhase.Moved);
            Game.Frame();
        }
        // The extra frame keeps the finger still on the target before it lifts.
        Game.Frame();
        Host.Touch(Game.ToScreen(to), TouchPhase.Ended);
        Game.Frame();
    }

    /// <summary>
    /// The first child of the bag that is currently open marks the spot where the label has to
    /// land.
    /// </summary>
    static Vector2 LabelSpot => Scene.Packege.transform.GetChild(0).position;

    /// <summary>
    /// A task row counts as ticked when its third child is shown.
    /// </summary>
    static bool Ticked(int row) => Scene.taskTable.taskObjects[row].transform.GetChild(2).gameObject.activeSelf;

    /// <summary>The first scale switched on and the first task's pieces weighed: the bag is closed and waits for its label.</summary>
    void FirstBagReady(EnumsOfGame.GameMode mode, bool george = false)
    {
        Arrive(mode, george);
        Game.Press("LibraButton1");
        Game.Wait(1);
        Weigh(0, Scene.task[0]);
    }

    /// <summary>
    /// Splitting on the part yields one more piece than there are occurrences. For example, "a put
    /// b put" splits into 3 pieces, which means 2 matches.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    [Fact]
    public void J29_WeighBagLabelTrolleyTwiceThenBackToTheShop()
    {
        Arrive(EnumsOfGame.GameMode.Hard);
        List<VegetablesAndFruitsSceneController.StructTask> tasks = Scene.task;
        Assert.Equal(2, tasks.Count);

        for (int n = 1; n <= 2; n++)
        {
            Assert.True(Game.Press("LibraButton" + n));
            Game.Wait(1);
            Weigh(n - 1, tasks[n - 1]);
            // After the last piece the bag closes and the scene waits for the print button.
            Assert.Equal(VegetablesAndFruitsSceneController.GameStates.PintReceipt, Scene.GameState);
            Assert.Equal(tasks[n - 1].count.ToString(), Scene.libras[n - 1].textOfScreen.text);
            Assert.True(Game.Press("PrintButton" + n));
            Game.Wait(1);
            Assert.Equal(VegetablesAndFruitsSceneController.GameStates.Paste, Scene.GameState);
            GameObject bag = Scene.Packege;
            DragLabel(LabelSpot);
            Game.Wait(1.5f);
            // A labelled bag leaves the scene: it is reparented under the trolley, listed in the
            // trolley's goods, its task row is ticked and the scene drops its bag reference.
            Assert.Same(Scene.trolley.transform, bag.transform.parent);
            Assert.Contains(bag.GetComponent<GoodController>(), Scene.trolleyMain.goodsInTrolley);
            Assert.True(Ticked(n - 1));
            Assert.Null(Scene.Packege);
            // Only after the first bag does the test wait for the second scale to take over and
            // play to resume.
            if (n == 1)
            {
                Game.Wait(11.5f);
                Assert.Same(Scene.libras[1], Scene.activeLibra);
                Assert.Equal(VegetablesAndFruitsSceneController.GameStates.GameProcess, Scene.GameState);
            }
        }
        Assert.Equal(2, Scene.trolley.packages.Count);
        Assert.DoesNotContain("error:", Printed);
        // With both bags in the trolley, the scene returns to the main department scene by itself
        // and records where it came from.
        Game.Wait(10);
        Assert.Equal("MainDepartmentScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(Scenes.VegetablesAndFruitsScene, BufferManager.GetVar(BufferManager.Vars.PreviousScene));
    }

    [Fact]
    public void J30_GeorgeUnplugsTheScaleAndTheSocketPlugsItBack()
    {
        Arrive(EnumsOfGame.GameMode.Easy, george: true);
        LibraController libra = Scene.libras[0];
        Game.Press("LibraButton1");
        // Waiting 13.5 seconds after switching on lets George unplug the scale: both the cable and
        // the scale end up off, and his sound is logged.
        Game.Wait(13.5f);
        Assert.Contains("sound: Dzi smex 1", Printed);
        Assert.False(libra.CableIsEnable);
        Assert.False(libra.IsEnabled);

        // Pressing the socket plugs the scale back in at once, without waiting a frame.
        Assert.True(Game.Press("Socket1"));
        Assert.True(libra.CableIsEnable);
        Assert.True(libra.IsEnabled);
        Game.Wait(1);
        Game.Tap(OnShelf(0, Scene.task[0].key).gameObject);
        Game.Wait(1.5f);
        Assert.Equal("1", libra.textOfScreen.text);
        Assert.DoesNotContain("error:", Printed);
    }

    [Fact]
    public void ScaleTakesOnlyTheListedProductWhileOnAndNoMoreThanTheTask()
    {
        Arrive(EnumsOfGame.GameMode.Easy);
        LibraController libra = Scene.libras[0];
        VegetablesAndFruitsSceneController.StructTask task = Scene.task[0];
        GoodController listed = OnShelf(0, task.key);
        // The scale has not been switched on yet, so the listed product is refused with the error
        // sound and nothing lands on it.
        Game.Tap(listed.gameObject);
        Game.Wait(1.5f);
        Assert.Contains("sound: error", Printed);
        Assert.Equal(0, libra.place.childCount);
        // The button press goes through but does nothing while the scale is off, so the state
        // stays GameProcess.
        Assert.True(Game.Press("PrintButton1"));
        Assert.Equal(VegetablesAndFruitsSceneController.GameStates.GameProcess, Scene.GameState);

        Game.Press("LibraButton1");
        Game.Wait(1);
        // Even with the scale on, any product other than the listed one is refused.
        Game.Tap(Scene.shelves[0].goodsOnShelve.First(g => g.name != task.key).gameObject);
        Game.Wait(1.5f);
        Assert.Equal(0, libra.place.childCount);
        Assert.Equal("0", libra.textOfScreen.text);

        // The loop runs Pieces + 1 times, one tap more than the task needs. The screen must still
        // show exactly the task's count, and only one bag may exist.
        for (int i = 0; i <= Pieces(task); i++)
        {
            Game.Tap(listed.gameObject);
            Game.Wait(0.3f);
        }
        Game.Wait(1.5f);
        Assert.Equal(task.count.ToString(), libra.textOfScreen.text);
        Assert.Equal(Pieces(task) + 3, Count(Printed, "sound: put"));
        Assert.Equal(1, Count(Printed, "sound: Zvyk zaleta"));
        Assert.Single(Object.FindObjectsOfType<GoodController>(), g => g.name == "Package(Clone)");
        Assert.DoesNotContain("error:", Printed);
    }

    [Fact]
    public void LabelFliesOnATapInEasyAndGoesBackWhenLetGoShortInHard()
    {
        FirstBagReady(EnumsOfGame.GameMode.Easy);
        Game.Press("PrintButton1");
        Game.Wait(1);
        Transform label = GameObject.Find("Check(Clone)").transform;
        Transform spot = Scene.Packege.transform.GetChild(0);
        // In Easy mode a short touch on the label itself, with no movement at all, is enough for
        // it to fly onto the bag.
        Host.Touch(Game.ToScreen(label.position), TouchPhase.Began);
        Game.Frame(3);
        Host.Touch(Game.ToScreen(label.position), TouchPhase.Ended);
        Game.Wait(1.5f);
        Assert.Same(spot, label.parent);
        Assert.True(Ticked(0));

        FirstBagReady(EnumsOfGame.GameMode.Hard);
        Game.Press("PrintButton1");
        Game.Wait(1);
        label = GameObject.Find("Check(Clone)").transform;
        Vector2 printed = label.position;
        // In Hard mode the label is dropped one unit above the spot. It must return to where it
        // was printed, with no parent, while the scene stays in Paste.
        DragLabel(LabelSpot + new Vector2(0, 1));
        Game.Wait(1);
        Assert.Equal(printed, (Vector2)label.position);
        Assert.Null(label.parent);
        Assert.Equal(VegetablesAndFruitsSceneController.GameStates.Paste, Scene.GameState);
        DragLabel(LabelSpot);
        Assert.Same(Scene.Packege.transform.GetChild(0), label.parent);
        Assert.DoesNotContain("error:", Printed);
    }

    [Fact]
    public void UnpluggedScaleRefusesPrintingAndGeorgeWaitsUntilTheSocketIsTapped()
    {
        FirstBagReady(EnumsOfGame.GameMode.Easy, george: true);
        Assert.Equal(VegetablesAndFruitsSceneController.GameStates.PintReceipt, Scene.GameState);
        Transform george = Scene.georg.transform;
        // Game.Wait subtracts the current time, so this waits until the scene clock reaches 14
        // seconds rather than for 14 seconds.
        Game.Wait(14 - Time.time);
        Assert.False(Scene.libras[0].CableIsEnable);
        // With the cable out, printing is refused and the scene stays in PintReceipt.
        Game.Press("PrintButton1");
        Game.Wait(1);
        Assert.Equal(VegetablesAndFruitsSceneController.GameStates.PintReceipt, Scene.GameState);
        Game.Wait(25 - Time.time);
        // By 25 seconds George is expected 25 units to the left of the scale, checked to 3 decimal
        // places, with his sound logged only once.
        Assert.Equal(Scene.libras[0].transform.position.x - 25, george.position.x, 3);
        Assert.Equal(1, Count(Printed, "sound: Dzi smex 1"));

        Game.Press("Socket1");
        Game.Press("PrintButton1");
        Assert.Equal(VegetablesAndFruitsSceneController.GameStates.Paste, Scene.GameState);
        Game.Wait(31 - Time.time);
        // Once the socket is tapped and the label printed, George moves right again.
        Assert.True(george.position.x > Scene.libras[0].transform.position.x - 25);
        Assert.DoesNotContain("error:", Printed);
    }

    [Fact]
    public void J30_ASocketTappedWhileGeorgeIsStillRunningDoesNotKeepTheScaleFromBeingPluggedBack()
    {
        Arrive(EnumsOfGame.GameMode.Easy, george: true);
        LibraController libra = Scene.libras[0];
        Transform george = Scene.georg.transform;
        float start = george.position.x;
        Game.Press("LibraButton1");
        WaitFor(() => george.position.x > start);
        // The socket is tapped while George is still running, before the cable has been pulled,
        // and the press still reports that it was handled.
        Assert.True(Game.Press("Socket1"));
        WaitFor(() => !libra.CableIsEnable);

        // After the cable does come out, a second tap must still plug the scale back in, so the
        // early tap left nothing behind that blocks it.
        Assert.True(Game.Press("Socket1"));
        Assert.True(libra.CableIsEnable);
        Assert.True(libra.IsEnabled);
        Assert.DoesNotContain("error:", Printed);
    }
}
