// Stand-in for the ad service: rewarded videos that "play" a few seconds of game time and
// interstitials that are only logged.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public enum AdsVideoEndError
    {
        None,
        Failed
    }

    /// <summary>
    /// Whether a rewarded video is loaded; off to try the "could not load" branches.
    /// </summary>
    public bool videoLoaded = true;

    private readonly List<Action<bool>> availableCallbacks = new List<Action<bool>>();

    public void RegisterAdsAvailableCallback(Action<bool> callback)
    {
        availableCallbacks.Add(callback);
    }

    public void UnRegisterAdsAvailableCallback(Action<bool> callback)
    {
        availableCallbacks.Remove(callback);
    }

    public bool IsVideoAvaiable()
    {
        return videoLoaded;
    }

    public bool ShowVideo(Action<AdsVideoEndError> onEnd)
    {
        if (!videoLoaded)
        {
            return false;
        }
        StartCoroutine(PlayVideo(onEnd));
        return true;
    }

    private IEnumerator PlayVideo(Action<AdsVideoEndError> onEnd)
    {
        Debug.Log("[Ads] video");
        yield return new WaitForSeconds(3f);
        onEnd(AdsVideoEndError.None);
        foreach (var callback in availableCallbacks.ToArray())
        {
            callback(videoLoaded);
        }
    }

    public bool ShowInterstitial()
    {
        Debug.Log("[Ads] interstitial");
        return true;
    }
}
