/*
 * Toggles an on/off button. Each TapBtn_OnOff call flips _isEnabled and swaps the button sprite to
 * match the new state.
 */
using UnityEngine;
using DG.Tweening;

public class ApparatusBase : MonoBehaviour
{
    public SpriteRenderer spriteCommponenBtn;
    /// <summary>
    /// Needs at least two sprites: index 0 is shown when on, index 1 when off.
    /// </summary>
    public Sprite[] spritesBtn;
    public bool _isEnabled;
    public bool _isBtnDown;
    public void TapBtn_OnOff()
    {
        if (_isEnabled)
            Off();
        else
            On();
    }
    private void On()
    {
        spriteCommponenBtn.sprite = spritesBtn[0];
        _isEnabled = true;
    }
    private void Off()
    {
        spriteCommponenBtn.sprite = spritesBtn[1];
        _isEnabled = false;
    }
}
