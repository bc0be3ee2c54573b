/*
 * Runs a color-word reaction game as a state machine: the mode setter does each state's entry
 * work, and Update advances timers and reacts to taps for the current mode. While idle, the tile
 * colors are shuffled and a COLOR or WORD task is drawn each second. A tap starts a countdown,
 * then RUN shows one tile's color name tinted with another tile's color. Tile clicks reach the
 * static btnClick through the instance set in Awake, which decides WIN or FAIL. Each result goes
 * into per-task lists and PlayerPrefs, and calcStat turns the lists into minimum and average
 * figures for two StatPanels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    public Text titleText;
    public Text taskText;
    public Text sColor;
    public Text sWord;
    public GameObject menuPanel;

    /// <summary>
    /// Set in Awake and used by the static btnClick, so the scene is expected to hold a single
    /// Game.
    /// </summary>
    private static Game instance;

    public Image timerImage;

    /// <summary>
    /// Interval between tile shuffles for the current mode: 1 s while idle, 0.1 s during the
    /// countdown.
    /// </summary>
    private float switchTimer;


    /// <summary>
    /// Seconds left in the countdown (PREPARE) or the round (RUN); WIN derives the elapsed time
    /// from it.
    /// </summary>
    private float _backTimer;
    /// <summary>
    /// Counts down to the next shuffle in IDLE and PREPARE, and in FAIL and WIN to the moment a tap
    /// is accepted; starting at -1 makes the first idle frame shuffle at once.
    /// </summary>
    private float _btnTimer = -1;

    private ColorButt[] buttons;

    /// <summary>
    /// Round length in seconds; also the base of the failure score and the divisor for the stat bar
    /// widths.
    /// </summary>
    private float roundTime = 3;

    /// <summary>
    /// Idle entries left before CBArcher.ShowImp is called; it is reset to 3 each time that call
    /// fires.
    /// </summary>
    private int cbCounter = 3;


    /// <summary>
    /// Chosen in RUN: _bName supplies the displayed word and _bColor its ink color, always from
    /// different tiles.
    /// </summary>
    private ColorButt _bName;
    private ColorButt _bColor;
    public StatPanel wordStat;
    public StatPanel colorStat;
    /// <summary>
    /// Saved times for WORD and COLOR rounds; lastRes is the next PlayerPrefs key index.
    /// </summary>
    private List<float> wgames = new List<float>();
    private List<float> cgames = new List<float>();
    private int lastRes = 0;

    private gameMode _mode;
    private gameMode mode
    {
        get
        {
            return _mode;
        }
        // Entry work runs before _mode changes, so code inside a case still sees the previous
        // mode.
        set
        {
            switch (value)
            {
                case gameMode.IDLE:
                    switchTimer = 1f;
                    // Starting from 3, the fourth entry into IDLE drops the counter below zero and
                    // triggers ShowImp.
                    cbCounter--;
                    if (cbCounter < 0)
                    {
                        cbCounter = 3;
                        CBArcher.ShowImp();
                    }
                    break;
                case gameMode.PREPARE:
                    // Counts from 4 down to 1, so the countdown text reads 3, 2, 1 before RUN; a
                    // _btnTimer of 0 makes the first fast shuffle happen on the next frame.
                    _backTimer = 4f;
                    switchTimer = 0.1f;
                    _btnTimer = 0f;

                    break;
                case gameMode.RUN:
                    // Passing _bName as the exclusion keeps the word and its tint from coming from
                    // the same tile.
                    _bName = getRandomBut(null);
                    _bColor = getRandomBut(_bName);
                    _backTimer = roundTime;
                    taskText.text = Language.getColorName(_bName.myColor);
                    taskText.color = _bColor.color;

                    if (taskType == taskTypes.WORD)
                    {
                        titleText.text = Language.wordMeen;
                    }
                    else
                    {
                        titleText.text = Language.colorMeen;
                    }

                    break;
                case gameMode.FAIL:
                    // Taps are ignored for one second after a result, so the tap that answered
                    // cannot dismiss the result at once.
                    _btnTimer = 1f;
                    // A timeout or wrong tap is recorded as roundTime plus 0.05, e.g. 3.05 s, so
                    // it exceeds any winning time.
                    saveRes(taskType, roundTime + 0.05f);
                    titleText.text = Language.loose + calcStat(taskType);
                    break;
                case gameMode.WIN:
                    // Elapsed time is rounded to hundredths: with _backTimer 1.234, 3 - 1.234 =
                    // 1.766, times 100 rounds to 177, giving 1.77.
                    float r=(roundTime - _backTimer);
                    r=Mathf.Round(r*100)/100;
                    saveRes(taskType,r);
                    titleText.text = Language.win + calcStat(taskType);
                    _btnTimer = 1f;
                    break;
                case gameMode.PROMO:
                    titleText.text = Language.promo;
                    // Resets the counter so the idle entry that follows does not trigger ShowImp
                    // again right away.
                    cbCounter = 3;
                    CBArcher.ShowImp();
                    break;
                case gameMode.MENU:
                    menuPanel.SetActive(true);
                    break;
            }
            _mode = value;
        }
    }

    private taskTypes _taskType;

    private taskTypes taskType
    {
        get
        {
            return _taskType;
        }
        set
        {
            _taskType = value;
            // Tints both labels with a random tile's color and shows only the label for the chosen
            // task.
            sWord.color = getRandomBut(null).color;
            sColor.color = sWord.color;
            sWord.gameObject.SetActive(value == taskTypes.WORD);
            sColor.gameObject.SetActive(value == taskTypes.COLOR);
        }
    }

    private void Awake()
    {
        Debug.Log("=============info==============");
        Debug.Log(SystemInfo.deviceUniqueIdentifier);
        instance = this;
        // Only ColorButt components under this object take part; getRandomBut with an exclusion
        // needs at least two of them.
        buttons = GetComponentsInChildren<ColorButt>();
        // Russian, Belarusian and Ukrainian systems get the Russian texts; all others keep the
        // English defaults.
        if (Application.systemLanguage == SystemLanguage.Russian ||
            Application.systemLanguage == SystemLanguage.Belarusian ||
            Application.systemLanguage == SystemLanguage.Ukrainian)
        {
            Language.toRus();
        }
    }

    private void Start()
    {
        // A non-empty seed enters the loop, which reads r0, r1 and onward until a key is missing.
        string res = " ";
        while (!string.IsNullOrEmpty(res))
        {
            res = PlayerPrefs.GetString("r"+lastRes.ToString(), string.Empty);
            if (!string.IsNullOrEmpty(res))
            {
                // Entries are TYPE|time|timestamp as written by saveRes, and the type is matched
                // against the enum name.
                string[] parts = res.Split("|"[0]);
                if (parts.Length==3)
                {
                    float f;
                    // An unparsable time leaves f at 0, and the f > 0 checks then keep it out of
                    // both lists.
                    float.TryParse(parts[1], out f);
                    if (parts[0] == taskTypes.WORD.ToString() && f>0)
                    {
                        wgames.Add(f);
                    }
                    else if (parts[0] == taskTypes.COLOR.ToString() && f > 0)
                    {
                        cgames.Add(f);
                    }
                    // Only entries with three parts advance the key index.
                    lastRes++;
                }
            }
        }
        mode = gameMode.IDLE;
        // Fills both stat panels; the returned summary text is not used here.
        calcStat(taskTypes.COLOR);
    }

    private void Update()
    {
        switch (_mode)
        {
            case gameMode.IDLE:
                // While idle, the tiles reshuffle and the task is redrawn once every switchTimer
                // seconds, and the texts are rewritten every frame so a language change shows at
                // once.
                _btnTimer -= Time.deltaTime;
                titleText.text = Language.rules;
                sColor.text = Language.color;
                sWord.text = Language.word;
                if (_btnTimer < 0)
                {
                    _btnTimer = switchTimer;
                    ChangeButtons(true);
                }
                if (Input.GetMouseButtonUp(0))
                {
                    mode = gameMode.PREPARE;
                }
                break;
            case gameMode.PREPARE:
                _btnTimer -= Time.deltaTime;
                if (_btnTimer < 0)
                {
                    _btnTimer = switchTimer;
                    ChangeButtons(false);
                }
                _backTimer -= Time.deltaTime;
                // Truncation shows the whole seconds left.
                taskText.text = ((int)_backTimer).ToString();

                if (_backTimer < 1f)
                {
                    mode = gameMode.RUN;
                }
                break;
            case gameMode.RUN:
                _backTimer -= Time.deltaTime;
                // The fill grows from 0 to 1 as the round time runs out.
                timerImage.fillAmount = 1f - _backTimer / roundTime;
                if (_backTimer < 0f)
                {
                    mode = gameMode.FAIL;
                }
                break;
            case gameMode.FAIL:
                _btnTimer -= Time.deltaTime;
                if (_btnTimer < 0)
                {
                    // After the one-second delay a tap leads to PROMO, and a further tap leads
                    // back to IDLE.
                    if (Input.GetMouseButtonUp(0))
                    {

                        mode = gameMode.PROMO;
                    }
                }
                break;
            case gameMode.WIN:
                _btnTimer -= Time.deltaTime;
                if (_btnTimer < 0)
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        mode = gameMode.IDLE;
                    }
                }
                break;
            case gameMode.PROMO:
                if (Input.GetMouseButtonUp(0))
                {
                    mode = gameMode.IDLE;
                }
                break;
        }
    }

    /// <summary>
    /// Swaps each tile's colors value and tint with another random tile, so labels and colors move
    /// together; changeType also draws a new task type with even odds.
    /// </summary>
    private void ChangeButtons(bool changeType)
    {

        ColorButt _b;
        Color _c;
        colors _col;
        foreach (ColorButt b in buttons)
        {
            _b = getRandomBut(b);
            _col = _b.myColor;
            _c = _b.color;
            _b.myColor = b.myColor;
            _b.color = b.color;
            b.myColor = _col;
            b.color = _c;
        }
        if (changeType)
        {
            if (Random.value > 0.5f)
            {
                taskType = taskTypes.COLOR;
            }
            else
            {
                taskType = taskTypes.WORD;
            }
        }
    }

    private ColorButt getRandomBut(ColorButt pExButt)
    {
        ColorButt res = null;
        // Retries until a tile other than pExButt is drawn; null allows any tile, and Random.Range
        // with ints excludes buttons.Length.
        while (res == null || (pExButt != null && pExButt == res))
        {
            res = buttons [Random.Range(0, buttons.Length)];
        }
        return res;
    }

    /// <summary>
    /// Called by every tile, and taps outside RUN are ignored. A COLOR task is won by the tile that
    /// supplied the ink, a WORD task by the tile that supplied the word.
    /// </summary>
    public static void btnClick(ColorButt pButton)
    {
        if (instance.mode == gameMode.RUN)
        {
            if (instance.taskType == taskTypes.COLOR)
            {
                if (instance._bColor == pButton)
                {
                    instance.mode = gameMode.WIN;
                }
                else
                {
                    instance.mode = gameMode.FAIL;
                }
            }
            else
            {
                if (instance._bName == pButton)
                {
                    instance.mode = gameMode.WIN;
                }
                else
                {
                    instance.mode = gameMode.FAIL;
                }
            }
        }
    }

    public void toRus()
    {
        // Ignored while the reset menu is open; re-entering IDLE restarts the idle loop in the new
        // language.
        if (mode != gameMode.MENU)
        {
            Language.toRus();
            mode = gameMode.IDLE;
        }
    }
    public void toEng()
    {
        if (mode != gameMode.MENU)
        {
            Language.toEng();
            mode = gameMode.IDLE;
        }
    }

    public void ReSet()
    {
        // The reset menu opens only from IDLE, not during a round.
        if (mode == gameMode.IDLE)
        {
            mode = gameMode.MENU;
        }
    }
    public void doReset()
    {
        // Deletes every PlayerPrefs key, not only the r-indexed results, then empties the lists
        // and redraws the panels with zeros.
        PlayerPrefs.DeleteAll();
        lastRes = 0;
        wgames.Clear();
        cgames.Clear();
        calcStat(taskTypes.WORD);
        closeMenu();
    }
    public void closeMenu()
    {
        menuPanel.SetActive(false);
        // Closing the menu returns to IDLE, which also counts toward the ShowImp counter.
        mode=gameMode.IDLE;
    }

    private void saveRes(taskTypes pType,float pRes) 
    {
        if (pType == taskTypes.COLOR)
        {
            cgames.Add(pRes);
        }
        else
        {
            wgames.Add(pRes);
        }
        // Stored under key r plus lastRes, in the three-part form that Start reads back; the third
        // part is Time.time.
        string s = pType.ToString() + "|" + pRes.ToString() +"|"+ Time.time.ToString();
        PlayerPrefs.SetString("r" + lastRes.ToString(), s);
        lastRes++;
    }

    private string calcStat(taskTypes pType)
    {
        float mw = 0f;
        float avgWord = 0f;
        float mc = 0f;
        float avgColor = 0f;
        int wc = wgames.Count;
        int cc = cgames.Count;
        // Each bar lane starts 180 / roundTime wide, which is 60 for a 3 s round.
        float wordWidth=180/roundTime;
        float colorWidth = 180 / roundTime;
        foreach (float t in wgames)
        {
            // Zero marks the minimum as unset, so the first time taken replaces it.
            if (mw == 0 || mw > t)
            {
                mw = t;
            }
            avgWord += t;
        }
        if (wc > 0)
        {
            avgWord = avgWord / wc;
        }
        foreach (float t in cgames)
        {
            if (mc == 0 || mc > t)
            {
                mc = t;
            }
            avgColor += t;
        }
        if (cc > 0)
        {
            avgColor = avgColor / cc;
        }
        // The lane with the larger average keeps full size and the other is scaled by the ratio:
        // averages 2 (word) and 1 (color) give a color width of 60 * 1 / 2 = 30.
        if (avgColor > 0 && avgColor > 0)
        {
            if (avgWord > avgColor)
            {
                colorWidth = (colorWidth * avgColor) / avgWord;
            }
            else
            {
                wordWidth = (wordWidth * avgWord) / avgColor;
            }
        }
        wordStat.setValues(mw, avgWord, wordWidth);
        colorStat.setValues(mc,avgColor, colorWidth);
        // Returns the summary for pType only, e.g. "min: 1.77s. avg: 2.1s.", while both panels are
        // updated either way.
        if (pType == taskTypes.COLOR)
        {
            return "min: " + r2(mc) + "s. avg: " + r2(avgColor) + "s.";
        }
        else
        {
            return "min: " + r2(mw) + "s. avg: " + r2(avgWord) + "s.";
        }

    }
    /// <summary>
    /// Rounds to two decimals before converting, e.g. 1.766 gives 1.77.
    /// </summary>
    public static string r2(float pVal)
    {
        return (Mathf.Round(pVal * 100) / 100).ToString();
    }
}

/// <summary>
/// Game states: the mode setter holds each state's entry work and Update its per-frame work.
/// </summary>
public enum gameMode : byte
{
    IDLE,
    PREPARE,
    RUN,
    FAIL,
    WIN,
    PROMO,
    MENU
}

/// <summary>
/// The member names are written to PlayerPrefs and compared on load, so renaming them leaves saved
/// results unread.
/// </summary>
public enum taskTypes : int
{
    COLOR = 0,
    WORD = 1
}
