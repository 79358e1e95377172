/*
 * Sets up a level from static choices made in earlier scenes and handles pause and resume. Awake
 * enables the level chosen by LevelController.LevelLoaded and moves the car chosen by
 * CarController.CarSelected to that level's start pose. Start shows the banner and begins sampling
 * the player's pose every 15 seconds. btnPause and btnResume toggle the pause panel,
 * LevelFailed.timeflag and the player's Rigidbody.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlay : MonoBehaviour
{
    public GameObject[] Levels;
    public GameObject[] Cars;
    public Vector3[] PlayerPosition;
    public Quaternion[] PlayerRotation;
    private Transform Player;
    public bool timeflag = true;
    public GameObject PPanel;
    private Vector3 tempPos;
    private Quaternion tempRot;
    // Use this for initialization
    void Start()
    {
        ADManager.Instance.DestroyInterstitial();
        ADManager.Instance.ShowBanner();
        Player = GameObject.Find("Player").transform;
        // Time.timeScale persists across scene loads, so it is reset to normal speed here.
        Time.timeScale = 1.0f;
        InvokeRepeating("GetPlayerPosition", 5.0f, 15.0f);
    }


    /// <summary>
    /// Runs before Start, so the car is placed before the first frame; both static indexes must lie
    /// within their arrays.
    /// </summary>
    void Awake()
    {
        Levels[LevelController.LevelLoaded].gameObject.SetActive(true);
        Cars[CarController.CarSelected].transform.position = PlayerPosition[LevelController.LevelLoaded];
        // Each PlayerRotation entry is used only for its x, y and z values, read as Euler angles
        // in degrees.
        Cars[CarController.CarSelected].transform.rotation = Quaternion.Euler(PlayerRotation[LevelController.LevelLoaded].x, PlayerRotation[LevelController.LevelLoaded].y, PlayerRotation[LevelController.LevelLoaded].z);
        Player = Cars[CarController.CarSelected].transform;

    }

    // Keeps the car's pose; Start calls it 5 seconds in, then every 15.
    void GetPlayerPosition()
    {
        tempPos = Player.position;
        tempRot = Player.rotation;
    }

    public void btnPause()
    {

        ADManager.Instance.Paused();
        LevelFailed.timeflag = false;
        // A kinematic body no longer moves under physics, which holds the car still until
        // btnResume clears the flag.
        Player.GetComponent<Rigidbody>().isKinematic = true;

        PPanel.gameObject.SetActive(true);

    }
    public void btnResume()
    {
        Player.GetComponent<Rigidbody>().isKinematic = false;

        PPanel.gameObject.SetActive(false);

        LevelFailed.timeflag = true;
    }




}
