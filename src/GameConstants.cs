/*
 * Static values shared between scenes; ShowAds alternates ad placements using AdShowTime.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour
{
    public static string sceneToLoad = "MainMenu";
    public static bool wasInGamePlay;
    public static int AdShowTime;

    public static int isGameOver;	
}
