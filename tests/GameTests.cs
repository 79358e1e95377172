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
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        LevelController.LevelLoaded = 0;
        CarController.CarSelected = 0;
        ADManager.Instance.videoWatched = false;
        Console.SetOut(output);
    }

    static bool Shown(Screen screen, string name) => screen[name].activeInHierarchy;

    [Fact]
    public void J1_VehicleScreenOpensOnTheFreeFirstCar()
    {
        PlayerPrefs.SetInt("TotalScore", 1234);
        ADManager.Instance.ShowBanner();
        CarController.CarSelected = 4;
        Screen screen = Screen.Open("Vehicles");
        Assert.True(Shown(screen, "C_1") && Shown(screen, "P1") && Shown(screen, "btnNextPlay"));
        Assert.False(Shown(screen, "C_2") || Shown(screen, "P2") || Shown(screen, "LockImg") || Shown(screen, "btnBuyVehicle"));
        Assert.Equal(0, CarController.CarSelected);
        Assert.False(ADManager.Instance.bannerShown);
        screen.Frame();
        Assert.Equal("1234", screen["Runs"].GetComponent<Text>().text);
    }

    [Fact]
    public void J6_LevelPlacesTheChosenCarAndSamplesItsPose()
    {
        CarController.CarSelected = 2;
        LevelController.LevelLoaded = 1;
        Time.timeScale = 0.5f;
        Screen screen = Screen.Open("Levels");
        Assert.Equal(new[] { "Level2" }, Enumerable.Range(1, 40).Select(i => "Level" + i).Where(name => Shown(screen, name)));
        GamePlay play = screen["GamePlay"].GetComponent<GamePlay>();
        Transform car = play.Cars[2].transform;
        Assert.Equal("Player", car.gameObject.name);
        Assert.Equal(new Vector3(10, 1, 0), car.position);
        Assert.Equal(0.7071f, car.rotation.y, 3);
        Assert.Equal(0.7071f, car.rotation.w, 3);
        Assert.True(ADManager.Instance.bannerShown);
        Assert.Contains("ads: interstitial dropped", output.ToString());
        Assert.Equal(1f, Time.timeScale);

        FieldInfo sample = typeof(GamePlay).GetField("tempPos", BindingFlags.Instance | BindingFlags.NonPublic);
        screen.Run("wait 5");
        Assert.Equal(new Vector3(10, 1, 0), sample.GetValue(play));
        car.position = new Vector3(7, 1, 3);
        screen.Run("wait 15");
        Assert.Equal(new Vector3(7, 1, 3), sample.GetValue(play));
    }

    static int Count(string text, string line) => text.Split(line).Length - 1;

    [Fact]
    public void J11_FinishingTheHighestLevelUnlocksAndPointsAtTheNextOnce()
    {
        Screen screen = Screen.Open("Levels");
        screen.Run("touch Finish");
        Assert.True(Shown(screen, "VfxStarsThin") && !Shown(screen, "LcPanel"));
        Assert.False(screen["Camera"].GetComponent<RCC_Camera>().enabled || LevelFailed.timeflag);
        Assert.Equal(0.5f, Time.timeScale);
        screen.Run("wait 2");
        Assert.True(screen["Player"].GetComponent<Rigidbody>().isKinematic && Shown(screen, "LcPanel") && Shown(screen, "ReviewPanel"));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("UnlockLevel"), LevelController.LevelLoaded));
        screen.Run("touch Finish");
        screen.Run("wait 2");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("UnlockLevel"), LevelController.LevelLoaded));
        Assert.Equal(1, Count(output.ToString(), "ads: level cleared"));
    }

    [Fact]
    public void J11_ReplayingAnOlderLevelLeavesProgressAndTheLastLevelShowsComingSoon()
    {
        PlayerPrefs.SetInt("UnlockLevel", 5);
        LevelController.LevelLoaded = 1;
        Screen screen = Screen.Open("Levels");
        screen.Run("touch Finish");
        screen.Run("wait 2");
        Assert.Equal((5, 2), (PlayerPrefs.GetInt("UnlockLevel"), LevelController.LevelLoaded));
        Assert.False(Shown(screen, "ReviewPanel") || Shown(screen, "ComingSoonLevel"));

        LevelController.LevelLoaded = 39;
        screen = Screen.Open("Levels");
        screen.Run("touch Finish");
        Assert.True(Shown(screen, "ComingSoonLevel"));
    }
}
