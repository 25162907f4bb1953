using UnityEngine;

public class DistanceOfObjects : MonoBehaviour
{
    public GameObject target1;
    public GameObject target2;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        float dist = Vector3.Distance(target1.transform.position, target2.transform.position);
        // Volume falls linearly from 1 at zero distance to 0 at 150 units; at 60 units it is 1 -
        // 60/150 = 0.6.
        if (dist>150)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            GetComponent<AudioSource>().volume = 1 - (dist/150);
        }
	}
}
