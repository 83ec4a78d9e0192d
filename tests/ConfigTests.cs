// The achievement and camera tables loaded by the game's start, and the camera sizes for the screen.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ConfigTests : GameTest
{
    // (a) the start downloads the English achievement table: rows and the event come with the download
    [Fact]
    public void StartLoadsAchievementTable()
    {
        GameScene.Build();
        List<object> senders = new List<object>();
        Messenger.AddListener<object>(o => senders.Add(o), SystemEventType.EN_CONFIG_COMPLETE);
        GameScene.AddStart();
        EngineHost.Frame();
        AchievementConfigMgr mgr = ISingleton<AchievementConfigMgr>.Instance();
        Assert.Equal("AchievementConfig_en", mgr._strAssetPath);
        Assert.Empty(mgr.GetAchievementConfig());
        EngineHost.Frame();
        Assert.Equal(new object[] { mgr }, senders);
        Dictionary<int, AchievementConfig> table = mgr.GetAchievementConfig();
        Assert.Equal("Sky High", table[43].strTitle);
        Assert.Equal(30, table[43].nDiamond);
        Assert.Equal("Defeat a boss in one round", table[45].strContent);
        Assert.Equal(50, table[45].nDiamond);
        Assert.False(table.ContainsKey(0));
    }

    // (a) other languages read the plain asset; a failed download keeps the old table and sends nothing
    [Fact]
    public void ChineseTableAndFailedDownload()
    {
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        int nEvents = 0;
        Messenger.AddListener<object>(o => nEvents++, SystemEventType.EN_CONFIG_COMPLETE);
        AchievementConfigMgr mgr = ISingleton<AchievementConfigMgr>.Instance();
        Assert.Equal("AchievementConfig", mgr._strAssetPath);
        mgr.LoadResource();
        EngineHost.Frame();
        Assert.Equal("速战速决", mgr.GetAchievementConfig()[45].strTitle);
        Assert.Equal(5, mgr.GetAchievementConfig().Count);

        mgr._strAssetPath = "NoSuchConfig";
        mgr.LoadResource();
        EngineHost.Frame();
        Assert.Equal(1, nEvents);
        Assert.Equal(5, mgr.GetAchievementConfig().Count);
        Assert.Equal(30, mgr.GetAchievementConfig()[43].nDiamond);
    }

    // (b) the start loads Data/Camera_config; an unknown name logs an error and gives null
    [Fact]
    public void StartLoadsCameraTable()
    {
        GameScene.Build();
        GameScene.AddStart();
        CameraConfig config = ISingleton<CameraConfig>.Instance();
        Assert.Null(config.GetCamreasByName("1920X1080"));
        EngineHost.Frame();
        EngineHost.Frame();
        Cameras cam = config.GetCamreasByName("1920X1080");
        Assert.Equal("1920X1080", cam.resolutionName_);
        Assert.Equal(465f, cam.sceneCameraSize_);
        Assert.Equal(320f, cam.uiCameraSize_);
        Assert.NotNull(config.GetCamreasByName("2048X1536"));

        EngineHost.Logs.Clear();
        Assert.Null(config.GetCamreasByName("100X100"));
        Assert.Contains("Error: the camreas 100X100 is error!", EngineHost.Logs);
    }

    // (c) a wide screen shrinks both cameras and registers its size; a resize is picked up within 20 frames
    [Fact]
    public void CameraSizesFollowScreen()
    {
        GameScene.Build(2436, 1125);
        CameraManager mgr = GameObject.Find("CameraManager").GetComponent<CameraManager>();
        Assert.InRange(mgr.SceneCamera.orthographicSize, 378f, 382f);
        Assert.InRange(mgr.UICamera.orthographicSize, 260f, 263f);
        Cameras wide = ISingleton<CameraConfig>.Instance().GetCamreasByName("2436X1125");
        Assert.Equal(mgr.SceneCamera.orthographicSize, wide.sceneCameraSize_);
        Assert.Equal(mgr.UICamera.orthographicSize, wide.uiCameraSize_);

        Screen.SetResolution(1136, 640, true);
        for (int i = 0; i < 20; i++)
        {
            EngineHost.Frame();
        }
        Assert.Equal(465f, mgr.SceneCamera.orthographicSize);
        Assert.Equal(320f, mgr.UICamera.orthographicSize);
        Assert.Equal(465f, ISingleton<CameraConfig>.Instance().GetCamreasByName("1136X640").sceneCameraSize_);
    }
}
