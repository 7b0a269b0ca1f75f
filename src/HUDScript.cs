/*
 * Forwards a bullet refill to the serialized pause menu.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour
{
    [SerializeField]
    private PauseScript pauseMenu = null;

    public void refillBullets()
    {
        pauseMenu.refillBullets();
    }
}
