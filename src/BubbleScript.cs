/*
 * Moves a bubble along a randomized curved path relative to its parent, and destroys it after a
 * random lifetime of 1 to 2 seconds.
 */
using UnityEngine;

public class BubbleScript : MonoBehaviour {
    Vector3 pos0;
    Vector3 speed;
    Vector3 acceleration;
    float remainingLife;
    float creationTime;

    void Start()
    {
        pos0 = new Vector3(0, Random.value - 0.5f, 0);
        speed.x = Random.value * 1 - 0.5f + 5;
        acceleration.x = Random.value - 0.5f - 2;
        acceleration.y = Random.value - 0.5f + 6;
        remainingLife = Random.value - 0.5f + 1.5f;
        creationTime = Time.time;
    }

    void Update()
    {
        float t = Time.time - creationTime;
        remainingLife -= Time.deltaTime;
        if (remainingLife < 0)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        Vector3 v = transform.localPosition;
        // Position comes from total elapsed time (v·t + a·t²/2 + start), not from per-frame steps;
        // speed.y stays 0.
        v.x = speed.x * t + 0.5f*acceleration.x * Mathf.Pow(t, 2) + pos0.x;
        v.y = speed.y * t + 0.5f*acceleration.y * Mathf.Pow(t, 2) + pos0.y;

        transform.localPosition = v;
    }
}
