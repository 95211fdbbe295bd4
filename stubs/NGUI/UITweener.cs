// Stand-in for NGUI: UITweener, the base of the tweens; moves its value each frame and then calls its finish.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    // NGUI's legacy finish message
    public string callWhenFinished;

    float mDir = 1f;
    float mFactor;

    float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDir; } }

    /// <summary>
    /// The tween moves from its first frame, since NGUI's delay is absent. Only the
    /// callWhenFinished message reports the end, as NGUI's onFinished delegates are absent too.
    /// </summary>
    protected void Update()
    {
        // NGUI's default: tweens ignore the time scale
        float delta = Time.unscaledDeltaTime;
        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor)); mDir = -mDir; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= (float)System.Math.Floor(mFactor); mDir = -mDir; }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (!string.IsNullOrEmpty(callWhenFinished))
            {
                // the nearest object up from the tween that has the method gets the message
                GameObject target = null;
                for (Transform t = transform; target == null && t != null; t = t.parent)
                    foreach (MonoBehaviour c in t.GetComponents<MonoBehaviour>())
                        if (c.GetType().GetMethod(callWhenFinished, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null) target = t.gameObject;
                if (target != null) target.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        // The factor goes straight to OnUpdate here; NGUI first applies the easing method and the
        // animationCurve.
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        mDir = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    public void PlayForward() { Play(true); }

    public void ResetToBeginning()
    {
        mFactor = mDir < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDir = 1f;
        comp.style = Style.Once;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }

    // Shared tail of the Begin calls: a zero duration jumps to the end at once.
    protected static T Finish<T>(T comp, float duration) where T : UITweener
    {
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
