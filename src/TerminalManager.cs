/*
 * Coordinates the card-and-terminal minigame. OnEnable wires the card's touch events and the
 * terminal's completion, shows the tutorial, and after 2 s pulses the help image that marks the
 * card slot. Dropping the card within one unit of the help image turns the terminal on with the
 * count from StartGame. Hard mode leaves the typing to the player; other modes auto-fill. A drop
 * elsewhere shows the tutorial again, and Finished forwards the terminal's InputEnd to the static
 * FinishedEvent.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TerminalManager : MonoBehaviour {
    [SerializeField] SpriteTouchHandler card;
    [SerializeField] Transform helpImage;
    [SerializeField] Terminal terminal;
    [SerializeField] Text DisplayTask;

    int count;

    public static Action FinishedEvent;

    [SerializeField] TerminalTutorial tutorial;

    private void OnEnable() {
        tutorial.Init(card.transform, helpImage);

        card.Init(helpImage);
        card.ObjTouchUp += CheckCardPosition;
        card.ObjTouchStart += CardPress;
        terminal.InputEnd += Finished;
        tutorial.On();
        // OnDisable removes these handlers, so each enable adds them once.
        DOVirtual.DelayedCall(2f, () => StartTutorial());
    }

    void PlaySound(string soundName)
    {
        AudioController.Release(true);
        AudioController.PlaySound(soundName);
    }

    private void OnDisable()
    {
        card.ObjTouchUp -= CheckCardPosition;
        card.ObjTouchStart -= CardPress;
        terminal.InputEnd -= Finished;
    }

    void CheckCardPosition(SpriteTouchHandler card, EnumsOfGame.GameMode gameMode)
    {
        var distance = Vector2.Distance(card.transform.position, helpImage.transform.position);
        // The distance is in world units, so a drop 0.8 units from the slot counts as a hit.
        if (distance < 1)
        {
            terminal.TurnOn(count);
            if (gameMode == EnumsOfGame.GameMode.Hard)
                PlaySound("csh-2");
            else
                terminal.AutoFill();
            tutorial.Off();


            AudioController.PlaySound("ButtonPress");
            // Hiding the card and the slot prevents a second drop.
            card.gameObject.SetActive(false);
            helpImage.gameObject.SetActive(false);
        } else
        {
            tutorial.On();
        }
        
    }

    void Finished() 
    {
        FinishedEvent();
    }

    /// <summary>
    /// Hides the tutorial while the card is being held.
    /// </summary>
    void CardPress(SpriteTouchHandler card)
    {
        tutorial.Off();
    }



    /// <summary>
    /// Sets count before activation. Activation runs OnEnable, and count must be in place before
    /// the card is dropped.
    /// </summary>
    public void StartGame(int count) {
        this.count = count;

        DisplayTask.text = count.ToString();
        gameObject.SetActive(true);
    }

    public void HideTerminal() {
        gameObject.SetActive(false);
    }

    private void StartTutorial()
    {
        helpImage.DOScale(1f, 0.4f).SetLoops(-1, LoopType.Yoyo);
        if (card.gameObject.activeSelf)
        {
        }
    }
}
