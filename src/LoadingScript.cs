using UnityEngine;

public class LoadingScript : MonoBehaviour
{
    // Loads the scene that the buttons stored as NextScene before they loaded this one.
	void Start ()
    {
        Application.LoadLevel(PlayerPrefs.GetString("NextScene"));
	}
}
