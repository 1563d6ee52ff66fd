/*
 * Sets up what HomeScene and the shop would leave behind, then drives the meat-and-cheese
 * department and the slicing scene: picking products into the trolley, slicing, weighing,
 * labelling and Bad George unplugging cables. Arrive builds the kept BufferGameObjects with a
 * GameTaskController, adds meat 9 and cheese 2 as discounted picks so the department's task is
 * those two, and may save a trolley holding Milk before switching scenes. FillTrolley leads into
 * SlicingScene, where Cut and CutUntilPacked move the slicer carriage. Checks read controller
 * state, scene texts and the Printed log.
 */
using System.Collections.Generic;
using System.Linq;
using FenveFen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using TypeProduct = EnumsOfGame.TypeProduct;

public class MeatAndSlicingTests : GameTest
{
    static Sprite Meat(int i) => SceneBuilders.MeatAndCheeseSprite(TypeProduct.Meat, i);
    static Sprite Cheese(int i) => SceneBuilders.MeatAndCheeseSprite(TypeProduct.Cheese, i);

    /// <summary>What HomeScene and the shop leave behind: the kept BufferGameObjects holding GameTaskController
    /// (tasks made from ProductsController and the catalog picks) and the shop's trolley with a good in it;
    /// then the way leads to the given scene.</summary>
    void Arrive(Scenes scene, bool george = false, bool shop = true)
    {
        Start("Push");
        // A fixed seed keeps the task building repeatable from run to run.
        Random.InitState(5);
        BufferManager.SetVar(BufferManager.Vars.GeorgeIsActive, george);
        BufferManager.SetVar(BufferManager.Vars.GameMode, EnumsOfGame.GameMode.Easy);
        GameObject kept = new GameObject("BufferGameObjects");
        kept.AddComponent<BufferGameObjects>();
        GameTaskController tasks = SceneBuilders.Make("GameTaskController", kept.transform).AddComponent<GameTaskController>();
        ProductsController products = new GameObject("ProductsController").AddComponent<ProductsController>();
        products.products = SceneBuilders.ProductsByDepartment();
        // One frame lets the new controllers start before tasks are added to them.
        Game.Frame();
        // These two picks make the department's task list [9, 2], which J31 checks.
        foreach (Sprite pick in new[] { Meat(9), Cheese(2) })
        {
            tasks.AddDiscountedGoods(pick, true);
        }
        tasks.CreateGameTask();
        if (shop)
        {
            TrolleyControllerInMeatDepartment shopTrolley = SceneBuilders.MeatTrolley(null);
            // The Milk child only marks the trolley, so the facts can check that the same trolley
            // is carried from scene to scene.
            SceneBuilders.Make("Milk", shopTrolley.transform);
            BufferGameObjects.Instance.SaveObject(BufferGameObjects.SaveObjects.trolley, shopTrolley.gameObject);
        }
        SceneLoader.Instance.SwitchToScene(scene);
        Game.Wait(0.5f);
    }

    static GameObject OnShelf(Sprite sprite) =>
        Object.FindObjectsOfType<ShelfObject>().First(o => o.GetComponent<SpriteRenderer>().sprite == sprite).gameObject;

    /// <summary>
    /// The third child of a task row is its tick, so the row counts as done when that child is
    /// active.
    /// </summary>
    static bool Ticked(TaskTable table, int row) => table.taskObjects[row].transform.GetChild(2).gameObject.activeSelf;

    /// <summary>Meat 9 and cheese 2 into the trolley; the family walks off to SlicingScene.</summary>
    void FillTrolley()
    {
        Arrive(Scenes.MeatAndCheeseDepartmentScene);
        Game.Tap(OnShelf(Meat(9)));
        Game.Tap(OnShelf(Cheese(2)));
        // The 11 s wait covers the products flying into the trolley and the walk that loads
        // SlicingScene.
        Game.Wait(11);
    }

    void Cut()
    {
        Transform carriage = GameObject.Find("Carriage").transform;
        // The carriage position is read again for the return drag, so the way back starts where
        // the first drag left the carriage.
        Game.Drag(carriage.position, carriage.position + Vector3.right * 2);
        Game.Drag(carriage.position, carriage.position + Vector3.left * 2);
        Game.Wait(0.5f);
    }

    void CutUntilPacked()
    {
        // Cutting goes on while the scene is Idle, for at most 40 cuts, and stops once the pack is
        // full and the state moves on.
        for (int i = 0; i < 40 && SceneSlicingController.Instance.GameState == SceneSlicingController.GameStates.Idle; i++)
        {
            Cut();
        }
        Game.Wait(1);
    }

    [Fact]
    public void J31_ListedProductsFlyIntoTheTrolleyAreTickedThenSlicingSceneLoads()
    {
        Arrive(Scenes.MeatAndCheeseDepartmentScene);
        MeatAndCheeseDepartmentController department = MeatAndCheeseDepartmentController.Instance;
        TrolleyControllerInMeatDepartment trolley = department.Trolley;
        Assert.NotNull(trolley.transform.Find("Milk"));
        Assert.Equal(new[] { 9, 2 }, department.task.Select(t => t.ID));
        Assert.Contains(GameObject.Find("MeatShelf").GetComponentsInChildren<SpriteRenderer>(), r => r.sprite == Meat(9));
        Assert.Contains(GameObject.Find("CheeseShelf").GetComponentsInChildren<SpriteRenderer>(), r => r.sprite == Cheese(2));

        Game.Tap(OnShelf(Meat(9)));
        Game.Wait(1.2f);
        Assert.Single(trolley.products);
        // Each picked product ticks its own row: meat fills row 0 and cheese fills row 1. The
        // department ends at once, but SlicingScene only loads about 10 s later.
        Assert.True(Ticked(department.taskTable, 0));
        Assert.False(Ticked(department.taskTable, 1));
        Game.Tap(OnShelf(Cheese(2)));
        Game.Wait(1.2f);
        Assert.True(department.end);
        Assert.True(Ticked(department.taskTable, 1));
        Assert.DoesNotContain("scene: SlicingScene", Printed);

        Game.Wait(10);
        Assert.Contains("scene: SlicingScene", Printed);
        TrolleyControllerInMeatDepartment kept = SceneSlicingController.Instance.trolley;
        // In the slicing scene the kept trolley holds both products, renamed with "_slice0", and
        // still holds Milk.
        Assert.Equal(new[] { Meat(9).name + "_slice0", Cheese(2).name + "_slice0" }, kept.products.Select(p => p.name));
        Assert.NotNull(kept.transform.Find("Milk"));
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J32_SlicedPacksAreLabelledAndGoToTheTrolleyThenMainDepartmentLoads()
    {
        FillTrolley();
        SceneSlicingController slicing = SceneSlicingController.Instance;
        TrolleyControllerInMeatDepartment trolley = slicing.trolley;
        Transform arrow = GameObject.Find("SlicerArrow").transform;

        Game.Tap(trolley.gameObject);
        Game.Wait(0.6f);
        // The first tap moves the last product (cheese) into the slicer. A second tap while the
        // slicer is busy takes nothing more.
        Assert.Equal(Cheese(2).name + "_slice0", slicing.Slicer.GetObjectSlicing.name);
        Assert.Single(trolley.products);
        Game.Tap(trolley.gameObject);
        Assert.Single(trolley.products);

        Game.Press("SlicerPower");
        Assert.Contains("music: engene", Printed);
        // Each press turns the thickness arrow to the next angle in the cycle 0, 320, 40, checked
        // to one decimal.
        foreach (float angle in new[] { 0f, 320f, 40f })
        {
            Game.Press("SlicerArrow");
            Game.Wait(0.4f);
            Assert.Equal(angle, arrow.eulerAngles.z, 1);
        }
        Game.Press("LibraPower");
        CutUntilPacked();
        Assert.Equal(SceneSlicingController.GameStates.StickingReceipt, slicing.GameState);
        // A full pack moves the scene to StickingReceipt with the cheese task's weight on the
        // scale.
        Assert.Equal(slicing.GetWeightOfTask(2, TypeProduct.Cheese).ToString(), GameObject.Find("LibraText").GetComponent<Text>().text);

        Game.Press("PrintButton");
        Game.Wait(1);
        GameObject check = GameObject.Find("Check(Clone)");
        Game.Tap(check);
        Game.Wait(3);
        // The tapped check sticks to the label spot and closes the pack. The pack goes into the
        // trolley, row 1 is ticked and the slicer is empty again.
        Assert.Equal("LabelSpot", check.transform.parent.name);
        Assert.Single(trolley.packages);
        Assert.Equal("packClosed", trolley.packages[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Ticked(slicing.taskTable, 1));
        Assert.Null(slicing.Slicer.GetObjectSlicing);

        // Switching to Hard mode before the meat means its check has to be dragged onto the
        // selected package's first child instead of tapped.
        BufferManager.SetVar(BufferManager.Vars.GameMode, EnumsOfGame.GameMode.Hard);
        Game.Tap(trolley.gameObject);
        Game.Wait(0.6f);
        Assert.Equal(Meat(9).name + "_slice0", slicing.Slicer.GetObjectSlicing.name);
        Game.Press("SlicerPower");
        CutUntilPacked();
        Game.Press("PrintButton");
        Game.Wait(1);
        Game.Drag(GameObject.Find("Check(Clone)").transform.position, slicing.GetSelectPuckage().transform.GetChild(0).position);
        Game.Wait(3);
        Assert.Equal(2, trolley.packages.Count);
        Assert.True(Ticked(slicing.taskTable, 0));
        Assert.True(slicing.CheckForCompletionTasks());
        Assert.DoesNotContain("error", Printed);

        // The scene change is awaited frame by frame, for up to 300 frames.
        for (int i = 0; i < 300 && !Printed.Contains("scene: MainDepartmentScene"); i++)
        {
            Game.Frame();
        }
        Assert.Contains("scene: MainDepartmentScene", Printed);
        Assert.Equal(Scenes.SlicingScene, BufferManager.GetVar(BufferManager.Vars.PreviousScene));
    }

    [Fact]
    public void J33_BadGeorgeUnplugsTheSlicerAndItsSocketPlugsItBack()
    {
        Arrive(Scenes.SlicingScene, george: true);
        LibraController libra = SceneSlicingController.Instance.Libra;
        Game.Press("SlicerPower");
        int mark = 0;
        for (int run = 0; run < 8; run++)
        {
            // The first check comes after 14 s and later ones every 10 s. If George has unplugged
            // the scale, it is plugged back and the loop goes on. Otherwise the slicer power is
            // pressed, and an error sound in the log since the mark means the slicer is unplugged;
            // if there is none, power is pressed again to turn it back on.
            Game.Wait(run == 0 ? 14 : 10);
            if (!libra.CableIsEnable)
            {
                Game.Press("SocketLibra");
                Assert.True(libra.CableIsEnable);
                continue;
            }
            mark = Printed.Length;
            Game.Press("SlicerPower");
            if (Printed.Substring(mark).Contains("sound: error"))
            {
                break;
            }
            Game.Press("SlicerPower");
        }
        string unplugged = Printed.Substring(mark);
        Assert.Contains("sound: error", unplugged);
        Assert.DoesNotContain("music: engene", unplugged);

        // Plugging in the scale's socket does not restart the engine; only the slicer's own socket
        // brings the "engene" music back.
        Game.Press("SocketLibra");
        Assert.DoesNotContain("music: engene", Printed.Substring(mark));
        Game.Press("SocketSlicer");
        Assert.Contains("music: engene", Printed.Substring(mark));
        Assert.DoesNotContain("error:", Printed);
    }

    [Fact]
    public void J33_AnUnplugPendingWhenTheSlicingSceneEndsEndsWithIt()
    {
        Arrive(Scenes.SlicingScene, george: true);
        // George is sent running after the scene has started ending, and the load of
        // MainDepartmentScene must still go through with no error.
        SceneSlicingController.Instance.EndAnimaion();
        Game.Wait(3);
        SceneSlicingController.Instance.badJeorge.Run(1);
        WaitFor(() => Printed.Contains("scene: MainDepartmentScene"));
        Game.Wait(2);
        Assert.DoesNotContain("error:", Printed);
    }

    [Fact]
    public void TheTrolleyTurnsBackUnlistedAndRepeatedProducts()
    {
        Arrive(Scenes.MeatAndCheeseDepartmentScene);
        TrolleyControllerInMeatDepartment trolley = MeatAndCheeseDepartmentController.Instance.Trolley;
        // A product that is not listed, and a second meat 9, are both turned back. Only one
        // product ends up in the trolley, only one Product stays active, and the department is not
        // finished.
        GameObject unlisted = Object.FindObjectsOfType<ShelfObject>().First(o => o.GetComponent<SpriteRenderer>().sprite != Meat(9) && o.GetComponent<SpriteRenderer>().sprite != Cheese(2)).gameObject;
        Game.Tap(unlisted);
        Game.Tap(OnShelf(Meat(9)));
        Game.Wait(0.8f);
        Game.Tap(OnShelf(Meat(9)));
        Game.Wait(2.5f);
        Assert.Single(trolley.products);
        Assert.Single(Object.FindObjectsOfType<Product>(), p => p.gameObject.activeInHierarchy);
        Assert.False(MeatAndCheeseDepartmentController.Instance.end);
    }

    [Fact]
    public void ArrivingWithoutTheDepartmentTheTaskFillsTheTrolleyAndTheScaleRefusesWhatDoesNotFit()
    {
        // The static instance is cleared and no trolley is saved, so the slicing scene has to fill
        // its trolley from the task alone: 2 products.
        MeatAndCheeseDepartmentController.Instance = null; // as in a game that never entered the department
        Arrive(Scenes.SlicingScene, shop: false);
        SceneSlicingController slicing = SceneSlicingController.Instance;
        Assert.Equal(2, slicing.trolley.products.Count);
        Game.Tap(slicing.trolley.gameObject);
        Game.Press("SlicerPower");
        Game.Wait(0.6f);
        // A cut before the scale is on does not slice, so no slicing sound plays.
        Cut();
        Assert.DoesNotContain("sound: slicing", Printed);

        Game.Press("LibraPower");
        int weight = slicing.GetWeightOfTask(2, TypeProduct.Cheese);
        // Each cut at the starting thickness adds 1 to the scale. With a task weight of 5, four
        // cuts show "4". A cut at the next thickness would go past 5, so it is refused, and the
        // scene stays Idle at "4". Two more arrow presses bring the cycle back to the start, and
        // one more cut reaches the weight.
        for (int i = 0; i < weight - 1; i++)
        {
            Cut();
        }
        Game.Press("SlicerArrow");
        Cut();
        Game.Wait(1);
        Assert.Equal((weight - 1).ToString(), GameObject.Find("LibraText").GetComponent<Text>().text);
        Assert.Equal(SceneSlicingController.GameStates.Idle, slicing.GameState);

        Game.Press("SlicerArrow");
        Game.Press("SlicerArrow");
        Cut();
        Game.Wait(1);
        Game.Press("PrintButton");
        Game.Wait(1);
        Game.Tap(GameObject.Find("Check(Clone)"));
        Game.Wait(3);
        Assert.True(Ticked(slicing.taskTable, 1));
        Assert.Single(slicing.trolley.products);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J32_APieceLandingAfterTheScaleIsSwitchedOffGoesUnweighed()
    {
        FillTrolley();
        Game.Tap(SceneSlicingController.Instance.trolley.gameObject);
        Game.Press("SlicerPower");
        Game.Press("LibraPower");
        Game.Wait(1);
        Transform carriage = GameObject.Find("Carriage").transform;
        // A single stroke slices the piece, but it has not landed yet (no "put" sound). Switching
        // the scale off and on before it lands leaves the reading at "0".
        Game.Drag(carriage.position, carriage.position + Vector3.right * 2);
        Assert.Contains("sound: slicing", Printed);
        Assert.DoesNotContain("sound: put", Printed);
        Game.Press("LibraPower");
        Game.Wait(1.5f);
        Game.Press("LibraPower");
        Game.Wait(1.5f);
        Assert.Equal("0", GameObject.Find("LibraText").GetComponent<Text>().text);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J33_TheScaleUnpluggedOnAProduceRunIsPluggedBackAndAnIdleSawStaysStillWhenUnplugged()
    {
        Arrive(Scenes.SlicingScene);
        BadJeorgeController george = SceneSlicingController.Instance.badJeorge;
        LibraController libra = SceneSlicingController.Instance.Libra;
        // This run unplugs the scale and plays "Run2" on the socket, and pressing SocketLibra
        // plugs it back.
        george.RunVegAndFruitsScene(libra, george.socket);
        WaitFor(() => !libra.CableIsEnable);
        Assert.Equal("Run2", george.socket.state.GetCurrent(0).Animation.Name);
        Assert.True(Game.Press("SocketLibra"));
        Assert.True(libra.CableIsEnable);

        Transform saw = GameObject.Find("Saw").transform;
        int mark = Printed.Length;
        george.Run(1);
        WaitFor(() => Printed.Substring(mark).Contains("sound: Dzi smex 1"));
        // The slicer was never switched on, so after George's run ("Dzi smex 1") the saw angle
        // must stay the same, within one decimal, over 10 frames.
        float still = saw.eulerAngles.z;
        Game.Frame(10);
        Assert.Equal(still, saw.eulerAngles.z, 1);
        Assert.DoesNotContain("error:", Printed);
    }
}
