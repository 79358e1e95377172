/*
 * Runs the level-complete sequence when this trigger meets an object tagged "Complete": it shows a
 * star effect, disables the RCC camera and halves game speed, then after a delay freezes the
 * player, shows the completion panel and advances saved progress. Buttons load scenes or close
 * panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour
{
    public GameObject LcPanel;
    public GameObject Ccc;
    GameObject ActiveParticle;
    public GameObject Player;
    public GameObject ReviewPanel;
    /// <summary>
    /// Ensures repeated trigger entries advance the level only once.
    /// </summary>
    int Counter = 0;
    public GameObject ComingSoonLevel;
    // Use this for initialization
    void Start()
    {
        ActiveParticle = GameObject.Find("VfxStarsThin");
        ActiveParticle.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "Complete")
        {
            if(LevelController.LevelLoaded == 39)
            {
                ComingSoonLevel.gameObject.SetActive(true);
            }
            ActiveParticle.gameObject.SetActive(true);
            Ccc.GetComponent<RCC_Camera>().enabled = false;
            LevelFailed.timeflag = false;
            Time.timeScale = 0.5f;            
            StartCoroutine(WaitForComplete());
        }
    }


    IEnumerator WaitForComplete()
    {
        // This uses scaled time, so at timeScale 0.5 it lasts about two real seconds.
        yield return new WaitForSeconds(1f);
        Player.GetComponent<Rigidbody>().isKinematic = true;
        // Every third level, such as 3 or 6, also shows the review prompt.
        if (LevelController.LevelLoaded % 3 == 0)
        {
            ReviewPanel.gameObject.SetActive(true);
        }
        LcPanel.gameObject.SetActive(true);
        if (Counter < 1)
        {
            ADManager.Instance.Cleared();
            // Unlocks the next level only when this one was the highest unlocked; replaying level
            // 2 with UnlockLevel 5 keeps 5.
            if (LevelController.LevelLoaded == PlayerPrefs.GetInt("UnlockLevel"))
            {
                PlayerPrefs.SetInt("UnlockLevel", LevelController.LevelLoaded + 1);
            }
            LevelController.LevelLoaded++;
            Counter++;
        }
    }
    public void btnNext()
    {
        Application.LoadLevel("Levels");
    }
    public void btnHome()
    {
        Application.LoadLevel("Home");
    }
    public void btnLater()
    {
        ReviewPanel.SetActive(false);
    }
    public void btnYesREview()
    {
        ADManager.Instance.RateUS();
    }
    public void btnClsoeCominSoonPanel()
    {
        ComingSoonLevel.gameObject.SetActive(false);
    }
}
