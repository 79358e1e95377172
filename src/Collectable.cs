/*
 * Counts coins touched by this object's trigger, adding 50 per coin to the saved TotalScore and to
 * the on-screen total.
 */
using UnityEngine;
using UnityEngine.UI;

public class Collectable : MonoBehaviour
{
    GameObject vfx;
    public Text HighScore;
    public static int Score;
    // Use this for initialization
    void Start()
    {
        vfx = GameObject.Find("Vfx");
        HighScore.text = PlayerPrefs.GetInt("TotalScore").ToString();
        // The static Score starts from the saved total, so coins add to earlier earnings rather
        // than restarting at 0.
        Score = PlayerPrefs.GetInt("TotalScore");

    }

    // Update is called once per frame
    void Update()
    {}

    private void OnTriggerEnter(Collider obj)
    {
        if (obj.gameObject.tag == "Coin")
        {
            Score += 50;
            PlayerPrefs.SetInt("TotalScore", Score);
            HighScore.text = Score.ToString();

            // Disabling the coin's collider stops it from scoring twice; each coin needs a
            // BoxCollider, a MeshRenderer and at least one child, whose first child is then shown.
            obj.GetComponent<BoxCollider>().enabled = false;
            obj.GetComponent<MeshRenderer>().enabled = false;
            obj.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }

    }

}
