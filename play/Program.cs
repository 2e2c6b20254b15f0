/*
 * Runs the game headless from text commands. It sets Host.Build as the scene builder, loads the
 * menu scene, runs one simulated second and prints a state line. Then, for each input line, it
 * acts, waits a second and prints again. Host builds scenes from named objects and maps each
 * command word to a menu call, a message to the car, a wait or a reload. It reads state back
 * through those same names.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Must come before LoadLevel, which calls buildScene at once; left unset, that call hits a null
// delegate.
Application.buildScene = Host.Build;
Application.LoadLevel(0);
// Start and Update run only inside frames, so no behaviour has started before this wait.
Host.Wait(1);
Console.WriteLine(Host.State());
string line;
// A blank line still reaches Act, as an empty word, which in the menu scene goes to the menu's
// ButtonsScript.
while ((line = Console.ReadLine()) != null)
{
    Host.Act(line.Trim());
    Host.Wait(1);
    Console.WriteLine(Host.State());
}

public static class Host
{
    /// <summary>
    /// The object joins the scene list in its constructor, so hidden objects exist even though
    /// GameObject.Find skips them.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", Transform parent = null, bool active = true)
    {
        var o = new GameObject(name) { tag = tag, activeSelf = active };
        o.transform.parent = parent;
        return o;
    }

    public static void Build(int scene)
    {
        if (scene == 0)
        {
            var m = Make("Menu").AddComponent<mainMenu>();
            m.mainCam = Make("Camera").transform;
            // Puts campos i at x = 10·i (campos3 at x 30) and sets the menu field of that name by
            // reflection.
            for (int i = 1; i <= 6; i++)
            {
                var p = Make("campos" + i).transform;
                p.position = new Vector3 { x = 10 * i };
                typeof(mainMenu).GetField("campos" + i).SetValue(m, p);
            }
            m.speed = 5;
            m.carPanel = Make("carPanel", active: false);
            m.LevelSelectionPanel = Make("LevelSelectionPanel", active: false);
            // Added in order, so child i is level i + 1; State counts the interactable ones.
            for (int i = 1; i <= 20; i++)
            {
                Make("level" + i, parent: m.LevelSelectionPanel.transform).AddComponent<Button>();
            }
            m.PlayCarButton = Make("PlayCarButton");
            m.carByText = Make("carByText", parent: Make("carByPanel", active: false).transform).AddComponent<Text>();
            m.Loading = Make("Loading", active: false);
            m.musicButton = Make("musicButton").AddComponent<Button>();
            m.musicButton.gameObject.AddComponent<Image>();
            m.SoundONOFF = new[] { new Sprite { name = "on" }, new Sprite { name = "off" } };
            return;
        }
        // Every scene index other than 0 builds this same level layout.
        var d = Make("Scripts").AddComponent<GameDesign>();
        d.LevelCompletePanel = Make("LevelCompletePanel", active: false);
        d.LevelFailPanel = Make("LevelFailPanel", active: false);
        var car = Make("Car");
        car.AddComponent<Rigidbody>();
        car.AddComponent<vehicleScript>().obstacleCollideMaterial = new Material { name = "collide" };
        Make("finish", "Finish").AddComponent<Collider>();
        Make("water", "water").AddComponent<Collider>();
        var group = Make("obstacles", "obstacles");
        group.AddComponent<Animator>();
        Make("cone", parent: group.transform).AddComponent<Renderer>().material = new Material { name = "cone" };
        Make("barrier", "obstacles2").AddComponent<Renderer>().material = new Material { name = "barrier" };
    }

    public static void Wait(float seconds)
    {
        // Frames are 0.02 s, so 1 second runs 50 frames, 0.1 runs 5, and 0.005 rounds to none.
        for (int i = 0; i < Math.Round(seconds * 50); i++)
        {
            Application.RunFrame(0.02f);
        }
    }

    static mainMenu Menu() => GameObject.Find("Menu")?.GetComponent<mainMenu>();

    public static void Act(string line)
    {
        var word = line.Split(' ');
        var menu = Menu();
        var car = GameObject.Find("Car");
        switch (word[0])
        {
            case "next":
            case "prev":
                menu?.CarSelection(word[0]);
                break;
            case "level":
                menu?.LevelSelection(int.Parse(word[1]));
                break;
            case "finish":
            case "water":
                // With no car, the null-conditional call skips its argument too, so the finish or
                // water lookup never runs in the menu scene.
                car?.SendMessage("OnTriggerEnter", GameObject.Find(word[0]).GetComponent<Collider>());
                break;
            case "cone":
            case "barrier":
                car?.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find(word[0]) });
                break;
            case "wait":
                Wait(float.Parse(word[1]));
                break;
            case "restart":
                // Reloading keeps PlayerPrefs and the static mainMenu fields.
                Application.LoadLevel(0);
                break;
            default:
                menu?.ButtonsScript(word[0]);
                break;
        }
    }

    static string Shown(GameObject o) => o.activeSelf ? "shown" : "hidden";

    public static string State()
    {
        var m = Menu();
        if (m != null)
        {
            // Positions print with one decimal, e.g. (20.0, 0.0, 0.0).
            var panel = m.LevelSelectionPanel.transform;
            return $"menu: camera {m.mainCam.position}, car panel {Shown(m.carPanel)}, level panel {Shown(m.LevelSelectionPanel)}, Play {Shown(m.PlayCarButton)}, text panel {Shown(m.carByText.transform.parent.gameObject)}, text \"{m.carByText.text}\", sound {m.musicButton.GetComponent<Image>().sprite.name}, levels unlocked {Enumerable.Range(0, 20).Count(i => panel.GetChild(i).GetComponent<Button>().interactable)}, CurrentCar {mainMenu.CurrentCar}, CurrentLevel {mainMenu.CurrentLevel}";
        }
        var d = GameObject.Find("Scripts").GetComponent<GameDesign>();
        return $"scene {Application.loadedLevel}: CurrentLevel {mainMenu.CurrentLevel}, CurrentCar {mainMenu.CurrentCar}, level complete {Shown(d.LevelCompletePanel)}, level fail {Shown(d.LevelFailPanel)}, car stopped {GameObject.Find("Car").GetComponent<Rigidbody>().isKinematic}, cone {GameObject.Find("cone").GetComponent<Renderer>().material.name}, Animator running {GameObject.Find("obstacles").GetComponent<Animator>().enabled}, saved levels {PlayerPrefs.GetInt("levels")}, interstitials {AdsManager.Instance.interstitials}";
    }
}
