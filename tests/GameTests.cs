/*
 * Runs the example scene as a player would, typing commands into it and reading the printed
 * screen, the saved results and the console output. Each test starts a fresh Scene with a chosen
 * UI language and saved results. It then asserts on the screen text, the values stored under r0,
 * r1 and so on, and how often the ad line appears in the log.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One class, so that the tests run one at a time: the scripts keep static state (Game.instance, Language).
public class GameTests
{
    private const string rules = "You think this is easy?";
    private const string ad = "an interstitial ad is shown";
    private readonly StringWriter log = new StringWriter();

    // Starts the example's scene on a system with that UI language, with these results saved before.
    private Scene Start(string uiCulture, params string[] saved)
    {
        // Captures everything written to the console, including Debug.Log and the ad stub's line,
        // so that Ads can count the ads.
        Console.SetOut(log);
        // With the invariant culture, numbers are formatted and parsed with a dot, which the
        // expected strings such as "3.05" rely on.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The stub's Application.systemLanguage reads this culture, so it chooses the language the
        // game starts in.
        CultureInfo.CurrentUICulture = new CultureInfo(uiCulture);
        Language.toEng();
        PlayerPrefs.DeleteAll();
        // Results are stored as "TYPE|seconds|…" under keys r0, r1 and so on, counting from zero.
        for (int i = 0; i < saved.Length; i++) PlayerPrefs.SetString("r" + i, saved[i]);
        return new Scene();
    }

    // Taps, waits out the countdown, and reads from the screen the task's type and the colour that it asks for.
    private static (string type, string answer) StartRound(Scene scene)
    {
        scene.Run("tap");
        // Runs 160 frames, enough to get past the countdown before the round's task is read.
        scene.Run("wait 3.2");
        string screen = scene.Screen();
        Match task = Regex.Match(screen, @"task: (\w+) \(ink: (\w+)\)");
        // For a word task the answer is the written word in lower case; for a colour task it is
        // the name of the ink.
        return screen.Contains("title: meaning of the word") ? ("WORD", task.Groups[1].Value.ToLower()) : ("COLOR", task.Groups[2].Value);
    }

    private static string Saved(int i) { return PlayerPrefs.GetString("r" + i, string.Empty); }

    private int Ads() { return Regex.Matches(log.ToString(), ad).Count; }

    [Fact]
    public void StartShowsTheRulesInTheSystemLanguageAndTheSavedResults()
    {
        Assert.Contains("title: " + rules, Start("en-US").Screen());
        Assert.Contains("title: Думаешь это так просто?", Start("ru-RU").Screen());

        Scene scene = Start("en-US", "WORD|1.5|10", "COLOR|0.5|20", "WORD|2.5|30");
        scene.Run("wait 10");
        // The word stats leave out the COLOR entry: the minimum is 1.5 and the average of 1.5 and
        // 2.5 is 2.
        Assert.Contains("word stat: min 1.5 avg 2,", scene.Screen());
        Assert.Contains("color stat: min 0.5 avg 0.5,", scene.Screen());
    }

    [Fact]
    public void TheButtonThatTheTaskAsksForWinsAndTheTimeIsSaved()
    {
        Scene scene = Start("en-US");
        (string type, string answer) = StartRound(scene);
        scene.Run(answer);

        string[] saved = Saved(0).Split('|');
        Assert.Equal(type, saved[0]);
        // The answer comes within a few 0.02 s frames after the countdown, so the time saved must
        // be small.
        Assert.InRange(float.Parse(saved[1]), 0.1f, 0.3f);
        Assert.Contains("title: Win!\n   Time: min: " + saved[1] + "s. avg: " + saved[1] + "s.", scene.Screen());
    }

    [Fact]
    public void AWrongButtonOrNoAnswerInTimeIsADefeatOf305Seconds()
    {
        foreach (bool pressWrong in new[] { true, false })
        {
            Scene scene = Start("en-US");
            (string type, string answer) = StartRound(scene);
            scene.Run(pressWrong ? Scene.colorNames.First(c => c != answer) : "wait 3");
            // Both a wrong button and the timeout are saved and shown as the same 3.05 s.
            Assert.Contains("title: defeat :( \n   Try again!\n  min: 3.05s. avg: 3.05s.", scene.Screen());
            Assert.StartsWith(type + "|3.05|", Saved(0));
        }
    }

    [Fact]
    public void AfterADefeatATapShowsThePromoAndTheAdThenTheRules()
    {
        Scene scene = Start("en-US");
        StartRound(scene);
        scene.Run("wait 3");
        // A tap right after the defeat leaves the defeat screen up and shows no ad; only a tap
        // after another second moves on.
        scene.Run("tap");
        Assert.Contains("title: defeat", scene.Screen());
        Assert.Equal(0, Ads());

        scene.Run("wait 1");
        scene.Run("tap");
        Assert.Contains("title: for the defeat", scene.Screen());
        Assert.Equal(1, Ads());
        scene.Run("tap");
        Assert.Contains("title: " + rules, scene.Screen());

        scene.Run("eng");
        scene.Run("eng");
        Assert.Equal(1, Ads());
        // Only the third language press after the promo shows a second ad; the first two show
        // none.
        scene.Run("eng");
        Assert.Equal(2, Ads());
    }

    [Fact]
    public void TheStatPanelsMoveTowardEachTypesMinAndAvg()
    {
        Scene scene = Start("en-US", "WORD|2|1", "COLOR|1|2");
        scene.Run("wait 1");
        // After one second (50 frames) the bars are partway to their targets, with heights between
        // 60 and 99.
        Assert.Matches(@"word stat: min 1\.\d+ avg 1\.\d+, bars [6-9]\d [6-9]\d\n", scene.Screen());
        scene.Run("wait 10");
        // A 2 s result gives a bar of 120 and a 1 s result a bar of 30, whichever type holds it.
        Assert.Contains("word stat: min 2 avg 2, bars 120 120\ncolor stat: min 1 avg 1, bars 30 30", scene.Screen());

        scene = Start("en-US", "WORD|1|1", "COLOR|2|2");
        scene.Run("wait 10");
        Assert.Contains("word stat: min 1 avg 1, bars 30 30\ncolor stat: min 2 avg 2, bars 120 120", scene.Screen());
    }

    [Fact]
    public void LanguageButtonsRetextTheScreenAndReturnToTheRulesButNotInTheMenu()
    {
        Scene scene = Start("en-US");
        StartRound(scene);
        scene.Run("rus");
        Assert.Matches(@"title: Думаешь это так просто\?(.|\n)*label: (Цвет|Слово)\n", scene.Screen());
        scene.Run("reset");
        scene.Run("eng");
        // While the menu is open, the language button leaves the Russian text in place.
        Assert.Contains("title: Думаешь", scene.Screen());
        Assert.Contains("menu: Сбросить\n  Статистику? [Сброс] [Нет]", scene.Screen());
        scene.Run("no");
        scene.Run("eng");
        Assert.Matches(@"title: You think(.|\n)*label: (Color|Word)\n", scene.Screen());
    }

    [Fact]
    public void ResetOpensTheMenuOnlyOnTheRulesAndYesClearsTheResults()
    {
        Scene scene = Start("en-US", "WORD|2|1");
        scene.Run("reset");
        Assert.Contains("menu: Reset\n  Statistics? [Reset] [No]", scene.Screen());
        scene.Run("no");
        Assert.DoesNotContain("menu:", scene.Screen());
        Assert.Equal("WORD|2|1", Saved(0));

        scene.Run("tap");
        scene.Run("reset");
        // During a round the reset button opens no menu.
        Assert.DoesNotContain("menu:", scene.Screen());

        scene.Run("eng");
        scene.Run("reset");
        scene.Run("yes");
        scene.Run("wait 10");
        Assert.DoesNotContain("menu:", scene.Screen());
        Assert.Equal(string.Empty, Saved(0));
        // Once the results are cleared, both values on the panel settle at zero.
        Assert.Contains("word stat: min 0 avg 0,", scene.Screen());
    }

    [Fact]
    public void AColourPressedOutsideARoundChangesNothing()
    {
        Scene scene = Start("en-US");
        scene.Run("tap");
        // The tap starts the countdown, so the colour press lands before any task exists.
        scene.Run("red");
        scene.Run("wait 1");
        Assert.Contains("title: " + rules, scene.Screen());
        Assert.Equal(string.Empty, Saved(0));
    }
}
