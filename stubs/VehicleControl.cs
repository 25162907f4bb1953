using UnityEngine;

// Stand-in for the vehicle script on "MAIN", which is not in this code: drives its truck along z
// at the speed that the host sets, backwards while the stored IsForward is 0, and stores that
// speed as "CarSpeed" every frame.
public class VehicleControl : MonoBehaviour
{
    public GameObject Vehicle;
    public GameObject FinalTruck;
    public float Speed;

    void Update ()
    {
        float direction = PlayerPrefs.GetInt("IsForward", 1) == 0 ? -1 : 1;
        Vehicle.transform.position += new Vector3(0, 0, direction * Speed * Time.deltaTime);
        PlayerPrefs.SetFloat("CarSpeed", Speed);
    }

    void ResetVals ()
    {
        Speed = 0;
    }

    void ChangeFinalTruck ()
    {
        Vehicle = FinalTruck;
    }
}
