using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's scenes and drives them with the start's own commands.</summary>
static class Driver
{
    public static void Load(string scene, bool aim = false, bool tutorialPlayed = false)
    {
        PlayerPrefs.DeleteAll();
        if (tutorialPlayed) PlayerPrefs.SetInt("isTutorialPlayed", 1);
        TitleUIController.showIntro = true;
        TitleUIController.startGameFromHowToPlay = false;
        SoundController.isReady = false;
        GameController.appResumeEvent = null;
        UnityEngine.Random.InitState(3);
        Player.Load(scene, aim);
    }

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Assert.Null(Player.Do(c));
    }

    public static bool Said(string line) { return Engine.output.Contains(line); }
    public static int Count(string line) { return Engine.output.Count(l => l == line); }
    /// <summary>The output, with the game's fixed prefix ("A-B-") cut from each analytics event.</summary>
    public static string[] Analytics() { return Engine.output.Select(l => Regex.Replace(l, "^(android: OnGameAnalyticsEvent\\(.*, \")[^-\"]*-[^-\"]*-", "$1")).ToArray(); }

    public static T Get<T>() { return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).FirstOrDefault(); }
    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }
    public static bool Shown(string name) { return Find(name) != null; }
    public static CokeCap Cap() { return Get<CokeCap>(); }
    public static GameController Game() { return GameController.Instance; }
    public static Cube[] Cubes() { return CubeController.Instance.GetParentObject().GetComponentsInChildren<Cube>(); }

    /// <summary>Every pattern, the one for placement aside, gets these rows (see Scenes.Pattern).</summary>
    public static void Board(string rows)
    {
        foreach (var p in PatternPooler.Instance.patternSetting.patterns)
        {
            p.cubeTypes = Scenes.Pattern(p.level, 1, rows).cubeTypes;
            p.spawnItemChance = 1;
        }
    }

    /// <summary>The AR scene with a plane chosen and the board placed.</summary>
    public static void Placed(bool aim = false, bool tutorialPlayed = true)
    {
        Load("AR", aim, tutorialPlayed);
        Do("wait 1", "plane add p1 0 -1 1.7 2 2");
        if (!aim) Do("tap 540 960");
        Do("wait 0.5");
    }

    /// <summary>The plain Game scene, tutorial already played, up to the first frame of play.</summary>
    public static void Playing(string rows = "nnn nnn nnn nnn nnn nnn nnn nnn nnn nnn")
    {
        Load("Game", tutorialPlayed: true);
        Board(rows);
        Do("wait 3.6");
        Assert.IsType<CokeCapStatePlay>(Cap().GetCurrentState());
    }
}
