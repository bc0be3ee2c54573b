/*
 * Fills the reset confirmation texts from Language each time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour {
    public Text text;
    public Text yes;
    public Text no;
    void OnEnable()
    {
        text.text = Language.resetStat;
        yes.text = Language.reset;
        no.text = Language.No;
    }

}
