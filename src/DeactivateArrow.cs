/*
 * Hides the assigned Arrow when a collider tagged Bus or Back enters this trigger.
 */
using UnityEngine;

public class DeactivateArrow : MonoBehaviour
{
    public GameObject Arrow;

	void Start ()
    {
	}
	
	void Update ()
    {
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bus" || other.tag == "Back")
            Arrow.SetActive(false);
    }
}
