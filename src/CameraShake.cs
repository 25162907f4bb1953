using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float Duration = 0.5f;
    public float Amount = 0.3f;

    float shakeTime;
    Vector3 originalPosition;

    /// <summary>
    /// Shakes this camera for Duration seconds, then puts it back where it was.
    /// </summary>
    public void Shake()
    {
        originalPosition = transform.localPosition;
        shakeTime = Duration;
    }

    // Late, so the shake lands on top of the camera follow.
    void LateUpdate ()
    {
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            transform.localPosition = originalPosition;
            if (shakeTime > 0)
            {
                transform.localPosition += new Vector3(Random.Range(-Amount, Amount), Random.Range(-Amount, Amount), 0);
            }
        }
    }
}
