// Stand-in for NGUI: UIProgressBar; the value (0..1) is shown as the foreground's fill.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public UIWidget foregroundWidget;
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            UISprite s = foregroundWidget as UISprite;
            if (s != null) s.fillAmount = mValue;
        }
    }
}
