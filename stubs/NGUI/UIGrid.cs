// Stand-in for NGUI: UIGrid, lays out its active children in one row or column of cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public bool repositionNow { set { if (value) enabled = true; } }

    protected void Start() { Reposition(); enabled = false; }

    protected void Update() { Reposition(); enabled = false; }

    /// <summary>
    /// One line only; NGUI's UIGrid can wrap after maxPerLine cells and sort children.
    /// </summary>
    public void Reposition()
    {
        int x = 0;
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            float z = c.localPosition.z;
            c.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, 0f, z)
                : new Vector3(0f, -cellHeight * x, z);
            ++x;
        }
    }
}
