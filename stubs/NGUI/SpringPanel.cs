// Stand-in for NGUI: SpringPanel, springs its panel's local position toward target and shifts the clip with it.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    protected void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (dt > 1f) dt = 1f;
        // NGUI's SpringLerp: per millisecond step of 0.001 * strength.
        float t = 1f - (float)System.Math.Pow(1.0 - 0.001 * strength, System.Math.Round(dt * 1000f));
        Vector3 before = transform.localPosition;
        Vector3 after = before + (target - before) * t;
        Vector3 left = after - target;
        bool done = left.x * left.x + left.y * left.y + left.z * left.z < 0.01f;
        if (done)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        panel.clipOffset = new Vector2(panel.clipOffset.x - (after.x - before.x), panel.clipOffset.y - (after.y - before.y));
    }
}
