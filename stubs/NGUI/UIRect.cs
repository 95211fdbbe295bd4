// Stand-in for NGUI: UIRect, the common base of widgets and panels (alpha for TweenAlpha).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
