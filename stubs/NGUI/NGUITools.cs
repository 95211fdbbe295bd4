// Stand-in for NGUI: NGUITools helpers the game calls.
using UnityEngine;

public static class NGUITools
{
    static AudioSource mSource;

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
    }

    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    /// <summary>
    /// Plays at full volume from a new NGUI Sound object; NGUI uses the AudioListener's object and
    /// its soundVolume setting.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip)
    {
        if (clip == null) return null;
        if (mSource == null) mSource = new GameObject("NGUI Sound").AddComponent<AudioSource>();
        mSource.PlayOneShot(clip);
        return mSource;
    }
}
