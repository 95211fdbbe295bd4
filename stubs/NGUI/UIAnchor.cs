// Stand-in for NGUI: UIAnchor, keeps its object at the screen centre plus a relative offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset;

    // Screen point to UI units: the UI root is 1280 units high, centred (as GameRunUI converts).
    protected void Update()
    {
        float k = 1280f / Screen.height;
        transform.localPosition = new Vector3(relativeOffset.x * Screen.width * k, relativeOffset.y * Screen.height * k, transform.localPosition.z);
    }
}
