/*
 * Checks three startup pieces: the example entry point's console story of the cat, the exit
 * panel's animations and quit call, and scene switching, where each load becomes active only after
 * a host frame.
 */
using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void J01_Example_TapWalksTheCatAcrossTheFloor()
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Main's console output is captured in a StringWriter; the finally puts the original
        // writer back even if Main throws, so later tests still print to the console.
        Console.SetOut(output);
        try { Example.Main(); } finally { Console.SetOut(console); }
        Assert.Contains("Scene Bedroom: the cat stands at (0.0, -2.0), playing Idle.", output.ToString());
        Assert.Contains("playing Walking, facing right.", output.ToString());
        // The regex lets the tenths digit of the final x vary, so any stop from 4.0 to 4.9 passes.
        Assert.Matches(@"the cat is at \(4\.\d, -2\.0\), playing Idle", output.ToString());
    }

    [Fact]
    public void J02_ExitPanel_PlaysItsPanelStatesAndQuits()
    {
        var exit = Add<ExitPanel>();
        exit.Panel = Obj("Panel");
        exit.Panel.AddComponent<Animator>();
        exit.PanelIn();
        Assert.True(Playing(exit.Panel, "movein"));
        exit.QuitPanel();
        Assert.True(Playing(exit.Panel, "moveout"));
        exit.ExitApp();
        Assert.Contains("Application.Quit", Host.Output);
    }

    [Fact]
    public void J03_SwitchSceneOld_EachLoadMakesTheNamedSceneActive()
    {
        var switcher = Add<SwitchSceneOld>();
        switcher.LoadLevel("Bedroom");
        Assert.Equal("", Host.ActiveScene);
        Host.Frame();
        Assert.Equal("Bedroom", Host.ActiveScene);
        Assert.True(switcher == null);
        Add<SwitchSceneOld>().LoadLevelWithLoadingScreen("Kitchen");
        Host.Frame();
        Assert.Equal("Kitchen", Host.ActiveScene);
        Add<SwitchSceneOld>().LoadLevelWithLoadingScreenAndAd("Bathroom");
        Host.Frame();
        Assert.Equal("Bathroom", Host.ActiveScene);
    }
}
