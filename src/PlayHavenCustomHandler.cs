/*
 * Logs the launch, then after a quarter second loads MainMenu additively beside the current scene.
 */
using UnityEngine;
 
public class PlayHavenCustomHandler : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Debug.Log("********************GAME LAUNCH******************");
		Invoke("CustomLoad",0.25f);
	}
	
	public void CustomLoad()
	{
		Application.LoadLevelAdditive("MainMenu");
	}
	
}
