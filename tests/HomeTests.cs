/*
 * Runs HomeScene, where mom either reads out three department lists or the family picks discounted
 * goods in a catalogue journal, followed by George's choice and the trip to RoadScene. StartHome
 * reseeds UnityEngine.Random until the scene's random choice falls on the wanted path. The facts
 * then press buttons and read HomePlaygroundController.Instance, GameTaskController's tasks, the
 * "skip" PlayerPrefs key and the sound lines in Printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Department = EnumsOfGame.Department;

public class HomeTests : GameTest
{
    static HomePlaygroundController Home => HomePlaygroundController.Instance;

    /// <summary>HomeScene on the path wanted: its Start picks the journal or mom's list at random.</summary>
    void StartHome(bool journal)
    {
        // Seeds 0, 1, 2 and so on are tried until one makes the scene's Start pick the wanted
        // path. The loop has no upper bound. Output is emptied before each try so rejected starts
        // leave no lines behind.
        for (int seed = 0; ; seed++)
        {
            Output.GetStringBuilder().Clear();
            UnityEngine.Random.InitState(seed);
            Start("HomeScene");
            if (Home.showJournal == journal)
            {
                return;
            }
        }
    }

    static List<Sprite> Tasks(Department department)
    {
        // Main tasks are stored as sprites, while the other departments store StructTask values,
        // so their sprites are pulled out to give one list type.
        return department == Department.Main
            ? GameTaskController.Instance.GetTaskByDepartment<Sprite>(department)
            : GameTaskController.Instance.GetTaskByDepartment<GameTaskController.StructTask>(department).Select(t => t.sprite).ToList();
    }

    static PageObject Discounted(int page)
    {
        // The first good on the page with its Discount badge showing. First throws if the page has
        // none.
        return Home.contentsInBookController.pageObjects[page].pageObjects.First(p => p.Discount.activeSelf);
    }

    static void CloseTheThreeLists()
    {
        // The three lists come in turn (Main, CheeseAndMeat, FruitAndVegetable). Each is closed
        // only after its Done button shows.
        for (int i = 0; i < 3; i++)
        {
            WaitFor(() => Home.list.button.activeSelf);
            Assert.True(Game.Press("BtnListDone"));
        }
    }

    [Fact]
    public void J13_MomShowsEachDepartmentsListWithItsVoice()
    {
        StartHome(journal: false);
        Assert.Contains("music: Kid lounge 3 Loop", Printed);
        foreach (var (department, voice) in new[] { (Department.Main, "mp_add_20"), (Department.CheeseAndMeat, "mp_add_22"), (Department.FruitAndVegetable, "mp_add_21") })
        {
            WaitFor(() => Home.list.button.activeSelf);
            Assert.Equal(department, Home.list.ActiveDepartmentsList);
            // The latest log line must be that list's voice. The sprites in the active slots, read
            // from each slot's first child image, must equal the department's tasks in order.
            Assert.EndsWith("sound: " + voice, Printed.Trim());
            var shown = Home.list.SetObjectsInList.Cast<Transform>().Where(s => s.gameObject.activeSelf)
                .Select(s => s.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite);
            Assert.Equal(Tasks(department), shown);
            Game.Press("BtnListDone");
        }
        WaitFor(() => Printed.Contains("sound: dh-3"));
        // After the lists, Main still holds its five tasks.
        Assert.Equal(5, Tasks(Department.Main).Count);
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J14_CatalogueMarksDiscountedGoodsAndClosingTurnsThePicksIntoTasks()
    {
        StartHome(journal: true);
        WaitFor(Home.GetActiveJournal);
        ContentsController contents = Home.contentsInBookController;
        Assert.True(contents.panel.activeSelf);
        Assert.NotNull(GameObject.Find("TutorialFinger"));
        var picks = new List<Sprite>();
        // The good on page 1 cannot be picked while page 0 is showing.
        Assert.False(Game.Press(Discounted(1).name));
        for (int page = 0; page < 3; page++)
        {
            PageObject good = Discounted(page);
            PageObject other = contents.pageObjects[page].pageObjects.First(p => p != good);
            // On each page the discounted good is picked and another good is pressed too. Only the
            // discounted one stays marked, and its sprite is kept to check the tasks later.
            Assert.True(Game.Press(good.name));
            Game.Press(other.name);
            Assert.True(good.mark.activeSelf);
            Assert.False(other.mark.activeSelf);
            picks.Add(good.image.sprite);
            if (page == 0)
            {
                // A right-to-left drag turns to page 2, hides the tutorial finger, and puts page
                // 0's goods out of reach.
                Game.Drag(new Vector2(6, 0), new Vector2(-6, 0));
                Assert.Equal(2, contents.bookController.currentPage);
                Assert.Null(GameObject.Find("TutorialFinger"));
                Assert.False(Game.Press(good.name));
            }
        }
        Assert.Equal("x  3", contents.countTxt.text);
        Assert.True(Game.Press("BtnCloseBook"));
        WaitFor(() => Home.list.button.activeSelf);
        Assert.False(Home.journal.gameObject.activeSelf);
        // The three picks become tasks: page 0's pick goes to Main, and pages 1 and 2 go to
        // CheeseAndMeat.
        Assert.Contains(picks[0], Tasks(Department.Main));
        Assert.Contains(picks[1], Tasks(Department.CheeseAndMeat));
        Assert.Contains(picks[2], Tasks(Department.CheeseAndMeat));
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J15_GeorgesChoiceIsKeptAndTheFamilyLeavesForTheRoad()
    {
        foreach (var (button, comes) in new[] { ("GeorgeStaysAtHome", false), ("GeorgeGoesShopping", true) })
        {
            StartHome(journal: false);
            PlayerPrefs.DeleteKey("skip");
            // George's flag is first set to the opposite of the button's meaning, so the assert
            // only passes if the press itself stores the choice. Reaching RoadScene saves the
            // "skip" key.
            BufferManager.SetVar(BufferManager.Vars.GeorgeIsActive, !comes);
            CloseTheThreeLists();
            WaitFor(() => Home.tableGeorgeChoice.localScale == Vector3.one);
            Assert.True(Game.Press(button));
            Assert.Equal(comes, BufferManager.GetVar(BufferManager.Vars.GeorgeIsActive));
            WaitFor(() => SceneManager.GetActiveScene().name == "RoadScene");
            Assert.True(PlayerPrefs.HasKey("skip"));
            Assert.Equal(5, Tasks(Department.Main).Count);
            Assert.DoesNotContain("error", Printed);
        }
    }

    [Fact]
    public void J16_TheParrotHopsToItsPointAndFliesOffAndBackWhenTapped()
    {
        Start("HomeScene");
        Animal parrot = Home.parrot;
        Game.Wait(3);
        Assert.Equal(Home.pointForParrot.position, parrot.transform.position);
        for (int tap = 0; tap < 2; tap++)
        {
            Game.Tap(parrot.gameObject);
            Game.Wait(6);
            // After each tap the parrot must rest at one of its points, 0.52 above the point and
            // within 0.01.
            Assert.Contains(parrot.points, p => Vector3.Distance(p.position + Vector3.up * 0.52f, parrot.transform.position) < 0.01f);
        }
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void J16_ASecondAnimalLeavesTheParrotItsOwnAnimator()
    {
        Start("HomeScene");
        Animal parrot = Home.parrot;
        // The clone gets its own components from Instantiate. Tapping the parrot must change only
        // the parrot's Animator speed and leave the clone's at 1.
        Animal other = UnityEngine.Object.Instantiate(parrot, new Vector3(6, -3, 0), Quaternion.identity);
        Game.Wait(3);
        Game.Tap(parrot.gameObject);
        Game.Wait(1);
        Assert.NotEqual(1f, parrot.GetComponent<Animator>().speed);
        Assert.Equal(1f, other.GetComponent<Animator>().speed);
    }

    [Fact]
    public void J14_ADragJustRightOfTheMiddleOfABookAwayFromXZeroTurnsTheRightPage()
    {
        StartHome(journal: true);
        WaitFor(Home.GetActiveJournal);
        // With the book centred at x = 4, the drag starts 0.15 right of the book's middle (and far
        // from x = 0), and it must turn the right page to page 2.
        Home.journal.transform.position = new Vector3(4, 0, 0);
        Game.Drag(new Vector2(4.15f, 0), new Vector2(3.65f, 0));
        Assert.Equal(2, Home.contentsInBookController.bookController.currentPage);
    }

    [Fact]
    public void EveryMainShopPickFromTheCatalogueKeepsItsOwnSlotOnMomsList()
    {
        Start("HomeScene");
        GameTaskController tasks = GameTaskController.Instance;
        // The three Other-type products not already in Main are added as discounted picks. Each of
        // 30 rebuilds of the tasks must keep five different Main goods that include all three
        // picks.
        List<Sprite> picks = SceneBuilders.ProductSprites(EnumsOfGame.TypeProduct.Other).Except(Tasks(Department.Main)).ToList();
        Assert.Equal(3, picks.Count);
        picks.ForEach(pick => tasks.AddDiscountedGoods(pick, true));
        for (int shuffle = 0; shuffle < 30; shuffle++)
        {
            tasks.CreateGameTask();
            List<Sprite> main = Tasks(Department.Main);
            Assert.Equal(5, main.Distinct().Count());
            Assert.Empty(picks.Except(main));
        }
    }

    [Fact]
    public void SkipIsOfferedOnlyOnceTheSkipKeyIsSavedAndGoesStraightToTheHandover()
    {
        // Without the saved "skip" key, the skip button stays hidden through the intro line
        // mp_add_19.
        StartHome(journal: false);
        WaitFor(() => Printed.Contains("sound: mp_add_19"));
        Assert.False(Home.btnSkip.activeSelf);

        StartHome(journal: false);
        // With the key saved, Skip goes straight to the list handover: neither hp-3 nor the Main
        // list's voice mp_add_20 plays.
        PlayerPrefs.SetString("skip", string.Empty);
        WaitFor(() => Home.btnSkip.activeSelf);
        Assert.True(Game.Press("BtnSkip"));
        Game.Wait(1.5f);
        Assert.True(Home.list.button.activeSelf);
        Assert.False(Home.btnSkip.activeSelf);
        Assert.DoesNotContain("sound: hp-3", Printed);
        Assert.DoesNotContain("sound: mp_add_20", Printed);
    }

    [Fact]
    public void J13_SkipDuringGeorgesLineStopsTheRestOfTheIntro()
    {
        StartHome(journal: false);
        PlayerPrefs.SetString("skip", string.Empty);
        // A skip pressed during George's line ji-1 must stop the rest of the intro, so dh-1 does
        // not play within 10 s.
        WaitFor(() => Printed.Contains("sound: ji-1"));
        Assert.True(Game.Press("BtnSkip"));
        Game.Wait(10);
        Assert.DoesNotContain("sound: dh-1", Printed);
    }

    [Fact]
    public void PicksAreIgnoredUntilTheJournalIsOpenCanBeUndoneAndGoodsWithoutDiscountUndoThemselves()
    {
        StartHome(journal: true);
        PageObject deal = Discounted(0);
        PageObject plain = Home.contentsInBookController.pageObjects[0].pageObjects.First(p => p != deal);
        // Before the journal is active, a press marks nothing. Once it is open, a second press on
        // the same good undoes the pick and the count goes from "x  1" back to "x  0".
        Game.Press(deal.name);
        Assert.False(deal.mark.activeSelf);

        WaitFor(Home.GetActiveJournal);
        Game.Press(deal.name);
        Assert.Equal("x  1", Home.contentsInBookController.countTxt.text);
        Game.Press(deal.name);
        Assert.False(deal.mark.activeSelf);
        Assert.Equal("x  0", Home.contentsInBookController.countTxt.text);

        // A good without a discount is marked at first, then hp-7 plays. About 1.5 s later hp-8
        // plays, the mark is removed, and the good is never added to the tasks.
        Game.Press(plain.name);
        Assert.True(plain.mark.activeSelf);
        Assert.Contains("sound: hp-7", Printed);
        Game.Wait(1.5f);
        Assert.Contains("sound: hp-8", Printed);
        Assert.False(plain.mark.activeSelf);
        Assert.False(GameTaskController.Instance.Contains(plain.image.sprite, false));
        Assert.Equal("x  0", Home.contentsInBookController.countTxt.text);
        Assert.DoesNotContain("error", Printed);
    }
}
