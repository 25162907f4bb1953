/*
 * Attaches the trailer when this trigger meets a Joint-tagged collider. The separate front and
 * back are swapped for FinalTruck, the new objective is shown, and GameplayScript is marked
 * trailer-attached. When the player confirms, okButtonClicked calls GoOn, which stores
 * CheckPointStatus 1. While that flag is 1, this trigger no longer attaches.
 */
using UnityEngine;

public class JointScript : MonoBehaviour
{
    bool isJoint;

    public GameObject Front;
    public GameObject Back;
    public GameObject FrontPos;
    public GameObject FinalTruck;
    public GameObject ParkingPosition;

	void Start ()
    {
        isJoint = false;
	}
	
	void Update ()
    {
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Joint") && isJoint == false)
        {
            int status = PlayerPrefs.GetInt("CheckPointStatus");
            if (status != 1)
            {
                JointFixing();
            }
        }
    }

    void JointFixing()
    {
        // Set first, so later trigger events in this scene do nothing.
        isJoint = true;

        GameObject.Find("MAIN").SendMessage("ResetVals");

        Front.rigidbody.isKinematic=true;
        Front.transform.position = FrontPos.transform.position;
        Front.transform.rotation = FrontPos.transform.rotation;
        Front.SetActive(false);
        Back.SetActive(false);

        GameObject.Find("Main Camera").camera.enabled = true;
        FinalTruck.SetActive(true);
        FindObjectOfType<GameplayScript>().ShowObjectiveDialog();
        FindObjectOfType<GameplayScript>().objectiveText.text = "Drive Oil Tanker to it's Destination";
        FindObjectOfType<GameplayScript>().isTrailerAttached = true;

        Destroy(GameObject.Find("Chekpoint"));
        // Forcing false makes GearButtonClicked flip the gear to forward, showing gearF and
        // storing IsForward 1.
        FindObjectOfType<GameplayScript>().isForward = false;
        FindObjectOfType<GameplayScript>().GearButtonClicked();

        print("JointScript");

    }

    public void GoOn()
    {
        PlayerPrefs.SetInt("CheckPointStatus", 1);
        GameObject.Find("Main Camera").SendMessage("ChangeTarget");
        GameObject.Find("MAIN").SendMessage("ChangeFinalTruck");
        ParkingPosition.SetActive(true);
    }
}
