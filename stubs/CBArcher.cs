// Stand-in for CBArcher, the game's wrapper around the Chartboost ad network: no ad service is rebuilt.
using UnityEngine;

public static class CBArcher
{
    public static void ShowImp()
    {
        Debug.Log("CBArcher: an interstitial ad is shown");
    }
}
