using UnityEngine;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Location scene names, in the order of a race screen's skyboxes; level info numbers them
    /// from 1.
    /// </summary>
    public static string[] sceneLocations = new string[] { "Location1" };
}
