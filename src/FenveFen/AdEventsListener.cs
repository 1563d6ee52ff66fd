/*
 * Keeps a per-network ready flag for each of four ad formats and rebroadcasts every change. Awake
 * lets only the first instance claim the static slot, survive scene loads and subscribe its four
 * handlers to the AdsInterop events. Each handler tags the event with its format and passes it to
 * AdEvent, which stores the flag in that format's dictionary and then raises OnAdEvent.
 * GetSrcReady and GetAdReady read the same dictionaries, so they reflect the latest event per
 * network.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0649,0067

namespace FenveFen
{
    public class AdEventsListener : MonoBehaviour
    {
        public enum EventSource
        {
            Banner,
            Interstitial,
            Rewarded,
            Native
        }
        /// <summary>
        /// Raised after the flag is stored, with network, format and availability, so a listener
        /// calling GetSrcReady inside it already sees the new value.
        /// </summary>
        public static Action<string, EventSource, bool> OnAdEvent;
        public static AdEventsListener Instance;
        /// <summary>
        /// Network name to its latest availability; one entry per network, overwritten by each
        /// later event.
        /// </summary>
        private Dictionary<string, bool> banner_ready = new Dictionary<string, bool>();
        private Dictionary<string, bool> interstitial_ready = new Dictionary<string, bool>();
        private Dictionary<string, bool> native_ready = new Dictionary<string, bool>();
        private Dictionary<string, bool> rewarded_ready = new Dictionary<string, bool>();

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
                Subscribe();
            }
            else
            {
                // A later copy removes its whole GameObject before subscribing, so each event is
                // recorded once.
                Debug.LogWarning("Not allowed multiple instances of AdEventsListener");
                Destroy(gameObject);
                return;
            }
        }

        void Subscribe()
        {
            AdsInterop.OnBannerEvent += AdsInterop_OnBannerEvent;
            AdsInterop.OnInterstitialEvent += AdsInterop_OnInterEvent;
            AdsInterop.OnNativeEvent += AdsInterop_OnNativeEvent;
            AdsInterop.OnRewardedEvent += AdsInterop_OnRewardedEvent;
        }

        void Unsubscribe()
        {
            AdsInterop.OnBannerEvent -= AdsInterop_OnBannerEvent;
            AdsInterop.OnInterstitialEvent -= AdsInterop_OnInterEvent;
            AdsInterop.OnNativeEvent -= AdsInterop_OnNativeEvent;
            AdsInterop.OnRewardedEvent -= AdsInterop_OnRewardedEvent;
        }

        private void AdsInterop_OnRewardedEvent(string net, bool available)
        {
            AdEvent(net, EventSource.Rewarded, available);
        }

        private void AdsInterop_OnNativeEvent(string net, bool available)
        {
            AdEvent(net, EventSource.Native, available);
        }

        private void AdsInterop_OnInterEvent(string net, bool available)
        {
            AdEvent(net, EventSource.Interstitial, available);
        }

        private void AdsInterop_OnBannerEvent(string net, bool available)
        {
            AdEvent(net, EventSource.Banner, available);
        }

        private void AdEvent(string net, EventSource src, bool available)
        {
            var dic = GetAdReady(src);
            // Inserts on the first event from a network and overwrites afterwards, so repeated
            // events never throw.
            if (!dic.ContainsKey(net)) dic.Add(net, available);
            else dic[net] = available;
            if (OnAdEvent != null) OnAdEvent(net, src, available);
        }

        /// <summary>
        /// True as soon as any network of the format reports available; false when nothing is
        /// stored yet or every flag is false.
        /// </summary>
        public bool GetSrcReady(EventSource src)
        {
            var dic = GetAdReady(src);
            foreach (var kv in dic)
            {
                if (kv.Value) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the stored field itself, so a caller that edits the result changes the recorded
        /// state.
        /// </summary>
        public Dictionary<string, bool> GetAdReady(EventSource src)
        {
            // Kept only for a value outside the four cases, which yields an empty map that no
            // field holds.
            var dic = new Dictionary<string, bool>();
            switch (src)
            {
                case EventSource.Banner:
                    dic = banner_ready;
                    break;
                case EventSource.Interstitial:
                    dic = interstitial_ready;
                    break;
                case EventSource.Native:
                    dic = native_ready;
                    break;
                case EventSource.Rewarded:
                    dic = rewarded_ready;
                    break;
            }
            return dic;
        }
    }
}
