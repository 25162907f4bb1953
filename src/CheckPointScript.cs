using UnityEngine;

public class CheckPointScript : MonoBehaviour
{
    /// <summary>
    /// Resumes at the checkpoint with the trailer already attached, by the same joining that
    /// JointScript does when the trailer is reached.
    /// </summary>
    public void StartFromCheckPoint()
    {
        FindObjectOfType<JointScript>().SendMessage("JointFixing");
    }
}
