// Stand-in for the Audience Network SDK (AudienceNetwork), an ad service that is not rebuilt:
// loads fill a frame later, and showing a loaded interstitial closes it again in a later frame.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50
    }

    public class AdView
    {
        public Action<string> adViewDidFailWithError;

        public AdView(string placementId, AdSize size)
        {
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
        }
    }

    public class InterstitialAd
    {
        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action interstitialAdDidClose;
        private readonly AdState state = new AdState();

        public InterstitialAd(string placementId)
        {
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            state.Load(() => InterstitialAdDidLoad?.Invoke());
        }

        public bool Show()
        {
            return state.Show(() => interstitialAdDidClose?.Invoke());
        }

        public void Dispose()
        {
            state.Release();
        }
    }
}
