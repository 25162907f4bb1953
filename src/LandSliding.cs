/*
 * One-shot rockslide trigger: a Bus- or Car-tagged collider vibrates the device, shows Warning,
 * calls CameraShake.Shake and makes every rigidbody under RockParnet non-kinematic.
 */
using UnityEngine;

public class LandSliding : MonoBehaviour
{
    public GameObject RockParnet;
    public GameObject Warning;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Bus" || other.gameObject.tag == "Car")
        {
            print("Giro");
            StartLandSliding();
        }
    }

    void StartLandSliding()
    {
        Handheld.Vibrate();
        Warning.SetActive(true);
        FindObjectOfType<CameraShake>().Shake();
        Rigidbody[] rb=RockParnet.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody r1 in rb)
        {
            r1.isKinematic = false;
        }
        // Destroying this object removes the trigger, so the slide fires only once.
        Destroy(gameObject);
    }
}
