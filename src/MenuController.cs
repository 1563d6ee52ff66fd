/*
 * Singleton menu script whose Start plays background music, drops the logo from y 9 to y 3 over
 * two seconds with a sound, and calls f_ShowPush four seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MenuController : MonoBehaviour
{
    public static MenuController Instance;

    public List<ButtonController> flags;
    public GameObject car;
    public GameObject peppaLogo;
    private bool isPlayBtnPressed = false;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Sets BoxCollider2D.enabled on tr and its whole subtree; the catch lets nodes without that
    /// collider pass so the recursion continues.
    /// </summary>
    private void RecursiveButonEnable(Transform tr, bool enable)
    {
        try
        {
            tr.GetComponent<BoxCollider2D>().enabled = enable;
        }
        catch
        {

        }

        for (int i = 0; i < tr.childCount; i++)
        {
            RecursiveButonEnable(tr.GetChild(i), enable);
        }
    }

    private void Init()
    {
		isPlayBtnPressed = false;

        AudioController.PlayMusic("GameBackground");
        peppaLogo.transform.position = new Vector3(0f, 9f, 0f);
        peppaLogo.transform.DOMoveY(3f, 2f);
        AudioController.PlaySound("buublePop");
        transform.DOMove(transform.position, 0f).SetDelay(1f);
        // Invoke looks the method up by its name string, so renaming f_ShowPush breaks this call.
        Invoke("f_ShowPush", 4f);
    }

    void f_ShowPush()
    {
        ObtavelPushService.Instance.PSInit("icon_app", "New Message!", string.Empty, "UA-XXXXXXXX-XX", string.Empty);
    }

    public void Update()
    {
    }
}
