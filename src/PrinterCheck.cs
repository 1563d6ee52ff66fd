/*
 * Prints a receipt by sliding the check strip to endPoint over 0.7 s. Two scene-specific entry
 * points each require the scene's receipt state and an active scale that is on and plugged in.
 * They advance the state before printing, so a repeated tap does not print twice. When the slide
 * ends, autoSubstitute resets and hides the strip and spawns a fresh receipt prefab at
 * sponePosition. Otherwise the strip itself is parented to the printer. On_PrintCheck receives
 * whichever transform results.
 */
using UnityEngine;
using DG.Tweening;

public class PrinterCheck : MonoBehaviour
{

    public delegate void Action(Transform check);
    public static event Action On_PrintCheck;

    public GameObject checkMask;
    public RectTransform check;
    public GameObject prefabCheck;
    public Transform sponePosition;

    private GameObject _selectCheck;
    public bool autoSubstitute = true;
    public Vector2 endPoint = new Vector2(-27, -125);

    public void PrintCheck()
    {
        if (SceneSlicingController.Instance.GameState == SceneSlicingController.GameStates.StickingReceipt && SceneSlicingController.Instance.Libra.IsEnabled && SceneSlicingController.Instance.Libra.CableIsEnable)
        {
            SceneSlicingController.Instance.GameState = SceneSlicingController.GameStates.Idle;
            Print();
        }
    }
    public void PrintCheckVegetablesAndFruitsSceneController()
    {
        AudioController.PlaySound("btn_lib");
        if (VegetablesAndFruitsSceneController.Instance.GameState == VegetablesAndFruitsSceneController.GameStates.PintReceipt && VegetablesAndFruitsSceneController.Instance.GetActiveLibra.IsEnabled && VegetablesAndFruitsSceneController.Instance.GetActiveLibra.CableIsEnable)
        {
            VegetablesAndFruitsSceneController.Instance.GameState = VegetablesAndFruitsSceneController.GameStates.Paste;
            Print();
        }
    }
    public void Print()
    {
        // The sound started here is stopped in the completion callback.
        AudioController.PlaySound("bymaznie dengi", true);
        checkMask.SetActive(true);
        Transform tmpCheckTr = check;
        check.DOAnchorPos(endPoint, 0.7f).OnComplete(() =>
        {
            AudioController.StopSound("bymaznie dengi");
            if (autoSubstitute)
            {
                // A zero duration snaps the strip back to its local origin at once.
                check.DOLocalMove(Vector2.zero, 0f);

                checkMask.SetActive(false);
                // The lambda captures tmpCheckTr, so On_PrintCheck receives the new instance
                // rather than the strip.
                tmpCheckTr = Instantiate(prefabCheck, sponePosition.position, Quaternion.identity).transform;
            }
            else { tmpCheckTr.parent = transform; }

            On_PrintCheck(tmpCheckTr);
        });
        checkMask.SetActive(true);
    }
    public void Release()
    {
        _selectCheck = null;
        checkMask.SetActive(false);
        // Moves the strip back to its local origin at once so the next Print slides from the
        // start.
        check.DOLocalMove(Vector3.zero, 0f);
    }

    void Start()
    {
        checkMask.SetActive(false);
    }

    void Update()
    {

    }

}
