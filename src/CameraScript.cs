/*
 * Moving to the store records Store as the current scene and puts the camera on the serialized
 * store screen.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    [SerializeField]
    private Transform storeScreen = null;

    void moveToStoreScreen()
    {
        Constant.Current_Scene = Constant.Scenes.Store;
        transform.position = storeScreen.position;
    }
}
