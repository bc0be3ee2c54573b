// Stand-in for Unity's UI (UnityEngine.UI): the fields that the game's scripts use; the host prints them.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
        /// <summary>
        /// Unity's is a read-only property on Graphic.
        /// </summary>
        public RectTransform rectTransform = new RectTransform();
    }
}
