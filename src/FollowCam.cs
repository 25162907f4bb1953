using UnityEngine;

public class FollowCam : MonoBehaviour
{
    GameObject MainCamera;
	// Use this for initialization
	void Start ()
    {
        // Found by name, so the camera object must be named exactly "Main Camera".
        MainCamera = GameObject.Find("Main Camera");
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Keeps this object 50 units straight above the main camera, as used for the minimap view.
        transform.position = new Vector3(MainCamera.transform.position.x, MainCamera.transform.position.y + 50, MainCamera.transform.position.z);
	}
}
