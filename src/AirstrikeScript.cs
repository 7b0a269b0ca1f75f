/*
 * Launching the strike activates this object, which starts inactive, and logs it.
 */
using UnityEngine;

public class AirstrikeScript : MonoBehaviour
{
    public void launchStrike()
    {
        gameObject.SetActive(true);
        Debug.Log("Airstrike launched");
    }
}
