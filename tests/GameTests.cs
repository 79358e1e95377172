using System;
using System.IO;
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
}
