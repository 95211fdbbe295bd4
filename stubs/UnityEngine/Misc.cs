// Stand-in for the Unity engine: Debug (to stderr), Camera, Renderer, Animator, AudioClip, AudioSource, LayerMask.
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
}

public class Camera : Behaviour
{
    internal static Camera current;
    public float orthographicSize = Screen.height / 2f; // orthographic; one world unit = one pixel, as the UI places its widgets

    // the first camera made, or one made on demand
    public static Camera main
    {
        get
        {
            if (!current) current = new GameObject("Main Camera").AddComponent<Camera>();
            return current;
        }
    }
    internal override void Activate() { if (!current) current = this; }

    public Vector3 WorldToViewportPoint(Vector3 p)
    {
        Vector3 c = transform.InverseTransformPoint(p);
        float h = orthographicSize, w = h * Screen.width / Screen.height;
        return new Vector3(0.5f + c.x / w * 0.5f, 0.5f + c.y / h * 0.5f, c.z);
    }
    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 v = WorldToViewportPoint(p);
        return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
    }
}

public class Renderer : Component { }

public class Animator : Behaviour { }

// blank clip: a name and no samples
public class AudioClip : Object
{
    public float length => 0f;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;
    public void Play() { }
    public void Stop() { }
    public void Pause() { }
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
}

public struct LayerMask
{
    public static int NameToLayer(string layerName) => Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "-", "Water", "UI" }, layerName);
}
