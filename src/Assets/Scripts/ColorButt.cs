/*
 * A clickable tile that carries a colors tag, exposes its Image tint as color, and forwards clicks
 * to Game.btnClick.
 */
using UnityEngine;
using UnityEngine.UI;

public enum colors : byte
{
    RED = 1,
    ORANGE = 2,
    YELLOW = 3,
    GREEN = 4,
    AZURE = 5,
    BLUE = 6
}

public class ColorButt : MonoBehaviour
{
    public colors myColor;

    public Color color
    {
        get
        {
            return GetComponent<Image>().color;
        }
        set
        {
            GetComponent<Image>().color = value;
        }
    }

    public void Click()
    {
        Game.btnClick(this);
    }

}
