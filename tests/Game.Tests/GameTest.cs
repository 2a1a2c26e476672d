/*
 * Each test starts from the engine's world cleared and the menu scene loaded, as the player does,
 * and drives it with the player's commands. The analytics stand-in runs once for the whole run, on
 * a loopback port, and the game points at it before anything touches DataClient. What the game and
 * the stand-in print is kept in Log.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class GameTest
{
    public const string Row = "Canvas/MainMenu/PlayersPanel/Scroll/Names/NameInput(Clone)";
    static readonly StringWriter log = new StringWriter();
    public static readonly string ServerUrl;

    static GameTest()
    {
        ServerUrl = AnalyticsServer.Program.Start("--urls", "http://127.0.0.1:0").Urls.First();
        Environment.SetEnvironmentVariable("DATA_CLIENT_BASE_ROUTE", ServerUrl + "/api");
        Console.SetOut(TextWriter.Synchronized(log));
    }

    protected GameTest()
    {
        Host.Clear();
        Program.Start();
    }

    protected static string Log => log.ToString();

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    protected static GameObject Find(string path) => Program.Find(path);

    protected static T Find<T>(string path) => Find(path).GetComponent<T>();

    // Types each name in the empty row, as the teacher does.
    protected static void Register(params string[] names)
    {
        int registered = Find("Canvas/MainMenu/PlayersPanel/Scroll/Names").transform.childCount - 1;
        foreach (var name in names) Run($"type {Row}[{registered++}]/Input {name}");
    }
}
