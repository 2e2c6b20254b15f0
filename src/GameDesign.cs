/*
 * Shows the completion or failure panel; on completion, the saved "levels" value rises to
 * mainMenu.CurrentLevel only if that is higher.
 */
using UnityEngine;

public class GameDesign : MonoBehaviour
{
    public GameObject LevelCompletePanel;
    public GameObject LevelFailPanel;

    public void LevelComplete()
    {
        LevelCompletePanel.SetActive(true);
        if (mainMenu.CurrentLevel > PlayerPrefs.GetInt("levels"))
        {
            PlayerPrefs.SetInt("levels", mainMenu.CurrentLevel);
        }
    }

    public void LevelFail()
    {
        LevelFailPanel.SetActive(true);
    }
}
