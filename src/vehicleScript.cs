/*
 * Reacts to the vehicle's contacts. Entering a "Finish" trigger marks the mission complete, then
 * half a second later freezes the rigidbody, calls LevelComplete on the GameDesign component of
 * the object named "Scripts" and shows an interstitial. Hitting an obstacle freezes the rigidbody,
 * makes the obstacle blink and calls LevelFail two seconds later. The fail path shows an
 * interstitial on even counts of mainMenu.Adsi.
 */
using UnityEngine;
using System.Collections;

public class vehicleScript : MonoBehaviour
{
    Renderer tempRenderer;
    public Material obstacleCollideMaterial;
    /// <summary>
    /// Once set, obstacle collisions no longer start a failure.
    /// </summary>
    bool isMissionComplete = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider obj)
    {
        if (obj.tag == "Finish")
        {
            isMissionComplete = true;
            Invoke("missionComplete", 0.5f);
        }
        else if (obj.tag == "water")
        {
        }
    }
    void OnCollisionEnter(Collision obj)
    {
        // There are two kinds of obstacle: a child of a parent tagged "obstacles", or an object
        // that is itself tagged "obstacles2". The parent is null-checked before its tag is read.
        if (obj.transform.parent != null && obj.transform.parent.tag == "obstacles" && !isMissionComplete)
        {
            // The obstacle's current material is captured before blinking starts so that the blink
            // can restore it.
            Material mat = obj.gameObject.GetComponent<Renderer>().material;
            GetComponent<Rigidbody>().isKinematic = true;
            StartCoroutine(materialChanger(obj.gameObject, mat));
            Invoke("missionFail", 2f);
            // The failure is already scheduled, so the early return only skips disabling the
            // parent's Animator when there is none.
            if(obj.transform.parent.gameObject.GetComponent<Animator>() == null)
            return;
            obj.transform.parent.gameObject.GetComponent<Animator>().enabled = false;
        }
        else if (obj.transform.tag == "obstacles2" && !isMissionComplete)
        {
            Material mat = obj.gameObject.GetComponent<Renderer>().material;
            GetComponent<Rigidbody>().isKinematic = true;
            StartCoroutine(materialChanger(obj.gameObject, mat));
            Invoke("missionFail", 2f);
        }
    }
    IEnumerator materialChanger(GameObject obj, Material mat)
    {
        // Has no exit condition. It swaps between the collide material and the original one every
        // 0.5 seconds.
        while (true)
        {
            obj.GetComponent<Renderer>().material = obstacleCollideMaterial;
            yield return new WaitForSeconds(0.5f);
            obj.GetComponent<Renderer>().material = mat;
            yield return new WaitForSeconds(0.5f);

        }
    }
    void missionComplete()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        GameObject.Find("Scripts").GetComponent<GameDesign>().LevelComplete();
        AdsManager.Instance.ShowInterstitial();
    }
    void missionFail()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        GameObject.Find("Scripts").GetComponent<GameDesign>().LevelFail();
        // Checked before the increment, so failures with Adsi at 0, 2, 4 and so on show an ad, and
        // those at 1, 3 and so on skip it.
        if(mainMenu.Adsi % 2 == 0)
        {
            AdsManager.Instance.ShowInterstitial();
        }
        mainMenu.Adsi++;
    }
}
