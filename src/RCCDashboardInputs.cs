/*
 * Holds RPM, speed in km/h and gear as plain public values.
 */
using UnityEngine;

public class RCCDashboardInputs : MonoBehaviour {

    public float RPM;
    public float KMH;
    public float Gear;

}
