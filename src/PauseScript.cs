/*
 * Runs the pause menu. While the menu is open it hides the in-game pause and btnHunter buttons,
 * shows the current score and level, and offers resume, retry, return to level select and paid
 * actions. Buying an airstrike goes through the static InAppHandler.Purchase_Airstrike. The result
 * arrives as the AirstrikePurchased event, which resumes play and fires the strike a second later.
 * Game state lives in static Constant fields shared with other scripts.
 */
using UnityEngine;
using System;

public class PauseScript : MonoBehaviour {


    private GameObject pauseButton;
    private GameObject hunterButton;
    [SerializeField]
    private AirstrikeScript airstrike;

    /// <summary>
    /// Set once an airstrike is bought and never cleared here, so onAirStrikePressed ignores
    /// further presses for the rest of this component's life.
    /// </summary>
    private Boolean isAirstrikePerformed= false;
    [SerializeField]
    private TextMesh scores, level;

    private HUDScript mhud;
    private PlayerControlScript sc;
    InAppHandler inapp;

    // Use this for initialization
    void Start()
    {   inapp = GameObject.Find("InAppHandler").GetComponent<InAppHandler>();
    	// Tag lookups find only active objects, so both buttons are captured before being hidden;
    	// later lookups could not see them again.
    	pauseButton = GameObject.FindGameObjectWithTag("ButtonPause");
        pauseButton.SetActive(false);
        GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
        foreach (GameObject button in buttons)
        {
            if (button.name.Equals("btnHunter"))
            {
                hunterButton = button;
                break;
            }
        }
        // Assumes btnHunter is among the objects tagged Button.
        hunterButton.SetActive(false);
        if (scores != null)
        {
            scores.text = Constant.totalScore.ToString();
        }
        if (level != null)
        {
            level.text = Constant.CURRENT_LEVEL.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onBackPressed()
    {
        Constant.isGamePaused = false;
        Constant.isFromPause = true;
        Constant.Current_Scene = Constant.Scenes.LevelSelect;

        Constant.totalHeadShotsCount = 0;
        Application.LoadLevel(Constant.SceneNames.Level_Select);
        
    }

    public void onResumePressed()
    {
        Constant.Current_Scene = Constant.Scenes.Gameplay;

        if(pauseButton!=null)
            pauseButton.SetActive(true);

        if(hunterButton!=null)
            hunterButton.SetActive(true);

        Constant.isGamePaused = false;
        // Hiding the pause panel ends the pause; the hidden buttons are restored first.
        if(gameObject!=null)
            gameObject.SetActive(false);
    }

    public void onResumePressedFromStore()
    {
        Constant.Current_Scene = Constant.Scenes.Gameplay;
        pauseButton.SetActive(true);
        hunterButton.SetActive(true);

        Constant.isGamePaused = false;
        // Level scenes are named from episode and level, e.g. episode 2, level 5 loads ep2lvl5.
        Application.LoadLevel("ep"+Constant.CURRENT_EPISODE+"lvl"+Constant.CURRENT_LEVEL);
    }

    public void onRetryPressed()
    {
        Constant.totalHeadShotsCount = 0;
        Application.LoadLevel("ep" + Constant.CURRENT_EPISODE + "lvl" + Constant.CURRENT_LEVEL);
    }
    
    
    void OnEnable()
    {
        InAppHandler.AirstrikePurchased +=AirstrikePurchased;
    }

    void OnDisable()
    {
        InAppHandler.AirstrikePurchased -= AirstrikePurchased;
    }
    
    public void AirstrikePurchased()
    {
        isAirstrikePerformed = true;
        onResumePressed();
        // Fires the strike one second after the menu closes; Invoke finds launchStrike by name, so
        // renaming that method stops the strike.
        Invoke("launchStrike",1f);   
    }
    
    public void launchStrike()
    {
        airstrike.launchStrike();
    }
    
    public void onAirStrikePressed()
    {
        if(isAirstrikePerformed)
            return;

        InAppHandler.Purchase_Airstrike();
    }

    public void refillBullets()
    {
        Constant.isBulletsRefilled = true;
        // Sets the count to a fixed 5 rather than adding to it, then resets the player's
        // counterBullet to 0 and resumes play.
        Constant.totalBullets = 5;

        TextMesh tx = GameObject.Find("txtBullets").GetComponent<TextMesh>();
        tx.text = "x" + Constant.totalBullets;
        Debug.Log("Going to update text from refillbullets pause script. total bullets are : "+Constant.totalBullets);
        GameObject.Find("topCenter").GetComponent<PlayerControlScript>().counterBullet = 0;
        GameObject.Find("topCenter").GetComponent<PlayerControlScript>().startScaleDown();
        onResumePressed();
    }


}
