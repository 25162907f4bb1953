/*
 * Runs the passenger pickup at a parking zone. A Car-tagged collider in this trigger fills the
 * parkingfill bar, and a full bar starts a cutscene. The cutscene swaps the real taxi for FakeCar,
 * plays both animations and switches cameras. It then restores the taxi, brings in the police car
 * and camera, and after three seconds shows a random escape objective. It sets the static
 * startRunning flag and stops the GameplayScript timer through IsGameStarted while the cutscene
 * plays.
 */
using UnityEngine;
using UnityEngine.UI;


public class DropPassenger : MonoBehaviour
{
    bool startFilling = false;
    /// <summary>
    /// Stays true after the pickup, so the zone cannot fill or trigger a second pickup in this
    /// scene.
    /// </summary>
    public bool isParked = false;

    public Image parkingfill;

    public GameObject PlayerTaxi;
    public GameObject FakeCar;

    public GameObject MainCamera;
    public GameObject PassengerPickingCamera;
    public GameObject PoliceCamera;

    public GameObject Passenger;
    public GameObject PoliceCar;

    public GameObject Arrow;

    /// <summary>
    /// Static, so it keeps its value across scene loads. Start clears it, and so do
    /// GameplayScript's next, restart and home handlers.
    /// </summary>
    public static bool startRunning = false;

	// Use this for initialization
	void Start ()
    {
        startRunning = false;
        isParked = false;
        startFilling = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Fills only while the car is in the zone, before pickup, with the stored CarSpeed under
        // 1. Any other frame resets the bar, so the car must stay nearly still for the whole fill.
        if(startFilling == true && isParked == false && PlayerPrefs.GetFloat("CarSpeed") < 1.0f)
        {
            if(parkingfill.fillAmount<1)
            {
                // At 0.3 per second, the bar goes from 0 to 1 in about 3.3 seconds.
                parkingfill.fillAmount += 0.3f*Time.deltaTime;
            }
            else
            {
                PickPassenger();
            }
        }
        else
        {
            parkingfill.fillAmount = 0;
        }
	}

    void PickPassenger()
    {
        GameplayScript gmscript = FindObjectOfType<GameplayScript>();
        gmscript.IsGameStarted = false;
        gmscript.HideControls();
        Arrow.SetActive(false);
        isParked = true;
        PlayerTaxi.transform.parent.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        PlayerTaxi.SetActive(false);
        FakeCar.SetActive(true);

        parkingfill.fillAmount = 0;
        MainCamera.SetActive(false);
        PassengerPickingCamera.SetActive(true);
        GetComponent<MeshRenderer>().enabled = false;

        FakeCar.animation.Play("Take 001");
        // A speed of -1, with time set to the clip's length, plays the passenger clip backwards
        // from its last frame.
        Passenger.animation["Take 001"].speed = -1;
        Passenger.animation["Take 001"].time = Passenger.animation["Take 001"].length;
        Passenger.animation.Play("Take 001");

        // Waits for the car clip's length, so the pickup completes when that animation ends.
        Invoke("PassengerPickingComplete", FakeCar.animation["Take 001"].length);
    }

    void PassengerPickingComplete()
    {
        GameplayScript gmscript = FindObjectOfType<GameplayScript>();
        gmscript.IsGameStarted = true;
        Passenger.SetActive(false);
        PlayerTaxi.SetActive(true);
        PlayerTaxi.transform.parent.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        FakeCar.SetActive(false);
        PoliceCar.SetActive(true);
        PoliceCamera.SetActive(true);
        PassengerPickingCamera.SetActive(false);

        // The police camera stays on for 3 seconds before StartRunning returns to the main camera.
        Invoke("StartRunning", 3f);
    }

    void StartRunning()
    { 
        FindObjectOfType<GameplayScript>().ShowObjectiveDialog();

        // With integer arguments the upper bound is excluded, so random is 1 to 4 and each of the
        // four branches can be chosen.
        int random = Random.Range(1, 5);
        string str = "Escape from the Police Sight";
        if(random==1)
        {
            str = "Escape from the Police Sight";
        }
        else if(random == 2)
        {
            str = "Evade the Airport Safely without being Caught by Police";
        }
        else if (random == 3)
        {
            str = "Deceive the Police Car and Escape from Airport";
        }
        else if (random == 4)
        {
            str = "Drive fast and Escape from the Police Sight";
        }
        FindObjectOfType<GameplayScript>().objectiveText.text = str;

        PoliceCamera.SetActive(false);
        MainCamera.SetActive(true);
        startRunning = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Car"))
        {
            startFilling = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Car"))
        {
            startFilling = false;
            parkingfill.fillAmount=0;
        }
    }
}
