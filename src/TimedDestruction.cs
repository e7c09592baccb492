/*
 * Destroys its GameObject once an absolute deadline passes, optionally only while no camera
 * renders it. Start turns lifeTime from a duration into a deadline, and the visibility callbacks
 * toggle the flag that Update checks every frame.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class TimedDestruction : MonoBehaviour
{
    public float lifeTime = 3;
    public bool onlyIfNotVisible;
    public bool randomize = false;
    public Vector2 randomized_LifeTime_limits;
    private bool ReadyToDestroy;
    public virtual void Start()
    {
       if (randomize)
       {
            lifeTime = Random.value + Time.time;
            // The deadline lands between the two limits from now; limits (2, 5) at time 10 give a
            // deadline from 12 to 15.
            lifeTime = Time.time + Random.Range(randomized_LifeTime_limits.x, randomized_LifeTime_limits.y);
            randomize = false;
       }
       else
            lifeTime += Time.time;
        // When visibility matters, destruction waits for OnBecameInvisible; otherwise it is armed
        // at once.
        ReadyToDestroy = !onlyIfNotVisible;
    }

    public virtual void OnBecameInvisible()
    {
        if (onlyIfNotVisible)
            ReadyToDestroy = true;
    }

    public virtual void OnBecameVisible()
    {
        // Becoming visible again disarms it, so the object outlives its deadline until it next
        // leaves view.
        if (onlyIfNotVisible)
            ReadyToDestroy = false;
    }

    public virtual void Update()
    {
        // Destroys only when ready and once the deadline has strictly passed.
        if (ReadyToDestroy && Time.time > lifeTime)
            Destroy(this.gameObject);
    }

    public virtual void Main()
    {
    }
}
