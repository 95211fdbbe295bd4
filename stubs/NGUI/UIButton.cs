// Stand-in for NGUI: UIButton; the host clicks it by sending "OnClick" to its object, as NGUI's UICamera does.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    Color mColor = new Color(1f, 1f, 1f, 1f);
    string mNormalSprite;

    public Color defaultColor
    {
        get { return mColor; }
        set { mColor = value; UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set { mNormalSprite = value; UISprite s = GetComponent<UISprite>(); if (s != null && !string.IsNullOrEmpty(value)) s.spriteName = value; }
    }

    protected virtual void OnClick()
    {
        if (current != null || !enabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}
