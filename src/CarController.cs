/*
 * Runs a six-car selection screen. Each LoadX method shows one car model, stores its index in
 * carOnDisplay and the static CarSelected, and sets the lock image and the buttons. If the car is
 * owned, the play button shows. If it is locked, the lock image, the buy button and that car's P
 * panel show instead. Ownership lives in PlayerPrefs under one key per car, and the shared coin
 * balance lives under TotalScore. btnBuy spends from that balance, btnWatchVideo adds to it, and
 * Update shows it every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CarController : MonoBehaviour
{
    /// <summary>
    /// Car models for indexes 0 to 5; after Start or any Load method exactly one of them is active.
    /// </summary>
    public GameObject C_1;
    public GameObject C_2;
    public GameObject C_3;
    public GameObject C_4;
    public GameObject C_5;
    public GameObject C_6;
    /// <summary>
    /// Play button, shown only while the displayed car is the first car or an owned one; LockImg
    /// and btnBuyVehicle are always set to the opposite state.
    /// </summary>
    public GameObject btnNextPlay;
    public GameObject LockImg;
    public GameObject btnBuyVehicle;
    /// <summary>
    /// P panel N shows with car N only while that car is locked, except P1, which Start and
    /// LoadGreen show for the first car, which has no lock.
    /// </summary>
    public GameObject P1;
    public GameObject P2;
    public GameObject P3;
    public GameObject P4;
    public GameObject P5;
    public GameObject P6;
    /// <summary>
    /// Displays the current TotalScore, rewritten every frame by Update.
    /// </summary>
    public Text Runs;

    /// <summary>
    /// Static, so the value outlives the scene change; GamePlay.Awake uses it as an index into its
    /// Cars array, so it must stay within 0 to 5.
    /// </summary>
    public static int CarSelected = 0;
    /// <summary>
    /// Index of the car on screen, which btnBuy uses to choose price and key; it is not static, so
    /// it starts at 0 whenever this component is created.
    /// </summary>
    int carOnDisplay;
    // Use this for initialization
    void Start()
    {
        ADManager.Instance.HideBanner();

        C_1.gameObject.SetActive(true);
        C_2.gameObject.SetActive(false);
        C_3.gameObject.SetActive(false);
        C_4.gameObject.SetActive(false);
        C_5.gameObject.SetActive(false);
        C_6.gameObject.SetActive(false);

        // Resets the selection whenever the screen opens so it matches C_1, the car made visible
        // above.
        CarSelected = 0;

        LockImg.gameObject.SetActive(false);
        btnBuyVehicle.gameObject.SetActive(false);
        btnNextPlay.gameObject.SetActive(true);
        P1.gameObject.SetActive(true);
        P2.gameObject.SetActive(false);
        P3.gameObject.SetActive(false);
        P4.gameObject.SetActive(false);
        P5.gameObject.SetActive(false);
        P6.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // GetInt returns 0 for a key never written, so a new player sees 0; reading each frame
        // picks up changes made by btnBuy and btnWatchVideo without extra calls.
        Runs.text = PlayerPrefs.GetInt("TotalScore").ToString();
    }

    /// <summary>
    /// The first car has no ownership key, so this method never checks PlayerPrefs and always
    /// enables play.
    /// </summary>
    public void LoadGreen()
    {
        carOnDisplay = 0;
        C_1.gameObject.SetActive(true);
        C_2.gameObject.SetActive(false);
        C_3.gameObject.SetActive(false);
        C_4.gameObject.SetActive(false);
        C_5.gameObject.SetActive(false);
        C_6.gameObject.SetActive(false);

        LockImg.gameObject.SetActive(false);
        btnNextPlay.gameObject.SetActive(true);
        btnBuyVehicle.gameObject.SetActive(false);
        P1.gameObject.SetActive(true);
        P2.gameObject.SetActive(false);
        P3.gameObject.SetActive(false);
        P4.gameObject.SetActive(false);
        P5.gameObject.SetActive(false);
        P6.gameObject.SetActive(false);
        CarSelected = 0;
    }

    public void LoadLightG()
    {
        carOnDisplay = 1;
        C_1.gameObject.SetActive(false);
        C_2.gameObject.SetActive(true);
        C_3.gameObject.SetActive(false);
        C_4.gameObject.SetActive(false);
        C_5.gameObject.SetActive(false);
        C_6.gameObject.SetActive(false);


        // CarSelected is set even while the car is locked; what changes with ownership is only
        // which buttons and panels are visible.
        CarSelected = 1;

        // Owned only when key "unlock" holds 1, the value btnBuy stores for carOnDisplay 1; a
        // missing key reads as 0, so the car starts locked.
        if (PlayerPrefs.GetInt("unlock") == 1)
        {
            LockImg.gameObject.SetActive(false);
            btnNextPlay.gameObject.SetActive(true);
            btnBuyVehicle.gameObject.SetActive(false);
            // When owned, every P panel is hidden, including P1 left on by Start or LoadGreen.
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(false);
            P3.gameObject.SetActive(false);
            P4.gameObject.SetActive(false);
            P5.gameObject.SetActive(false);
            P6.gameObject.SetActive(false);
        }
        else
        {
            LockImg.gameObject.SetActive(true);
            btnNextPlay.gameObject.SetActive(false);
            btnBuyVehicle.gameObject.SetActive(true);
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(true);
            P3.gameObject.SetActive(false);
            P4.gameObject.SetActive(false);
            P5.gameObject.SetActive(false);
            P6.gameObject.SetActive(false);
        }
    }

    public void LoadRed()
    {
        carOnDisplay = 2;
        C_1.gameObject.SetActive(false);
        C_2.gameObject.SetActive(false);
        C_3.gameObject.SetActive(true);
        C_4.gameObject.SetActive(false);
        C_5.gameObject.SetActive(false);
        C_6.gameObject.SetActive(false);


        // Owned only when key "unlockk" holds 2, matching what btnBuy writes for carOnDisplay 2;
        // both sides must change together.
        if (PlayerPrefs.GetInt("unlockk") == 2)
        {
            LockImg.gameObject.SetActive(false);
            btnNextPlay.gameObject.SetActive(true);
            btnBuyVehicle.gameObject.SetActive(false);
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(false);
            P3.gameObject.SetActive(false);
            P4.gameObject.SetActive(false);
            P5.gameObject.SetActive(false);
            P6.gameObject.SetActive(false);
        }
        else
        {
            LockImg.gameObject.SetActive(true);
            btnNextPlay.gameObject.SetActive(false);
            btnBuyVehicle.gameObject.SetActive(true);
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(false);
            P3.gameObject.SetActive(true);
            P4.gameObject.SetActive(false);
            P5.gameObject.SetActive(false);
            P6.gameObject.SetActive(false);
        }


        // Set after the panels here, unlike LoadLightG; nothing in this method reads it, so the
        // order has no effect.
        CarSelected = 2;
    }

    public void LoadArmy()
    {
        carOnDisplay = 3;
        C_1.gameObject.SetActive(false);
        C_2.gameObject.SetActive(false);
        C_3.gameObject.SetActive(false);
        C_4.gameObject.SetActive(true);
        C_5.gameObject.SetActive(false);
        C_6.gameObject.SetActive(false);


        // Owned only when key "unlock1" holds 3, the pair btnBuy writes for carOnDisplay 3.
        if (PlayerPrefs.GetInt("unlock1") == 3)
        {
            LockImg.gameObject.SetActive(false);
            btnNextPlay.gameObject.SetActive(true);
            btnBuyVehicle.gameObject.SetActive(false);
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(false);
            P3.gameObject.SetActive(false);
            P4.gameObject.SetActive(false);
            P5.gameObject.SetActive(false);
            P6.gameObject.SetActive(false);
        }
        else
        {
            LockImg.gameObject.SetActive(true);
            btnNextPlay.gameObject.SetActive(false);
            btnBuyVehicle.gameObject.SetActive(true);
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(false);
            P3.gameObject.SetActive(false);
            P4.gameObject.SetActive(true);
            P5.gameObject.SetActive(false);
            P6.gameObject.SetActive(false);
        }

        CarSelected = 3;
    }

    public void LoadBlue()
    {
        carOnDisplay = 4;
        C_1.gameObject.SetActive(false);
        C_2.gameObject.SetActive(false);
        C_3.gameObject.SetActive(false);
        C_4.gameObject.SetActive(false);
        C_5.gameObject.SetActive(true);
        C_6.gameObject.SetActive(false);


        // Owned only when key "unlock4" holds 4, the pair btnBuy writes for carOnDisplay 4.
        if (PlayerPrefs.GetInt("unlock4") == 4)
        {
            LockImg.gameObject.SetActive(false);
            btnNextPlay.gameObject.SetActive(true);
            btnBuyVehicle.gameObject.SetActive(false);
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(false);
            P3.gameObject.SetActive(false);
            P4.gameObject.SetActive(false);
            P5.gameObject.SetActive(false);
            P6.gameObject.SetActive(false);
        }
        else
        {
            LockImg.gameObject.SetActive(true);
            btnNextPlay.gameObject.SetActive(false);
            btnBuyVehicle.gameObject.SetActive(true);
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(false);
            P3.gameObject.SetActive(false);
            P4.gameObject.SetActive(false);
            P5.gameObject.SetActive(true);
            P6.gameObject.SetActive(false);
        }

        CarSelected = 4;

    }

    public void LoadPurple()
    {
        carOnDisplay = 5;
        C_1.gameObject.SetActive(false);
        C_2.gameObject.SetActive(false);
        C_3.gameObject.SetActive(false);
        C_4.gameObject.SetActive(false);
        C_5.gameObject.SetActive(false);
        C_6.gameObject.SetActive(true);


        // Owned only when key "unlock5" holds 5, the pair btnBuy writes for carOnDisplay 5.
        if (PlayerPrefs.GetInt("unlock5") == 5)
        {
            LockImg.gameObject.SetActive(false);
            btnNextPlay.gameObject.SetActive(true);
            btnBuyVehicle.gameObject.SetActive(false);
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(false);
            P3.gameObject.SetActive(false);
            P4.gameObject.SetActive(false);
            P5.gameObject.SetActive(false);
            P6.gameObject.SetActive(false);
        }
        else
        {
            LockImg.gameObject.SetActive(true);
            btnNextPlay.gameObject.SetActive(false);
            btnBuyVehicle.gameObject.SetActive(true);
            P1.gameObject.SetActive(false);
            P2.gameObject.SetActive(false);
            P3.gameObject.SetActive(false);
            P4.gameObject.SetActive(false);
            P5.gameObject.SetActive(false);
            P6.gameObject.SetActive(true);
        }

        CarSelected = 5;
        // Writes the chosen index to the Unity console.
        print(CarSelected);

    }

    public void btnNext()
    {
        // Loads the scene named "Levels"; that name must be in the build's scene list.
        Application.LoadLevel("Levels");
    }

    public void btnBack()
    {
        // Returns to the scene named "Home" without changing CarSelected.
        Application.LoadLevel("Home");
    }

    /// <summary>
    /// The price is 1000 times carOnDisplay. With TotalScore 2500 on the red car, 2500 &gt;= 2000
    /// passes, 500 is stored back and "unlockk" becomes 2, so LoadRed later treats the car as
    /// owned. With too few points nothing changes and no message appears. Index 0 does nothing
    /// because the first car is never locked.
    /// </summary>
    public void btnBuy()
    {
        if (carOnDisplay == 0)
        {


        }

        else if (carOnDisplay == 1)
        {
            if (PlayerPrefs.GetInt("TotalScore") >= 1000)
            {
                // The new balance reaches the Runs text on the next Update, not here.
                PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") - 1000);
                LockImg.gameObject.SetActive(false);
                btnNextPlay.gameObject.SetActive(true);
                btnBuyVehicle.gameObject.SetActive(false);
                // Only this car's panel needs hiding, since LoadLightG already turned the others
                // off.
                P2.gameObject.SetActive(false);
                PlayerPrefs.SetInt("unlock", 1);
            }
        }
        
        else if (carOnDisplay == 2)
        {
            if (PlayerPrefs.GetInt("TotalScore") >= 2000)
            {
                PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") - 2000);
                LockImg.gameObject.SetActive(false);
                btnNextPlay.gameObject.SetActive(true);
                btnBuyVehicle.gameObject.SetActive(false);
                P3.gameObject.SetActive(false);
                PlayerPrefs.SetInt("unlockk", 2);
            }
        }
        else if (carOnDisplay == 3)
        {
            if (PlayerPrefs.GetInt("TotalScore") >= 3000)
            {
                PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") - 3000);
                LockImg.gameObject.SetActive(false);
                btnNextPlay.gameObject.SetActive(true);
                btnBuyVehicle.gameObject.SetActive(false);
                P4.gameObject.SetActive(false);
                PlayerPrefs.SetInt("unlock1", 3);
            }
        }
        else if (carOnDisplay == 4)
        {
            if (PlayerPrefs.GetInt("TotalScore") >= 4000)
            {
                PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") - 4000);
                LockImg.gameObject.SetActive(false);
                btnNextPlay.gameObject.SetActive(true);
                btnBuyVehicle.gameObject.SetActive(false);
                P5.gameObject.SetActive(false);
                PlayerPrefs.SetInt("unlock4", 4);
            }
        }
        else if (carOnDisplay == 5)
        {
            if (PlayerPrefs.GetInt("TotalScore") >= 5000)
            {
                PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") - 5000);
                LockImg.gameObject.SetActive(false);
                btnNextPlay.gameObject.SetActive(true);
                btnBuyVehicle.gameObject.SetActive(false);
                P6.gameObject.SetActive(false);
                PlayerPrefs.SetInt("unlock5", 5);
            }
        }

    }


    public void btnWatchVideo()
    {
        // Only a true result from RewardedVideo adds 1000 points; Update then shows the new
        // balance.
        if (ADManager.Instance.RewardedVideo())
        {
            PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") + 1000);
        }
    }
}
