/*
 * Timed screen marker: Updata swaps its sprite at each third of lifeTime and clears isShow when it
 * expires, ClickDestroy grows and fades it before destruction, and Hide destroys it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClickItem : MonoBehaviour
{
    public float startTime;
    public float lifeTime;

    public Vector3 position;
    public float clickDistance;
    public int id;
    public bool isShow = true;

    public void Hide()
    {
        Debug.Log("this one is destroy  " + startTime);
        GameObject.Destroy(this.gameObject);
    }

    public void ClickDestroy()
    {
        StartCoroutine(HideAfterTween());
    }

    IEnumerator HideAfterTween()
    {

        // Scales to 1.5 times and fades alpha to zero, both over 0.1 s, so the 1.2 s wait outlasts
        // the tweens.
        Vector3 scale = transform.localScale * 1.5f;
        TweenScale tweenScale = TweenScale.Begin(gameObject, 0.1f, scale);
        TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 0.1f, 0);
        yield return new WaitForSeconds(1.2f);
        // Removes the faded marker's game object after 1.2 s.
        Destroy(gameObject);
    }

    public void SetSprite(string spriteName)
    {

        GetComponent<UISprite>().spriteName = spriteName;
    }

    public void SetPosition(Vector3 setPosition)
    {
        position = setPosition;
        transform.localPosition = position;
    }

    public void Updata()
    {
        // Age uses unscaled real time, so startTime must come from Time.realtimeSinceStartup, and
        // a time-scale pause does not slow it. Example with lifeTime 3: at 1.5 s the sprite is
        // gq_bossdianjihong, at 2.5 s gq_bossdianjihuang, and at 3.1 s isShow turns false. Nothing
        // is destroyed here; callers act on isShow.
        float elapsed = Time.realtimeSinceStartup - startTime;
        if (elapsed > lifeTime)
        {
            isShow = false;
        }
        else if (elapsed > (lifeTime * 2) / 3)
        {
            SetSprite("gq_bossdianjihuang");
        }

        else if (elapsed > lifeTime / 3)
        {
            SetSprite("gq_bossdianjihong");
        }
    }


}
