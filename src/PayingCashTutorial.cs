/*
 * OnEnable reads the game mode from BufferManager, defaulting to Easy when none is stored. Init
 * must come afterwards: it builds a looping wallet-to-plate drag hint in Easy mode or a wallet tap
 * hint otherwise, plus a tap hint on the plate, and starts the first hint. Other code then plays
 * and stops the two steps.
 */
using UnityEngine;

/// <summary>
/// Отображения туториала на первом уровне(Этап расчета)
/// </summary>
public class PayingCashTutorial : MonoBehaviour
{
    private EnumsOfGame.GameMode gameMode;
    private Transform _wallet;
    private Transform _plate;

    private OBTAVEL_Tutorials.FingerTutorial moneyToPlate;
    private OBTAVEL_Tutorials.FingerTutorial tapToChangeMoney;

    void OnEnable()
    {
        if(BufferManager.GetVar(BufferManager.Vars.GameMode) != null)
        {
            gameMode = (EnumsOfGame.GameMode)BufferManager.GetVar(BufferManager.Vars.GameMode);
        }
        else
        {
            gameMode = EnumsOfGame.GameMode.Easy;
        }
    }

    public void Init(Transform wallet, Transform plate)
    {
        _wallet = wallet;
        _plate = plate;

        // Only Easy gets a drag hint; every other mode gets a tap on the wallet.
        if (gameMode == EnumsOfGame.GameMode.Easy)
            moneyToPlate = new OBTAVEL_Tutorials.FingerTutorial(new OBTAVEL_Tutorials.DragNDrop(_wallet.position, _plate.position, 0.3f).SetLoops(-1));
        else
            moneyToPlate = new OBTAVEL_Tutorials.FingerTutorial(new OBTAVEL_Tutorials.Tap(_wallet.position).SetLoops(-1));

        tapToChangeMoney = new OBTAVEL_Tutorials.FingerTutorial(new OBTAVEL_Tutorials.Tap(_plate.position).SetLoops(-1));
        PlayFirstStep();

    }

    public void PlayFirstStep()
    {
        moneyToPlate.Play();
    }

    public void StopFirstStep()
    {
        moneyToPlate.Stop();
    }

    public void PlaySecondStep()
    {
        tapToChangeMoney.Play();
    }

    public void StopSecondStep()
    {
        tapToChangeMoney.Stop();
    }
}
