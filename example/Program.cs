// The example host's program: does Unity's part (scene, frames, taps) for the game's start and prints what a player sees.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one scripted session: build the scene, start, play the book intro, tap day 1's get button,
/// list the get panel's gains, close both windows, then print the menu again along with any logged
/// exceptions. Each tap is followed by a short EngineHost.Run so the game can react before the next
/// read.
/// </summary>
class Program
{
    static void Main()
    {
        GameScene.Build();
        GameScene.AddStart();
        EngineHost.Run(0.5f);
        Console.WriteLine("Started. Open windows: " + OpenWindows());
        MainMenuPanel menu = GameScene.Find<MainMenuPanel>(UIWindowID.EN_UIWID_MAINMENU_PANEL);
        Console.WriteLine("Book intro (menu alpha " + menu.widget.alpha + ")...");
        GameScene.PlayBookIntro();
        PrintMenu(menu);

        LoginRewardPanel reward = GameScene.Find<LoginRewardPanel>(UIWindowID.EN_UIWID_LOGINREWARD_PANEL);
        PrintRewards(reward);
        // Day 1 is taken to be the grid's first child; GetChild throws if the grid is still empty.
        LoginRewardItem day1 = reward.goGrid.transform.GetChild(0).GetComponent<LoginRewardItem>();
        Console.WriteLine("> Tap day 1's get button");
        GameScene.Click(day1.btnGet);
        EngineHost.Run(0.5f);

        GetPanel get = GameScene.Find<GetPanel>(UIWindowID.EN_UIWID_GET_PANEL);
        Console.WriteLine("Open windows: " + OpenWindows());
        Console.WriteLine("Get panel gains:");
        Transform table = get.goTable.transform;
        // Each gain shown is a child of the table, and Texts reads it including its inactive
        // parts.
        for (int i = 0; i < table.childCount; i++)
        {
            GameObject go = table.GetChild(i).gameObject;
            Console.WriteLine("  " + go.name + ": " + GameScene.Texts(go));
        }
        PrintRewards(reward);

        Console.WriteLine("> Tap the get panel's close button, then the login reward panel's");
        GameScene.Click(get.btnClose);
        EngineHost.Run(0.2f);
        GameScene.Click(reward.btnClose);
        EngineHost.Run(0.2f);
        Console.WriteLine("Open windows: " + OpenWindows());
        PrintMenu(menu);
        // Only log lines that start with "Exception" are printed.
        foreach (string log in EngineHost.Logs)
        {
            if (log.StartsWith("Exception"))
                Console.WriteLine(log);
        }
    }

    static string OpenWindows()
    {
        List<string> list = new List<string>();
        // Every UIWindowID value is checked, so the list shows each window the manager reports
        // active, in enum order.
        foreach (UIWindowID id in Enum.GetValues(typeof(UIWindowID)))
        {
            if (ISingleton<UIWindowManager>.Instance().IsActiveWindow(id))
                list.Add(GameScene.PrefabName(id));
        }
        return string.Join(", ", list);
    }

    static void PrintMenu(MainMenuPanel menu)
    {
        Console.WriteLine("Main menu (alpha " + menu.widget.alpha + "): diamonds " + menu.labDiamondNum.text
            + "  power " + menu.labPowerNum.text + "  stars " + menu.labStarNum.text);
    }

    static void PrintRewards(LoginRewardPanel reward)
    {
        Console.WriteLine("Login rewards (" + reward.labTitle.text + "):");
        Transform grid = reward.goGrid.transform;
        for (int i = 0; i < grid.childCount; i++)
        {
            LoginRewardItem item = grid.GetChild(i).GetComponent<LoginRewardItem>();
            // "(can tap)" is added only while the get button is enabled.
            Console.WriteLine("  " + item.labDay.text + " " + GameScene.Texts(item.goGrid)
                + "  " + item.labBtnGet.text + (item.btnGet.isEnabled ? " (can tap)" : ""));
        }
    }
}
