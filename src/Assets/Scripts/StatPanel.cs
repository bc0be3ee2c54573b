/*
 * Draws a min bar and an average bar with labels. setValues only stores targets, and Update eases
 * the shown values toward them each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatPanel : MonoBehaviour
{
    public Image iMin;
    public Image iAvg;
    public float pHeight;
    public Text tMin;
    public Text tAvg;

    private float _targetMin = 0.1f;
    private float _targetAvg = 0.1f;

    private float min
    {
        get
        {
            return _cMin;
        }
        set
        {
            // Bar height is pHeight times the value, e.g. 60 * 1.5 = 90, and the width stays 21.
            iMin.rectTransform.sizeDelta = new Vector2(21, pHeight * value);
            tMin.text = Mathf.Round(value * 100)/100 + "";
            _cMin = value;
        }
    }
    private float avg
    {
        get
        {
            return _cAvg;
        }
        set
        {
            iAvg.rectTransform.sizeDelta = new Vector2(21, pHeight * value);
            tAvg.text = Mathf.Round(value * 100) / 100 + "";
            _cAvg = value;
        }
    }
    private float _cMin = 0.1f;
    private float _cAvg = 0.1f;
    /// <summary>
    /// newHeight takes effect the next time a value setter runs.
    /// </summary>
    public void setValues(float pMin,float pAvg,float newHeight)
    {
        pHeight = newHeight;
        _targetMin = pMin;
        _targetAvg = pAvg;
    }
    // Update is called once per frame
    void Update()
    {
        float mMin = (_targetMin - _cMin);
        float mAvg = (_targetAvg - _cAvg);
		float dtime=Time.deltaTime;
        // Lerp with t = deltaTime closes about 1.6% of the gap per frame at 60 fps, and easing
        // stops once the gap is within 0.001.
        if (mMin > 0.001f || mMin < -0.001f)
        {
            min = Mathf.Lerp(min, _targetMin, dtime);
        }
        if (mAvg < -0.001f || mAvg > 0.001f)
        {
            avg = Mathf.Lerp(avg, _targetAvg, dtime);
        }
    }
}
