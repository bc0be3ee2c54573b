// The example host, the part that the Unity player does: it builds in code the scene that the editor would load,
// wired as the inspector would, starts it and runs its frames from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code and drives it from text commands. Each frame advances the stub
/// clock by a fixed step and broadcasts Update to every active script under root.
/// </summary>
public class Scene
{
    private const float frameTime = 0.02f;
    public static readonly string[] colorNames = { "red", "orange", "yellow", "green", "azure", "blue" };
    /// <summary>
    /// Kept in the same order as colorNames, so palette[i] is printed as colorNames[i]; ColorName
    /// matches a colour only if it equals an entry exactly.
    /// </summary>
    private static readonly Color[] palette = { new Color(1f, 0f, 0f), new Color(1f, 0.5f, 0f), new Color(1f, 1f, 0f), new Color(0f, 0.8f, 0f), new Color(0f, 0.7f, 1f), new Color(0f, 0f, 1f) };

    private readonly GameObject root = new GameObject();
    private readonly Game game;
    private readonly ColorButt[] buttons = new ColorButt[6];
    private readonly MenuPanel menu;
    private readonly Dictionary<string, Action> commands;

    public Scene()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = Add<ColorButt>(root);
            buttons[i].gameObject.AddComponent<Image>().color = palette[i];
            // The enum value is the index plus one, so the red button at index 0 gets (colors)1.
            buttons[i].myColor = (colors)(i + 1);
        }
        game = root.AddComponent<Game>();
        game.titleText = Add<Text>(root);
        game.taskText = Add<Text>(root);
        game.sColor = Add<Text>(root);
        game.sWord = Add<Text>(root);
        game.timerImage = Add<Image>(root);
        menu = Add<MenuPanel>(root);
        menu.text = Add<Text>(menu.gameObject);
        menu.yes = Add<Text>(menu.gameObject);
        menu.no = Add<Text>(menu.gameObject);
        // Deactivated before the broadcasts below, so the stub's GetComponentsInChildren skips the
        // menu's scripts and they get no Awake or Start here.
        menu.gameObject.SetActive(false);
        game.menuPanel = menu.gameObject;
        game.wordStat = AddStatPanel();
        game.colorStat = AddStatPanel();

        commands = new Dictionary<string, Action>
        {
            ["tap"] = () => Input.mouseButtonUp = true,
            ["rus"] = game.toRus,
            ["eng"] = game.toEng,
            ["reset"] = game.ReSet,
            ["yes"] = game.doReset,
            ["no"] = game.closeMenu
        };
        for (int i = 0; i < colorNames.Length; i++)
        {
            Color c = palette[i];
            // Looks the button up by the colour it shows now, not by the one it was built with; if
            // no button shows that colour, First throws.
            commands[colorNames[i]] = () => buttons.First(b => b.color == c).Click();
        }

        // Awake on every script runs before any Start, then one frame runs so that the first
        // screen already shows the state after one Update.
        root.BroadcastMessage("Awake");
        root.BroadcastMessage("Start");
        Frame();
    }

    private static T Add<T>(GameObject parent) where T : Component, new()
    {
        return new GameObject(parent).AddComponent<T>();
    }

    private StatPanel AddStatPanel()
    {
        StatPanel p = Add<StatPanel>(root);
        p.iMin = Add<Image>(p.gameObject);
        p.iAvg = Add<Image>(p.gameObject);
        p.tMin = Add<Text>(p.gameObject);
        p.tAvg = Add<Text>(p.gameObject);
        return p;
    }

    private void Frame()
    {
        Time.deltaTime = frameTime;
        Time.time += frameTime;
        root.BroadcastMessage("Update");
        Input.mouseButtonUp = false;
    }

    // Runs one command in a frame, and the next frame, which shows what it changed; "wait SECONDS" runs that many seconds of frames.
    public void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        Action action;
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // The frame count is seconds divided by 0.02 and rounded: "wait 3.2" runs 160 frames,
            // and "wait 0.01" rounds 0.5 down to zero frames.
            for (int i = 0; i < Mathf.Round(seconds / frameTime); i++) Frame();
        }
        else if (words.Length == 1 && commands.TryGetValue(words[0], out action))
        {
            action();
            // The first frame lets the scripts react to the action or to the tap flag, which that
            // frame then clears; the second shows what followed.
            Frame();
            Frame();
        }
        else
        {
            Debug.Log("unknown command: " + command + "\ncommands: wait SECONDS, " + string.Join(", ", commands.Keys));
        }
    }

    public string Screen()
    {
        // The label line shows the word text while its object is active, and the colour text
        // otherwise.
        string s = "title: " + Lines(game.titleText.text)
            + "\ntask: " + game.taskText.text + " (ink: " + ColorName(game.taskText.color) + "), label: " + (game.sWord.gameObject.activeSelf ? game.sWord.text : game.sColor.text)
            + "\nbuttons: " + string.Join(" ", buttons.Select(b => ColorName(b.color)))
            + "\ntimer: " + game.timerImage.fillAmount.ToString("0.00")
            + StatLine("word", game.wordStat) + StatLine("color", game.colorStat);
        if (menu.gameObject.activeSelf)
        {
            s += "\nmenu: " + Lines(menu.text.text) + " [" + menu.yes.text + "] [" + menu.no.text + "]";
        }
        return s;
    }

    private static string Lines(string text)
    {
        // Only Windows line breaks are replaced; each continuation line is indented by two spaces.
        return text.Replace("\r\n", "\n  ");
    }

    private static string ColorName(Color c)
    {
        int i = Array.IndexOf(palette, c);
        // Any colour that is not in the palette, such as the white a Graphic starts with, prints
        // as "none".
        return i < 0 ? "none" : colorNames[i];
    }

    private static string StatLine(string name, StatPanel p)
    {
        return "\n" + name + " stat: min " + p.tMin.text + " avg " + p.tAvg.text
            + ", bars " + p.iMin.rectTransform.sizeDelta.y.ToString("0") + " " + p.iAvg.rectTransform.sizeDelta.y.ToString("0");
    }
}
