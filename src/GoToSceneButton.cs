/*
 * Switches to the scene chosen in target through SceneLoader when its button is clicked.
 */
using FenveFen;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GoToSceneButton : ButtonClickHandler 
{
    public Scenes target;

    protected override void OnButtonClick()
    {
        SceneLoader.Instance.SwitchToScene(target);
    }

}
