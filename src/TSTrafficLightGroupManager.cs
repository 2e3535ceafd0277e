/*
 * Holds the green and yellow light durations, set in the Inspector and defaulting to 25 and 5.
 */
using UnityEngine;

public class TSTrafficLightGroupManager : MonoBehaviour
{
    public float greenLightTime = 25;
	public float yellowLightTime = 5;
}
