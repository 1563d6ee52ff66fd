/*
 * Resizes a UI panel to frame the banner reported to BannerUpdated, padding it by margin and
 * pinning its pivot and anchors to the banner's anchor. Changing Margin reapplies the layout at
 * once.
 */
using FenveFen;
using UnityEngine;
using UnityEngine.UI;

public class BannerPanelController : BannerListener
{
    private RectTransform panel;

    protected float margin = 0.2f;

    void Awake()
    {
        panel = GetComponent<RectTransform>();
    }

    public float Margin
    {
        get { return margin; }
        set
        {
            margin = value;
            UpdateBannerPanel();
        }
    }

    protected override void BannerUpdated(Vector2 sz, Vector2 anchor)
    {
        if (ManagerGoogle.Instance != null)
        {
            if (panel != null)
            {
                // Both axes grow by the same band, a fraction of the banner height. For example, a
                // 320×50 banner with margin 0.2 gets a band of 10 and a 330×60 panel.
                float band = sz.y * margin;
                sz.x += band;
                sz.y += band;
                panel.sizeDelta = sz;
                panel.pivot = anchor;
                panel.anchorMax = anchor;
                panel.anchorMin = anchor;
                panel.anchoredPosition = GetPos(band, anchor);
            }
        }
    }

    private Vector2 GetPos(float delta_size, Vector2 pivot)
    {
        delta_size *= 0.5f;
        return new Vector2(GetAxisOffset(delta_size, pivot.x), GetAxisOffset(delta_size, pivot.y));
    }

    /// <summary>
    /// Shifts outward by half the band only on an axis anchored to an edge. Anchor (0.5, 0) with
    /// band 10 gives position (0, -5), centring the enlarged panel on the banner; a 0.5 pivot gives
    /// 0.
    /// </summary>
    private float GetAxisOffset(float offset, float pivot)
    {
        float pos = 0;
        if (pivot == 0)
            pos -= offset;

        if (pivot == 1)
            pos += offset;

        return pos;
    }
}
