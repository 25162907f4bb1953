using UnityEngine;

// Stand-in for the camera-follow script on "Main Camera", which is not in this code: while enabled
// it keeps the camera at a fixed offset from its target; ChangeTarget makes the final truck its
// target.
public class SmoothFollow : MonoBehaviour
{
    public GameObject Target;
    public GameObject FinalTruck;
    public Vector3 Offset = new Vector3(0, 5, -12);

    void LateUpdate ()
    {
        transform.position = Target.transform.position + Offset;
    }

    void enableSmoothFollow ()
    {
        enabled = true;
    }

    void disableSmoothFollow ()
    {
        enabled = false;
    }

    void ChangeTarget ()
    {
        Target = FinalTruck;
    }
}
