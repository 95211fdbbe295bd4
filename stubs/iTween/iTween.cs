// Stand-in for the iTween plug-in: ShakePosition, as RolePropertyItem calls it.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 start, amount;
    float time, running;

    // Shakes the object's position by up to amount, fading out over time, then puts it back.
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        if (target.GetComponent<iTween>() != null) return;
        iTween t = target.AddComponent<iTween>();
        t.start = target.transform.position;
        t.amount = amount;
        t.time = time;
    }

    void Update()
    {
        float p = time > 0f ? running / time : 1f;
        if (p >= 1f)
        {
            transform.position = start;
            Destroy(this);
            return;
        }
        float k = 1f - p;
        transform.position = start + new Vector3(Random.Range(-amount.x * k, amount.x * k), Random.Range(-amount.y * k, amount.y * k), Random.Range(-amount.z * k, amount.z * k));
        running += Time.deltaTime;
    }
}
