using UnityEngine;

// Fades the widget on its object: a positive startSpeed fades in from 0, a negative one fades out from 1 (speed per second).
public class LTAlphaAnima : MonoBehaviour
{
    public float startSpeed = 1f;
    public float alpha = 1f;
    public bool playing;

    public void reset()
    {
        alpha = startSpeed > 0 ? 0f : 1f;
        playing = false;
        Apply();
    }

    public void startIntro()
    {
        gameObject.SetActive(true);
        playing = true;
    }

    void Update()
    {
        if (!playing)
            return;
        alpha = Mathf.Clamp01(alpha + startSpeed * Time.deltaTime);
        if (alpha == 0f || alpha == 1f)
            playing = false;
        Apply();
    }

    void Apply()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null)
            sprite.color = new Color(1f, 1f, 1f, alpha);
    }
}
