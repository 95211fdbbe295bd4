// Stand-in for NGUI: UIPanel, holding depth, alpha and its clip region.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;
    [SerializeField] float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
    }
}
