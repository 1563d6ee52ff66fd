/*
 * Quit confirmation overlay opened with Escape. Start hides the back object, disables raycasts on
 * the panel, makes the backdrop fully transparent and parks the panel 1000 units above its place.
 * While enabled, Escape and Cancel call ShowMenu and OK quits the application. OnMoveComplete ends
 * a move and deactivates the back object only if the menu ended hidden.
 */
using FenveFen;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class QuitMenu : MonoBehaviour {
    bool isMoving = false, menuShown = false;
    public GraphicRaycaster PanelRaycaster;
    /// <summary>
    /// Local offset at which the panel sits while hidden.
    /// </summary>
    private Vector2 MenuShift = new Vector2(0, 1000);

    public GameObject BackObject;
    public RectTransform QuitMenuPanel;
    public Image BackPanel;

    private float TargetAlpha = 0.8f, AnimationDuration = 0.25f;
    private Sequence seq;

    void Awake()
    {
            
    }

    // Use this for initialization
    void Start () {
        BackObject.SetActive(false);

        PanelRaycaster.enabled = false;
        BackPanel.color = new Color(0, 0, 0, 0);
        QuitMenuPanel.localPosition = MenuShift;

        isMoving = menuShown = false;
    }

    void OnEnable()
    {
        KeyListener.OnKeyPressed += ProcessKey;
    }

    public void ProcessKey(KeyCode key)
    {
        if (key == KeyCode.Escape)
        {
            ShowMenu();
        }
    }

    void OnDisable()
    {
        KeyListener.OnKeyPressed -= ProcessKey;
    }

    public void OkPressed()
    {
        // Application.Quit has no effect in the Unity Editor.
        Application.Quit();
    }

    public void CancelPressed()
    {
        ShowMenu();
    }

    private void OnMoveComplete()
    {
        isMoving = false;
        if (!menuShown)
        {
            BackObject.SetActive(false);
        }
    }
}
