// Stand-in for NGUI: UIAnchor, keeps its object at a side of the screen plus a relative offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Side side = Side.Center;
    public Vector2 relativeOffset;

    // Screen point to UI units: the UI root is 1280 units high, centred (as GameRunUI converts).
    protected void Update()
    {
        float w = Screen.width, h = Screen.height;
        string s = side.ToString();
        float x = s.EndsWith("Left") ? 0f : s.EndsWith("Right") ? w : w * 0.5f;
        float y = s.StartsWith("Bottom") ? 0f : s.StartsWith("Top") ? h : h * 0.5f;
        x += relativeOffset.x * w;
        y += relativeOffset.y * h;
        float k = 1280f / h;
        transform.localPosition = new Vector3((x - w * 0.5f) * k, (y - h * 0.5f) * k, transform.localPosition.z);
    }
}
