/*
 * Holds the current animation name and index for the role model. Every play goes through Play,
 * which cancels any pending return, so only the latest one-shot sends curAni back to idle after
 * OneShotTime seconds.
 */
using UnityEngine;

// plays the role model's animations; a one-shot returns to idle after it has played
public class UIAnimatorControl : MonoBehaviour
{
    public const float OneShotTime = 1f;
    public string curAni = "idle";
    public int aniIndex;

    void Play(string ani, int index, bool backToIdle)
    {
        CancelInvoke("BackToIdle");
        curAni = ani;
        aniIndex = index;
        if (backToIdle) Invoke("BackToIdle", OneShotTime);
    }

    void BackToIdle()
    {
        // Only the name resets; aniIndex is kept.
        curAni = "idle";
    }

    public void PlaySelect(int roleIndex, bool isSelect, bool backToIdle)
    {
        Play(isSelect ? "select" : "idle", roleIndex, backToIdle);
    }

    public void PlayEnterUpgrade()
    {
        // Keeps the current index.
        Play("enterUpgrade", aniIndex, true);
    }

    public void PlayUpgrade(int roleId)
    {
        Play("upgrade", roleId, true);
    }

    public void PlayHurt(int index)
    {
        Play("hurt", index, true);
    }

    public void PlayIdle(int index)
    {
        Play("idle", index, false);
    }
}
