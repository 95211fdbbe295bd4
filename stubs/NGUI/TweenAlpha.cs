// Stand-in for NGUI: TweenAlpha, fades the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    UIRect mRect;

    public float value
    {
        // Only a UIRect is looked for here; NGUI also fades a SpriteRenderer or material.
        get { if (mRect == null) mRect = GetComponent<UIRect>(); return mRect != null ? mRect.alpha : 1f; }
        set { if (mRect == null) mRect = GetComponent<UIRect>(); if (mRect != null) mRect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return Finish(comp, duration);
    }
}
