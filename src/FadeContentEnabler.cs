/*
 * Hides this object's children whenever it is enabled, then shows them again once the scene loader
 * reports progress above zero.
 */
using UnityEngine;

public class FadeContentEnabler : MonoBehaviour
{
    private GameObject[] children;

    void Awake ()
    {
        // Children are cached once in Awake, so ones added later are not toggled.
        children = new GameObject[transform.childCount];
        for(int i = 0; i < children.Length; i++)
        {
            children[i] = transform.GetChild(i).gameObject;
        }
    }

    void OnEnable()
    {
        EnableChildren(false);
        FenveFen.SceneLoader.OnLoadProgressChange += OnLoadProgressChange;
    }

    void OnDisable()
    {
        FenveFen.SceneLoader.OnLoadProgressChange -= OnLoadProgressChange;
    }

    void OnLoadProgressChange(float progress)
    {
        if (progress > 0)
        {
            EnableChildren(true);
        }
    }

    void EnableChildren(bool param)
    {
        for(int i = 0; i < children.Length; i++)
        {
            children[i].SetActive(param);
        }
    }

}
