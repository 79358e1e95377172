/*
 * Drives the game's scripts through the example host's Screen. Each test opens a screen, issues
 * commands as a player would (button names, touch, wait), and then checks which objects show, the
 * saved ints, static fields and the ad lines printed. The constructor resets the saved ints, the
 * loaded level, the selected car and the video flag, and it points Console at a writer owned by
 * this test. Time.timeScale, LevelFailed.timeflag and Application.levelToLoad are not reset there.
 * One test shows that opening the level screen puts timeScale back to 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, through the screens the example host builds. The engine's state is
/// static, so the tests of this one class run one at a time, each from a fresh save.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so Contains and Count see only this test's lines.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        LevelController.LevelLoaded = 0;
        CarController.CarSelected = 0;
        ADManager.Instance.videoWatched = false;
        Console.SetOut(output);
    }

    /// <summary>
    /// Finds the object whether shown or hidden, then checks that it and all its parents are
    /// active. A name with no object gives null, and reading activeInHierarchy on it throws.
    /// </summary>
    static bool Shown(Screen screen, string name) => screen[name].activeInHierarchy;

    [Fact]
    public void VehicleScreenOpensOnTheFreeFirstCar()
    {
        // Selection 4 and a shown banner are set before Open. The asserts then show that the
        // vehicle screen returns to the first car and hides the banner.
        PlayerPrefs.SetInt("TotalScore", 1234);
        ADManager.Instance.ShowBanner();
        CarController.CarSelected = 4;
        Screen screen = Screen.Open("Vehicles");
        Assert.True(Shown(screen, "C_1") && Shown(screen, "P1") && Shown(screen, "btnNextPlay"));
        Assert.False(Shown(screen, "C_2") || Shown(screen, "P2") || Shown(screen, "LockImg") || Shown(screen, "btnBuyVehicle"));
        Assert.Equal(0, CarController.CarSelected);
        Assert.False(ADManager.Instance.bannerShown);
        screen.Frame();
        // Checked after one Frame, which has run Update.
        Assert.Equal("1234", screen["Runs"].GetComponent<Text>().text);
    }

    [Fact]
    public void LevelPlacesTheChosenCarAndSamplesItsPose()
    {
        // Level index 1 with car index 2 chosen: Level2 is the only one shown, because level names
        // count from 1. The third car becomes Player at (10, 1, 0).
        CarController.CarSelected = 2;
        LevelController.LevelLoaded = 1;
        // Set slow before Open, so the check below shows that opening the level sets timeScale
        // back to 1.
        Time.timeScale = 0.5f;
        Screen screen = Screen.Open("Levels");
        Assert.Equal(new[] { "Level2" }, Enumerable.Range(1, 40).Select(i => "Level" + i).Where(name => Shown(screen, name)));
        GamePlay play = screen["GamePlay"].GetComponent<GamePlay>();
        Transform car = play.Cars[2].transform;
        Assert.Equal("Player", car.gameObject.name);
        Assert.Equal(new Vector3(10, 1, 0), car.position);
        // A 90 degree turn about y is (0, sin 45°, 0, cos 45°), so y and w are both about 0.7071.
        Assert.Equal(0.7071f, car.rotation.y, 3);
        Assert.Equal(0.7071f, car.rotation.w, 3);
        Assert.True(ADManager.Instance.bannerShown);
        Assert.Contains("ads: interstitial dropped", output.ToString());
        Assert.Equal(1f, Time.timeScale);

        // tempPos is private, so it is read by reflection. After 5 seconds it holds the start
        // pose, not the default (0, 0, 0). After 15 more seconds it holds the moved pose, so a
        // sample falls due between the fifth and the twentieth second.
        FieldInfo sample = typeof(GamePlay).GetField("tempPos", BindingFlags.Instance | BindingFlags.NonPublic);
        screen.Run("wait 5");
        Assert.Equal(new Vector3(10, 1, 0), sample.GetValue(play));
        car.position = new Vector3(7, 1, 3);
        screen.Run("wait 15");
        Assert.Equal(new Vector3(7, 1, 3), sample.GetValue(play));
    }

    /// <summary>
    /// Splitting gives one more piece than there are matches. For example, "ab ab" split on "ab"
    /// gives "", " " and "", which is 3 pieces for 2 matches.
    /// </summary>
    static int Count(string text, string line) => text.Split(line).Length - 1;

    [Fact]
    public void FinishingTheHighestLevelUnlocksAndPointsAtTheNextOnce()
    {
        // From a fresh save, where UnlockLevel and the level are both 0, the finish shows the
        // stars at once but LcPanel only later. The touch also switches off the camera, stops
        // timeflag and halves the clock.
        Screen screen = Screen.Open("Levels");
        screen.Run("touch Finish");
        Assert.True(Shown(screen, "VfxStarsThin") && !Shown(screen, "LcPanel"));
        Assert.False(screen["Camera"].GetComponent<RCC_Camera>().enabled || LevelFailed.timeflag);
        Assert.Equal(0.5f, Time.timeScale);
        // At timeScale 0.5, 2 real seconds are 1 second on the scaled clock, and the panel is up
        // by then.
        screen.Run("wait 2");
        Assert.True(screen["Player"].GetComponent<Rigidbody>().isKinematic && Shown(screen, "LcPanel") && Shown(screen, "ReviewPanel"));
        // Finishing level 0 raises UnlockLevel to 1 and points at level 1. A second finish changes
        // neither value, and the cleared ad line is printed once.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("UnlockLevel"), LevelController.LevelLoaded));
        screen.Run("touch Finish");
        screen.Run("wait 2");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("UnlockLevel"), LevelController.LevelLoaded));
        Assert.Equal(1, Count(output.ToString(), "ads: level cleared"));
    }

    [Fact]
    public void ReplayingAnOlderLevelLeavesProgressAndTheLastLevelShowsComingSoon()
    {
        // With UnlockLevel at 5, finishing level 1 moves to level 2 but leaves progress at 5.
        PlayerPrefs.SetInt("UnlockLevel", 5);
        LevelController.LevelLoaded = 1;
        Screen screen = Screen.Open("Levels");
        screen.Run("touch Finish");
        screen.Run("wait 2");
        Assert.Equal((5, 2), (PlayerPrefs.GetInt("UnlockLevel"), LevelController.LevelLoaded));
        Assert.False(Shown(screen, "ReviewPanel") || Shown(screen, "ComingSoonLevel"));

        // Index 39 is the last of the forty levels built. ComingSoonLevel shows straight after the
        // touch, with no wait.
        LevelController.LevelLoaded = 39;
        screen = Screen.Open("Levels");
        screen.Run("touch Finish");
        Assert.True(Shown(screen, "ComingSoonLevel"));
    }

    [Fact]
    public void LockedCarShowsLockBuyAndItsPriceUntilItsKeyHoldsItsValue()
    {
        Screen screen = Screen.Open("Vehicles");
        // LoadRed selects index 2, which shows C_3 and P3. Its key unlockk counts as bought only
        // at 2; at 1 the lock still shows.
        screen.Run("LoadRed");
        Assert.True(Shown(screen, "C_3") && Shown(screen, "LockImg") && Shown(screen, "btnBuyVehicle") && Shown(screen, "P3"));
        Assert.False(Shown(screen, "C_1") || Shown(screen, "btnNextPlay"));
        Assert.Equal(2, CarController.CarSelected);
        PlayerPrefs.SetInt("unlockk", 1);
        screen.Run("LoadRed");
        Assert.True(Shown(screen, "LockImg"));
        PlayerPrefs.SetInt("unlockk", 2);
        screen.Run("LoadRed");
        Assert.True(Shown(screen, "btnNextPlay"));
        Assert.False(Shown(screen, "LockImg") || Shown(screen, "btnBuyVehicle") || Shown(screen, "P3"));
    }

    [Fact]
    public void BuyingTakesThePriceOnlyWhenThePointsCoverIt()
    {
        // 3500 points minus the army car's price leave 500, so the price is 3000, and unlock1
        // records 3. Switching to green and back keeps the car open.
        PlayerPrefs.SetInt("TotalScore", 3500);
        Screen screen = Screen.Open("Vehicles");
        screen.Run("LoadArmy");
        screen.Run("btnBuy");
        Assert.Equal((500, 3), (PlayerPrefs.GetInt("TotalScore"), PlayerPrefs.GetInt("unlock1")));
        Assert.False(Shown(screen, "LockImg") || Shown(screen, "btnBuyVehicle") || Shown(screen, "P4"));
        Assert.True(Shown(screen, "btnNextPlay"));
        screen.Run("LoadGreen");
        screen.Run("LoadArmy");
        Assert.True(Shown(screen, "btnNextPlay"));

        PlayerPrefs.DeleteAll();
        // 2999 points are one short, so the buy changes neither the points nor the key.
        PlayerPrefs.SetInt("TotalScore", 2999);
        screen.Run("LoadArmy");
        screen.Run("btnBuy");
        Assert.Equal((2999, 0), (PlayerPrefs.GetInt("TotalScore"), PlayerPrefs.GetInt("unlock1")));
        Assert.True(Shown(screen, "LockImg") && Shown(screen, "P4"));
        screen.Run("LoadGreen");
        // A direct call skips the host's panel check, which would refuse btnBuy while
        // btnBuyVehicle is hidden. It shows that with green selected no points are taken.
        screen["CarController"].GetComponent<CarController>().btnBuy();
        Assert.Equal(2999, PlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void VideoPaysOnlyWhenWatched()
    {
        Screen screen = Screen.Open("Vehicles");
        // RewardedVideo answers the videoWatched flag, so the first press pays nothing and the
        // second adds 1000.
        screen.Run("btnWatchVideo");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalScore"));
        ADManager.Instance.videoWatched = true;
        screen.Run("btnWatchVideo");
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void ButtonsOpenTheLevelsAndHomeScreens()
    {
        Screen screen = Screen.Open("Vehicles");
        screen.Run("LoadRed");
        // The red car is locked, so btnNextPlay is hidden. The host refuses btnNext with a
        // message, and the next Frame stays on the vehicle screen.
        Assert.NotNull(screen.Run("btnNext"));
        Assert.Equal("Vehicles", screen.Frame().Name);
        // btnBack asks for Home, which Open builds as the vehicle screen.
        screen.Run("btnBack");
        Assert.Equal("Home", Application.levelToLoad);
        screen = screen.Frame();
        Assert.Equal("Vehicles", screen.Name);
        Assert.Null(screen.Run("btnNext"));
        screen = screen.Frame();
        Assert.Equal("Levels", screen.Name);
        screen.Run("touch Finish");
        screen.Run("wait 2");
        // btnHome passes the panel check only because the wait has shown LcPanel.
        screen.Run("btnHome");
        Assert.Equal("Home", Application.levelToLoad);
        Assert.Equal("Vehicles", screen.Frame().Name);
    }

    [Fact]
    public void PauseFreezesTheCarAndResumeUndoesIt()
    {
        Screen screen = Screen.Open("Levels");
        Rigidbody body = screen["Player"].GetComponent<Rigidbody>();
        // Pausing makes the car kinematic, shows PPanel, stops timeflag and prints the paused ad
        // line. btnResume passes the panel check only because PPanel is now shown.
        screen.Run("btnPause");
        Assert.True(body.isKinematic && Shown(screen, "PPanel") && !LevelFailed.timeflag);
        Assert.Contains("ads: game paused", output.ToString());
        screen.Run("btnResume");
        Assert.False(body.isKinematic || Shown(screen, "PPanel") || !LevelFailed.timeflag);
    }

    [Fact]
    public void EachCoinCountsOnce()
    {
        // Together the two coins and the gate trigger bring 20 up to 120. The repeated Coin1 touch
        // adds nothing, because that coin's collider is off and Touch reports nothing met.
        PlayerPrefs.SetInt("TotalScore", 20);
        Screen screen = Screen.Open("Levels");
        foreach (string coin in new[] { "Coin1", "Coin2" })
        {
            screen.Run("touch " + coin);
            Assert.False(screen[coin].GetComponent<BoxCollider>().enabled || screen[coin].GetComponent<MeshRenderer>().enabled);
            Assert.True(Shown(screen, coin + "Effect"));
        }
        screen.Run("touch Coin1");
        screen.Run("touch GateTrigger");
        Assert.Equal(120, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal("120", screen["HighScore"].GetComponent<Text>().text);
    }

    [Fact]
    public void GatesOpenOnlyAtTheGateTrigger()
    {
        Screen screen = Screen.Open("Levels");
        // These four Animator objects are made by Fill and named after the script's fields as
        // spelt there. They are off after the finish touch and on after the gate trigger.
        Animator[] gates = new[] { "animt1", "anim2", "anim3", "anim4" }.Select(name => screen[name].GetComponent<Animator>()).ToArray();
        screen.Run("touch Finish");
        Assert.All(gates, gate => Assert.False(gate.enabled));
        screen.Run("touch GateTrigger");
        Assert.All(gates, gate => Assert.True(gate.enabled));
    }

    [Fact]
    public void OnlyThePlayerBreaksTheCrate()
    {
        Screen screen = Screen.Open("Levels");
        Transform crate = screen["Crate"].transform;
        // With the tag cleared the crate ignores the touch. With Player back, the crate leaves the
        // list and a CrateBroken copy takes its position and rotation.
        screen["Player"].tag = "Untagged";
        screen.Run("touch Crate");
        Assert.NotNull(GameObject.Find("Crate"));
        screen["Player"].tag = "Player";
        screen.Run("touch Crate");
        Assert.Null(screen["Crate"]);
        Transform broken = GameObject.Find("CrateBroken(Clone)").transform;
        Assert.Equal((crate.position, crate.rotation), (broken.position, broken.rotation));
    }

    [Fact]
    public void ReviewAndComingSoonPanels()
    {
        // Finishing the last level and waiting shows both panels. Each button then passes its
        // panel check, and Later and the close button hide them.
        LevelController.LevelLoaded = 39;
        Screen screen = Screen.Open("Levels");
        screen.Run("touch Finish");
        screen.Run("wait 2");
        Assert.True(Shown(screen, "ReviewPanel") && Shown(screen, "ComingSoonLevel"));
        screen.Run("btnYesREview");
        Assert.Contains("ads: rating page opened", output.ToString());
        screen.Run("btnLater");
        screen.Run("btnClsoeCominSoonPanel");
        Assert.False(Shown(screen, "ReviewPanel") || Shown(screen, "ComingSoonLevel"));
    }

    [Fact]
    public void ResetWipesPointsAndLocksBoughtCars()
    {
        PlayerPrefs.SetInt("TotalScore", 900);
        PlayerPrefs.SetInt("unlockk", 2);
        Screen screen = Screen.Open("Vehicles");
        // Reset runs only the new History object's Start. After that the next frame shows 0
        // points, and the red car shows its lock again despite unlockk being 2.
        screen.Run("reset");
        screen.Run("LoadRed");
        screen.Frame();
        Assert.Equal("0", screen["Runs"].GetComponent<Text>().text);
        Assert.True(Shown(screen, "LockImg"));
    }
}
