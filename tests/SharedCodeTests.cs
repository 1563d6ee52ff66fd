/*
 * Builds sprites and effects in an otherwise empty scene to check the GEffects transitions, then
 * checks the finger hints in the shop and in the FingerSwipe component. GTransitions only moves
 * forward when something calls its Update each frame, so StartTransitions initialises it and adds
 * a driver object after the scene starts. Effects take a duration, end values, a delay and
 * callbacks; the timed checks trace their values part way and at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SharedCodeTests : GameTest
{
    /// <summary>What a caller of GTransitions adds to its scene: one Update a frame.</summary>
    class TransitionsDriver : MonoBehaviour
    {
        void Update() => GTransitions.Update();
    }

    static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0)
    {
        // Make places the object and Art gives it a SpriteRenderer, so alpha and colour can be
        // read.
        GameObject go = SceneBuilders.Make(name, parent, x, y);
        SceneBuilders.Art(go, name);
        return go;
    }

    static float Alpha(GameObject go) => go.GetComponent<SpriteRenderer>().color.a;

    void StartTransitions()
    {
        Start("Push");
        GTransitions.Init();
        new GameObject("Driver").AddComponent<TransitionsDriver>();
    }

    [Fact]
    public void J34_EffectsChangeColourPositionRotationScaleAndHierarchyWithCallbacks()
    {
        StartTransitions();
        GameObject fade = Sprite("Fade"), tint = Sprite("Tint"), move = Sprite("Move", null, 1, 2);
        GameObject turn = Sprite("Turn"), grow = Sprite("Grow"), group = Sprite("Group");
        GameObject child = Sprite("Child", group.transform);
        var calls = new Dictionary<string, int>();
        // Each name counts its own calls; GetValueOrDefault starts a new name at zero.
        Callback On(string name) => () => calls[name] = calls.GetValueOrDefault(name) + 1;
        GEffects.FadeOut(fade, 1, 0, On("fade"), On("faded"));
        GEffects.ColorFade(tint, 1, Color.white, Color.red, 0, On("tint"), On("tinted"));
        GEffects.Move(move, 1, 3, -1, 0.5f, On("move"), On("moved"));
        GEffects.Rotate(turn, 1, 90, 0, On("turn"), On("turned"));
        GEffects.Scale(grow, 1, 2, 3, 0, On("grow"), On("grown"));
        GEffects.HideItem(group, 1, On("hidden"), true);

        // At 0.4 of a 1-second run the fade alpha is 1 - 0.4 = 0.6, the turn is 90 × 0.4 = 36
        // degrees, and the scale x is 1 + 0.4 × (2 - 1) = 1.4. The move has a 0.5 delay, so it is
        // still at (1, 2) and its start callback has not run yet.
        Game.Wait(0.4f);
        Assert.Equal(0.6f, Alpha(fade), 1);
        Assert.Equal(new Vector3(1, 2, 0), move.transform.position);
        Assert.Equal(36f, turn.transform.eulerAngles.z, 0);
        Assert.Equal(1.4f, grow.transform.localScale.x, 1);
        // Only the start callbacks have run by now; HideItem's single callback comes at its end.
        Assert.Equal(new[] { "fade", "grow", "tint", "turn" }, calls.Keys.OrderBy(k => k));
        Game.Wait(0.7f);
        Assert.Equal(0f, Alpha(fade));
        Assert.Equal(Color.red, tint.GetComponent<SpriteRenderer>().color);
        Assert.Equal(90f, turn.transform.eulerAngles.z, 3);
        Assert.Equal(new Vector3(2, 3, 1), grow.transform.localScale);
        Assert.Equal(0f, Alpha(group));
        Assert.Equal(0f, Alpha(child));
        // Move is relative: by 1.1 seconds it has run 0.6 of its time, so x = 1 + 0.6 × 3 = 2.8,
        // and it ends at (1 + 3, 2 - 1) = (4, 1).
        Assert.Equal(2.8f, move.transform.position.x, 1);
        Assert.DoesNotContain("moved", calls.Keys);
        Game.Wait(0.5f);
        Assert.Equal(new Vector3(4, 1, 0), move.transform.position);

        GEffects.ShowItem(group, 0.5f, On("shown"), true);
        // ShowItem starts from alpha zero; with its child flag, the child reaches full alpha
        // within 0.6 seconds.
        Assert.Equal(0f, Alpha(group));
        Game.Wait(0.6f);
        Assert.Equal(1f, Alpha(child));
        // Twelve distinct names, each called once: five effects with start and end callbacks plus
        // the hidden and shown ends.
        Assert.Equal(12, calls.Count);
        Assert.All(calls.Values, n => Assert.Equal(1, n));
        Assert.DoesNotContain("error", Printed);
    }

    [Fact]
    public void CancelCompleteAndPauseActOnTheirObjectAlone()
    {
        StartTransitions();
        GameObject[] objects = { Sprite("A"), Sprite("B"), Sprite("C"), Sprite("D") };
        string ended = "";
        foreach (GameObject go in objects)
        {
            // Each object moves to x = 4 over one second, adding its name to ended when its move
            // finishes.
            GEffects.MoveTo(go, 1, 4, 0, 0, null, () => ended += go.name);
        }
        Game.Wait(0.5f);
        // Cancelling stops A near x = 2 and never runs its end callback; a second cancel finds
        // nothing and returns false.
        Assert.True(GEffects.CancelTransition(objects[0]));
        Assert.False(GEffects.CancelTransition(objects[0]));
        // Completing B sets x = 4 at once, and its end callback runs on the next frame.
        Assert.True(GEffects.CompleteTransition(objects[1]));
        GEffects.PauseTransition(objects[2], true);
        Game.Frame();
        Assert.Equal(4f, objects[1].transform.position.x);
        Assert.Equal("B", ended);
        float paused = objects[2].transform.position.x;
        // Paused C does not move while unpaused D finishes at about 1.1 seconds; resuming C lets
        // its remaining half second run out, giving "BDC".
        Game.Wait(0.6f);
        Assert.Equal(paused, objects[2].transform.position.x);
        Assert.Equal(2f, objects[0].transform.position.x, 0);
        Assert.Equal("BD", ended);
        GEffects.PauseTransition(objects[2], false);
        Game.Wait(0.6f);
        Assert.Equal("BDC", ended);
        Assert.Equal(4f, objects[2].transform.position.x);
    }

    [Fact]
    public void J34_CompletingAPausedTransitionEndsItAtItsEndValues()
    {
        StartTransitions();
        GameObject go = Sprite("Paused");
        bool ended = false;
        GEffects.MoveTo(go, 1, 5, -1, 0, null, () => ended = true);
        Game.Wait(0.5f);
        GEffects.PauseTransition(go, true);
        // A paused transition still completes: it jumps to its end values and runs its end
        // callback on the next frame.
        GEffects.CompleteTransition(go);
        Game.Frame();
        Assert.True(ended);
        Assert.Equal(new Vector3(5, -1, 0), go.transform.position);
    }

    [Fact]
    public void J35_FingerHintMovesAndLoopsWhileShownAndGoesWhenItsStepIsDone()
    {
        StartShop();
        BufferManager.SetVar(BufferManager.Vars.GameMode, EnumsOfGame.GameMode.Easy);
        // In Easy mode the terminal's tutorial finger starts on the card, reaches the reader after
        // 0.5 seconds and is back on the card by 1.1.
        PlaygroundController.Instance.terminal.StartGame(10);
        Vector3 card = GameObject.Find("Card").transform.position, reader = GameObject.Find("CardReader").transform.position;
        Transform finger = GameObject.Find("TutorialFinger").transform;
        Assert.Equal(card, finger.position);
        Game.Wait(0.5f);
        Assert.Equal(reader, finger.position);
        Game.Wait(0.6f);
        Assert.Equal(card, finger.position);
        // Dragging the card onto the reader finishes the step, and the finger object is gone
        // within a second.
        Game.Drag(card, reader);
        Game.Wait(1);
        Assert.Null(GameObject.Find("TutorialFinger"));
        Assert.DoesNotContain("error", Printed);
    }

    FingerSwipe Swipe(string state, float speed)
    {
        GameObject go = new GameObject("FingerSwipe");
        // The object stays inactive until the fields are set, because Unity runs Awake only when
        // the object becomes active.
        go.SetActive(false);
        Sprite("Finger", go.transform);
        FingerSwipe swipe = go.AddComponent<FingerSwipe>();
        // The State enum is a private nested type, so its value is parsed from the name passed in.
        SceneBuilders.Serialized(swipe, "state", System.Enum.Parse(typeof(FingerSwipe).GetNestedType("State", BindingFlags.NonPublic), state));
        SceneBuilders.Serialized(swipe, "speed", speed);
        SceneBuilders.Serialized(swipe, "startPosition", SceneBuilders.Make("From").transform);
        SceneBuilders.Serialized(swipe, "targetPositionSwipe", SceneBuilders.Make("To", null, 3, 0).transform);
        if (state == "touch")
        {
            SceneBuilders.Serialized(swipe, "targetPositionTouch", SceneBuilders.Make("Touch", null, 1, 1).transform);
        }
        go.SetActive(true);
        return swipe;
    }

    [Fact]
    public void J35_FingerSwipeSwipesPingsOrPulsesByStateAndShowsOnlyWhenOn()
    {
        Start("Push");
        // Speed 3 between x = 0 and x = 3: after 0.5 seconds both moving states are at x = 1.5.
        FingerSwipe swipe = Swipe("swipe", 3), ping = Swipe("swipe_2", 3), pulse = Swipe("touch", 3);
        Transform[] fingers = { swipe.transform.GetChild(0), ping.transform.GetChild(0), pulse.transform.GetChild(0) };
        // On and Off only change the renderer of this swipe; the other two are never switched on
        // yet still move.
        Assert.False(fingers[0].GetComponent<SpriteRenderer>().enabled);
        swipe.On();
        Assert.True(fingers[0].GetComponent<SpriteRenderer>().enabled);
        Game.Wait(0.5f);
        Assert.Equal(1.5f, fingers[0].position.x, 1);
        Assert.Equal(1.5f, fingers[1].position.x, 1);
        Assert.Equal(new Vector3(1, 1), fingers[2].position);
        Assert.True(fingers[2].localScale.x > 1);
        Game.Wait(0.6f);
        // By 1.1 seconds the swipe state has jumped back to the start and is moving again, while
        // swipe_2 has turned at x = 3 and is heading back, near 3 - 0.1 × 3 = 2.7.
        Assert.InRange(fingers[0].position.x, 0f, 0.5f);
        Assert.InRange(fingers[1].position.x, 2.5f, 2.9f);
        Game.Wait(0.5f);
        // The touch state stays at its target and changes scale instead, above 1 at 0.5 seconds
        // and below 1.2 at 1.6.
        Assert.True(fingers[2].localScale.x < 1.2f);
        Game.Wait(0.2f);
        swipe.Off();
        Assert.False(fingers[0].GetComponent<SpriteRenderer>().enabled);
        // Off also puts the finger back at the start position, x = 0.
        Assert.Equal(0f, fingers[0].position.x);
        Assert.DoesNotContain("error", Printed);
    }
}
