using UnityEngine;

/// <summary>
/// The tutorial's arrow, on "Tutorial/Arrow". It moves on unscaled time, since tutorials pause the
/// game with timeScale 0.
/// </summary>
public class ArrowTutorial : MonoBehaviour
{
    // Trips from the start to the target per second.
    public float speed = 2f;

    private bool playing_;
    private Vector3 from_;
    private Vector3 to_;
    private float startTime_;

    /// <summary>
    /// From now on the arrow moves back and forth between where it stands and the target.
    /// </summary>
    public void PlayAnim(Vector3 target)
    {
        playing_ = true;
        from_ = transform.position;
        to_ = target;
        startTime_ = Time.unscaledTime;
    }

    void Update()
    {
        if (playing_)
        {
            transform.position = Vector3.Lerp(from_, to_, Mathf.PingPong((Time.unscaledTime - startTime_) * speed, 1f));
        }
    }
}
