/*
 * Runs the main menu. Start restores the saved music setting, unlocks level buttons from the saved
 * "levels" progress and sets the camera target. Update then eases the camera toward one of six
 * viewpoints, chosen by camPosInt. ButtonsScript takes a button name and can open the car panel,
 * toggle sound, go back or move on to level selection. CarSelection steps camPosInt through the
 * car views 2 to 6, wrapping at either end, and locks cars whose unlock level is above the saved
 * progress. LevelSelection stores the chosen level and loads a scene relative to the current one.
 * The static fields carry state beyond this object, and Adsi is also read and incremented by
 * vehicleScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this object. LevelSelection writes it, and CarSelection also
    /// overwrites it with camPosInt.
    /// </summary>
    public static int CurrentLevel=1;
    public static int CurrentCar=1;

    public GameObject carPanel;
    public GameObject LevelSelectionPanel;
    /// <summary>
    /// View 1 is the main menu view and 2 to 6 are the car views. At 0, before Start runs, Update
    /// moves nothing.
    /// </summary>
    int camPosInt=0;
    public Transform campos1;
    public Transform campos2;
    public Transform campos3;
    public Transform campos4;
    public Transform campos5;
    public Transform campos6;
    public Transform mainCam;
    public float speed;
    public GameObject PlayCarButton;
    public Text carByText;
    public GameObject Loading;
    public Button musicButton;
    /// <summary>
    /// Index 0 is shown while sound is on and index 1 while it is off.
    /// </summary>
    public Sprite[] SoundONOFF;
    public static bool isMusic;
    /// <summary>
    /// Reset to 0 by Start. vehicleScript reads it on each mission failure, then increments it.
    /// </summary>
    public static int Adsi=0;
    // Use this for initialization
    void Start()
    {
        // A stored 0 means sound on. PlayerPrefs.GetInt returns 0 for a missing key, so sound
        // starts on when nothing has been saved.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            AudioListener.pause = false;
            musicButton.GetComponent<Image>().sprite = SoundONOFF[0];
            isMusic = true;
        }
        else
        {
            AudioListener.pause = true;
           musicButton.GetComponent<Image>().sprite = SoundONOFF[1];
            isMusic = false;
        }
        // Puts time back to normal speed in case it was changed before the menu loaded.
        Time.timeScale = 1;
        Adsi = 0;
        // The bound is inclusive, so a saved value n enables child buttons 0 to n. With no save (n
        // = 0) only the first button is enabled, and with n = 2 three are. The panel must have at
        // least n + 1 children, or GetChild throws.
        for (int i=0;i<=PlayerPrefs.GetInt("levels"); i++)
        {
            LevelSelectionPanel.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }


        camPosInt = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (camPosInt == 1)
        {
            // Moves the camera a fraction of the remaining distance each frame, which gives an
            // easing curve. With speed 2 at 60 fps it covers about 3.3% of the gap per frame.
            mainCam.position = Vector3.Lerp(mainCam.position, campos1.position, Time.deltaTime * speed);
            // The factor uses Time.time rather than deltaTime, so it grows with time since
            // startup. Lerp clamps it at 1, so with speed 2 the rotation snaps straight to the
            // target after 20 seconds.
            mainCam.rotation = Quaternion.Lerp(mainCam.rotation, campos1.rotation, Time.time * speed * 0.025f);
        
        }else if (camPosInt == 2)
        {
            mainCam.position = Vector3.Lerp(mainCam.position, campos2.position, Time.deltaTime * speed);
            mainCam.rotation = Quaternion.Lerp(mainCam.rotation, campos2.rotation, Time.time * speed * 0.025f);
        
        }else if (camPosInt == 3)
        {
            mainCam.position = Vector3.Lerp(mainCam.position, campos3.position, Time.deltaTime * speed);
            // Views 3 to 6 use a factor five times smaller than views 1 and 2, so their rotation
            // catches up more slowly.
            mainCam.rotation = Quaternion.Lerp(mainCam.rotation, campos3.rotation, Time.time * speed * 0.005f);
        
        }else if (camPosInt == 4)
        {
            mainCam.position = Vector3.Lerp(mainCam.position, campos4.position, Time.deltaTime * speed);
            mainCam.rotation = Quaternion.Lerp(mainCam.rotation, campos4.rotation, Time.time * speed * 0.005f);
        
        }else if (camPosInt == 5)
        {
            mainCam.position = Vector3.Lerp(mainCam.position, campos5.position, Time.deltaTime * speed);
            mainCam.rotation = Quaternion.Lerp(mainCam.rotation, campos5.rotation, Time.time * speed * 0.005f);
        
        }else if (camPosInt == 6)
        {
            mainCam.position = Vector3.Lerp(mainCam.position, campos6.position, Time.deltaTime * speed);
            mainCam.rotation = Quaternion.Lerp(mainCam.rotation, campos6.rotation, Time.time * speed * 0.005f);
        }
    }

    /// <summary>
    /// Levels 6 to 10 skip one scene and load loadedLevel + 2; all other levels load loadedLevel +
    /// 1. For example, LevelNum 7 from scene 0 loads scene 2, and LevelNum 3 loads scene 1. The
    /// loading overlay is shown first.
    /// </summary>
    public void LevelSelection(int LevelNum)
    {

        CurrentLevel = LevelNum;

        Loading.SetActive(true);

        if (CurrentLevel > 5 && CurrentLevel <= 10)
        {
            Application.LoadLevel(Application.loadedLevel + 2);
        }
        else
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }   

    /// <summary>
    /// "next" and "prev" step the view. Any other string, such as the empty one passed from
    /// "start", leaves the view as it is and only reapplies the wrapping and lock display.
    /// </summary>
    public void CarSelection(string carOrder)
    {

        if (carOrder == "next")
        {
            camPosInt++;
        }
        if (carOrder == "prev")
        {
            camPosInt--;
        }
        // Resets the panel to its unlocked state before the per-car checks below hide or lock it
        // again.
        carByText.transform.parent.gameObject.SetActive(true);
        PlayCarButton.SetActive(true);
        carByText.text = string.Empty;
        // Wraps around the views: stepping past 6 lands on 2 and stepping below 2 lands on 6, so
        // view 1 is never reached from here.
        if (camPosInt > 6)
        {
            camPosInt = 2;
        }
        else if (camPosInt < 2)
        {
            camPosInt = 6;
        }

        // The car at view 2 has no unlock requirement.
        if (camPosInt == 2)
        {
            carByText.transform.parent.gameObject.SetActive(false);
        }
        if (camPosInt == 3)
        {
            // A car needs saved progress above a threshold: 2 for view 3, 5 for view 4, 8 for view
            // 5 and 14 for view 6. The message names the threshold plus one, so progress 2 shows
            // "Unlock Level 3" and progress 3 unlocks the car.
            if (PlayerPrefs.GetInt("levels") <= 2)
            {
                PlayCarButton.SetActive(false);
                carByText.text = "Unlock Level 3";
            }
            else
            {
                PlayCarButton.SetActive(true);
                carByText.text = string.Empty;
                carByText.transform.parent.gameObject.SetActive(false);
            }
        }
        else if (camPosInt == 4)
        {
            if (PlayerPrefs.GetInt("levels") <= 5)
            {
                PlayCarButton.SetActive(false);
                carByText.text = "Unlock Level 6";
            }
            else
            {
                PlayCarButton.SetActive(true);
                carByText.text = string.Empty;
                carByText.transform.parent.gameObject.SetActive(false);
            }
        }
        else if (camPosInt == 5)
        {
            if (PlayerPrefs.GetInt("levels") <= 8)
            {
                PlayCarButton.SetActive(false);
                carByText.text = "Unlock Level 9";
            }
            else
            {
                PlayCarButton.SetActive(true);
                carByText.text = string.Empty;
                carByText.transform.parent.gameObject.SetActive(false);
            }
        }
        else if (camPosInt == 6)
        {
            if (PlayerPrefs.GetInt("levels") <= 14)
            {
                PlayCarButton.SetActive(false);
                carByText.text = "Unlock Level 15";
            }
            else
            {
                PlayCarButton.SetActive(true);
                carByText.text = string.Empty;
                carByText.transform.parent.gameObject.SetActive(false);
            }
        }
        // Copies the view index, from 2 to 6, into CurrentLevel.
        CurrentLevel = camPosInt;
    }

    public void ButtonsScript(string BtnName)
    {
        if (BtnName == "start")
        {
            carPanel.SetActive(true);
         
            // Moves from view 1 to view 2. The empty-string call then applies the view 2 display
            // without stepping again.
            camPosInt++;
            CarSelection(string.Empty);
        }
        else if (BtnName == "sound")
        {
            // The setting is stored inverted to match Start: 0 for on, 1 for off.
            isMusic = !isMusic;
            if (isMusic)
            {
                PlayerPrefs.SetInt("music", 0);
                AudioListener.pause = false;
                musicButton.GetComponent<Image>().sprite = SoundONOFF[0];
            }
            else
            {
                PlayerPrefs.SetInt("music", 1);
                AudioListener.pause = true;
                musicButton.GetComponent<Image>().sprite = SoundONOFF[1];
            }
        }
        else if (BtnName == "rateUs")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.beldazo.car.parking");
        }
        else if (BtnName == "more")
        {
            Application.OpenURL("https://play.google.com/store/search?q=drareria&c=apps&hl=en");
        }
        else if (BtnName == "back")
        {
            // The car panel is checked first. Otherwise, if only the level panel is open, both
            // panels are closed. Either way the camera heads back to view 1.
            if (carPanel.activeSelf)
            {
                carPanel.SetActive(false);
                camPosInt = 1;
            }else if (LevelSelectionPanel.activeSelf)
            {
                LevelSelectionPanel.SetActive(false);
                carPanel.SetActive(false);
                camPosInt = 1;
            }
        }
        else if (BtnName == "play")
        {
            LevelSelectionPanel.SetActive(true);
           carPanel.SetActive(false);
           // Decrements camPosInt and stores the result, so view 2 gives car 1 and view 6 gives
           // car 5. The camera target also moves back one view, and view 2 becomes view 1.
           CurrentCar = camPosInt-=1;
        }
    }
}
