/*
 * Configures the player's vehicle at scene start from the Selected Bus preference. It activates
 * the matching truck body and trailer back. It then applies one of two layouts: buses 1 and 3
 * share a hinge anchor, hidden extra wheels and a finalVan position. Buses 2 and 4 share offsets
 * for the collider mesh, oil leak objects, image sprite and back lights, plus light offsets in two
 * scenes. GameplayScript.changeCamera uses the same 1/3 versus 2/4 split to pick inner cameras.
 */
using UnityEngine;

public class FinalSelectedBus : MonoBehaviour
{
    public GameObject Truck1;
    public GameObject Truck2;
    public GameObject Truck3;
    public GameObject Truck4;

    public GameObject TruckBack1;
    public GameObject TruckBack2;
    public GameObject TruckBack3;
    public GameObject TruckBack4;

    public GameObject[] ExtraWheels;

    public GameObject back;
    public GameObject finalVan;
    public GameObject CollidersMesh;

    public GameObject OilLeakage1;
    public GameObject OilLeakage2;
    public GameObject OilLeakage3;

    public GameObject ImageSprite;

    public GameObject BackLights;

    public GameObject HeadLight;
    public GameObject Light;

    void Start ()
    {
        SetSelectedBus();
	}
	
	void Update ()
    {
	}

    void HideExtraWheels()
    {
        // An empty array does nothing; a null entry throws when SetActive is called on it.
        foreach (GameObject obj in ExtraWheels)
        {
            obj.SetActive(false);
        }
    }
    void ShowExtraWheels()
    {
        foreach (GameObject obj in ExtraWheels)
        {
            obj.SetActive(true);
        }
    }


    public void SetSelectedBus()
    {
        
            // A missing preference defaults to bus 1. Values outside 1 to 4 match no branch, so
            // nothing is activated or moved.
            int sb = PlayerPrefs.GetInt("Selected Bus", 1);
            if(sb==1)
            {
               // Buses 1 and 3 get identical setups apart from which truck and back are activated.
               back.GetComponent<HingeJoint>().anchor = new Vector3(-0.42f, 0f, 6.59f);
                // Nothing here deactivates the other trucks or backs, so a second call with a
                // different selection leaves both sets active.
                Truck1.SetActive(true);
                TruckBack1.SetActive(true);
                HideExtraWheels();
                setWheelPosition();
                finalVan.transform.localPosition = new Vector3(12.46f, 10.12f, 13.34f);
            }
            else if(sb==2)
            {
                // Buses 2 and 4 share these positions exactly, so a change to one branch usually
                // needs the same change in the other.
                Truck2.SetActive(true);
                TruckBack2.SetActive(true);
                CollidersMesh.transform.localPosition = new Vector3(0f, 0f, 0.03f);
                OilLeakage1.transform.localPosition = new Vector3(-2.652f, -0.64f, 10.6f);
                OilLeakage2.transform.localPosition = new Vector3(-1.67f, 1.71f, 10.6f);
                OilLeakage3.transform.localPosition = new Vector3(-0.46f, 1.2f, 19.658f);
                ImageSprite.transform.localPosition = new Vector3(-0.56f, 0.46f, 5.73f);
                BackLights.transform.localPosition = new Vector3(-1.32f, 0.13f, 18.91f);
                // Light and HeadLight move only when the loaded scene's build index is 10 or 13;
                // other scenes keep their placed positions.
                if(Application.loadedLevel==10 || Application.loadedLevel == 13)
                {
                    Light.transform.localPosition = new Vector3(0.13f, 1.27f, -0.1f);
                    HeadLight.transform.localPosition = new Vector3(0.06f, 1.22f, 0.18f);
                }
            }
            else if (sb == 3)
            {
                back.GetComponent<HingeJoint>().anchor = new Vector3(-0.42f, 0f, 6.59f);
                Truck3.SetActive(true);
                TruckBack3.SetActive(true);
                HideExtraWheels();
                setWheelPosition();
                finalVan.transform.localPosition = new Vector3(12.46f, 10.12f, 13.34f);
            }
            else if (sb == 4)
            {
                Truck4.SetActive(true);
                TruckBack4.SetActive(true);
                CollidersMesh.transform.localPosition = new Vector3(0f, 0f, 0.03f);
                OilLeakage1.transform.localPosition = new Vector3(-2.652f, -0.64f, 10.6f);
                OilLeakage2.transform.localPosition = new Vector3(-1.67f, 1.71f, 10.6f);
                OilLeakage3.transform.localPosition = new Vector3(-0.46f, 1.2f, 19.658f);
                ImageSprite.transform.localPosition = new Vector3(-0.56f, 0.46f, 5.73f);
                BackLights.transform.localPosition = new Vector3(-1.32f, 0.13f, 18.91f);
                if (Application.loadedLevel == 10 || Application.loadedLevel == 13)
                {
                    Light.transform.localPosition = new Vector3(0.13f, 1.27f, -0.1f);
                    HeadLight.transform.localPosition = new Vector3(0.06f, 1.22f, 0.18f);
                }
            }   
    }
    void setWheelPosition()
    {
        print("Position set kro");
    }
}
