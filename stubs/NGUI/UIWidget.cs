// Stand-in for NGUI: UIWidget, base of UILabel and UISprite; holds its colour, size and depth.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = new Color(1f, 1f, 1f, 1f);
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    // Stand-in: the parent transform (NGUI returns the parent UIRect).
    public Transform parent { get { return transform.parent; } }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // No atlas here, so the size stays; the position snaps to whole pixels as in NGUI.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(System.MathF.Round(p.x), System.MathF.Round(p.y), System.MathF.Round(p.z));
    }
}
