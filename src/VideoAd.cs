/*
 * Wraps the AnyThink rewarded-video SDK for a single placement. loadVideo creates one static
 * listener on its first call, attaches the per-network settings from addsetting, and then requests
 * an ad. showVideo replaces the listener's callbacks before each show. The listener's SDK
 * callbacks update the static IsLoaded flag and forward events to those callbacks. Because the
 * listener and flag are static, every VideoAd instance shares them. showVideo reads the listener,
 * so loadVideo must have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using AnyThinkAds.Api;
using AnyThinkAds.ThirdParty.MiniJSON;

public class VideoAd
{
    /// <summary>
    /// The single placement ID passed to every SDK call in this class.
    /// </summary>
    private static string mPlacementId_rewardvideo_all = "YOUR_REWARDED_VIDEO_PLACEMENT_ID"; //AnyThink上激励视频广告位ID
    ATRewardedVideo rewardedVideo;
    /// <summary>
    /// Set to false when a load starts or fails, and to true when the SDK reports a load. It is
    /// static, so every instance sees the same value.
    /// </summary>
    public static bool IsLoaded { get; private set; } = false;
    /// <summary>
    /// Builds the SDK init map. Each key is a setting constant turned into a string, and each value
    /// is a JSON string. The per-network entries are empty objects ("{}"). The format entries set
    /// portrait orientation, sound on, the back button not immediately active, no Unity dialogs,
    /// and a Mintegral reward with a count of 1.
    /// </summary>
    private Dictionary<string, object> addsetting()
    {
        Dictionary<string, object> extraMap = new Dictionary<string, object>();
        //AppLovin
        Dictionary<string, object> placementSetting = new Dictionary<string, object>();
        // Concatenating with "" converts the constant into the string key the map expects.
        extraMap.Add(ATConst.SDK_SETTING.AL_INIT_SETTING + "", Json.Serialize(placementSetting));
        //GoogleAdMob
        Dictionary<string, object> gmSetting = new Dictionary<string, object>();
        extraMap.Add(ATConst.SDK_SETTING.GM_INIT_SETTING + "", Json.Serialize(gmSetting));
        //Ironsource
        Dictionary<string, object> isSetting = new Dictionary<string, object>();
        extraMap.Add(ATConst.SDK_SETTING.IS_INIT_SETTING + "", Json.Serialize(isSetting));
        //TopOn
        Dictionary<string, object> tpSetting = new Dictionary<string, object>();
        extraMap.Add(ATConst.SDK_SETTING.TP_INIT_SETTING + "", Json.Serialize(tpSetting));
        //Unity
        Dictionary<string, object> unSetting = new Dictionary<string, object>();
        extraMap.Add(ATConst.SDK_SETTING.UNI_INIT_SETTING + "", Json.Serialize(unSetting));
        //Tapjoy
        Dictionary<string, object> tjSetting = new Dictionary<string, object>();
        extraMap.Add(ATConst.SDK_SETTING.TJ_INIT_SETTING + "", Json.Serialize(tjSetting));
        //VungleSetting
        Dictionary<string, object> vunSetting = new Dictionary<string, object>();
        extraMap.Add(ATConst.SDK_SETTING.VUN_INIT_SETTING + "", Json.Serialize(vunSetting));
        //Mintegral
        Dictionary<string, object> mintegralSetting = new Dictionary<string, object>();
        extraMap.Add(ATConst.SDK_SETTING.MTG_INIT_SETTING + "", Json.Serialize(mintegralSetting));
        //Baidu
        Dictionary<string, object> baiduSetting = new Dictionary<string, object>();
        extraMap.Add(ATConst.SDK_SETTING.BAIDU_INIT_SETTING + "", Json.Serialize(baiduSetting));
        //Hytise
        Dictionary<string, object> hybid = new Dictionary<string, object>();
        extraMap.Add(ATConst.SDK_SETTING.HYB_INIT_SETTING + "", Json.Serialize(hybid));
        //formatsetting
        Dictionary<string, object> formatSetting = new Dictionary<string, object>();
        formatSetting.Add("orientation", ATConst.SCREEN_ORIENTATION.SCREEN_ORIENTATION_PORTRAIT);
        formatSetting.Add("isSoundEnable", true);
        formatSetting.Add("isBackButtonImmediatelyEnable", false);
        extraMap.Add(ATConst.SDK_SETTING.ADVANVCE_INIT_SETTING + "", Json.Serialize(formatSetting));
        Dictionary<string, object> unityFormat = new Dictionary<string, object>();
        unityFormat.Add("enableConfirmationDialog", false);
        unityFormat.Add("enableResultsDialog", false);
        extraMap.Add(ATConst.SDK_SETTING.UNI_ADVANCE_SETTING + "", Json.Serialize(unityFormat));
        Dictionary<string, object> mintegralSet = new Dictionary<string, object>();
        mintegralSet.Add("requirePermission", true);
        mintegralSet.Add("orientation", ATConst.SCREEN_ORIENTATION.SCREEN_ORIENTATION_PORTRAIT);
        mintegralSet.Add("supportDeepLink", true);
        mintegralSet.Add("rewardName", "金币");
        mintegralSet.Add("rewardCount", 1);
        extraMap.Add(ATConst.SDK_SETTING.MTG_ADVANCE_SETTING + "", Json.Serialize(mintegralSet));
        return extraMap;
    }

    public void loadVideo(Action onLoaded = null, Action onLoadFail = null)
    {
        // Cleared before the request, so a pending reload never reports the previous ad as loaded.
        IsLoaded = false;

        // The listener is built and registered only once. On later calls, the onLoaded and
        // onLoadFail arguments are not stored, and the first call's callbacks stay in place.
        if (callbackListener == null)
        {
            callbackListener = new ATCallbackListener();
            callbackListener.onLoaded = onLoaded;
            callbackListener.onLoadFail = onLoadFail;
            Debug.Log("Developer init video....unitid:" + mPlacementId_rewardvideo_all);
            ATRewardedVideo.Instance.setListener(callbackListener);
            // Settings are attached before the first load request for the placement.
            ATRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_all, addsetting());
        }
       
        // These targeting parameters are sent with every load request.
        Dictionary<string, string> customMapparams = new Dictionary<string, string>();
        customMapparams.Add("age", "22");
        customMapparams.Add("sex", "lady");
        customMapparams.Add("rv", "1");
        ATRewardedVideo.Instance.loadVideoAd(mPlacementId_rewardvideo_all, customMapparams);
    }

    /// <summary>
    /// Overwrites the shared listener's callbacks on each call. The previous show's handlers are
    /// therefore replaced, not added to.
    /// </summary>
    public void showVideo(Action onComplete, Action onClose,Action onRewarded = null)
    {
        callbackListener.onComplete = onComplete;
        // After the caller's close handler runs, a new ad is requested, unless the SDK already
        // holds one. The reload passes no callbacks, so the listener's existing load handlers
        // stay.
        callbackListener.onClose = () =>
        {
            onClose?.Invoke();
            if (!isReady())
            {
                loadVideo();
            }
        };
        callbackListener.onRewarded = onRewarded;
        Debug.Log("Developer show video....");
        ATRewardedVideo.Instance.showAd(mPlacementId_rewardvideo_all);
    }

    /// <summary>
    /// Asks the SDK directly, so the answer can differ from IsLoaded.
    /// </summary>
    public bool isReady()
    {
        bool isReady = ATRewardedVideo.Instance.hasAdReady(mPlacementId_rewardvideo_all);
        
        Debug.Log("Developer isReady video...." + isReady.ToString());
        return isReady;
    }

    public void cleanad()
    {

        Debug.Log("Developer cleanad ....");
        ATRewardedVideo.Instance.cleanAd(mPlacementId_rewardvideo_all);
    }

    /// <summary>
    /// Static and null until the first loadVideo call. Every instance's showVideo writes into this
    /// one object.
    /// </summary>
    static ATCallbackListener callbackListener;

    /// <summary>
    /// Receives the SDK's rewarded-video callbacks and forwards each one to the matching Action
    /// field. A field that is null is skipped.
    /// </summary>
    private class ATCallbackListener: ATRewardedVideoListener
    {
        public Action onLoaded;
        public Action onLoadFail;
        public Action onComplete;
        public Action onClick;
        public Action onClose;
        public Action onRewarded;


        public void onRewardedVideoAdLoaded(string unitId)
        {
            Debug.Log("Developer onRewardedVideoAdLoaded------");
            // Set before onLoaded runs, so the callback sees IsLoaded as true.
            IsLoaded = true;
            if (onLoaded != null)
            {
                onLoaded();
            }
        }

        public void onRewardedVideoAdLoadFail(string unitId, string code, string message)
        {
            IsLoaded = false;
            Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
            if (onLoadFail != null)
            {
                onLoadFail();
            }
        }

        public void onRewardedVideoAdPlayStart(string unitId)
        {
            Debug.Log("Developer onRewardedVideoAdPlayStart------");
            // Sends an impression analytics event each time playback starts.
            AdjustManager.Instance.LogEvent("VedioAds_ImpressionAll");
        }

        /// <summary>
        /// Invokes onComplete first and then sends the success analytics event, so the event is
        /// sent even when onComplete is null.
        /// </summary>
        public void onRewardedVideoAdPlayEnd(string unitId)
        {
            Debug.Log("Developer onRewardedVideoAdPlayEnd------");
            if (onComplete != null)
            {
                onComplete();
            }
            AdjustManager.Instance.LogEvent("VedioAds_SuccessAll");
        }

        /// <summary>
        /// Only logs. No caller callback runs for a playback failure.
        /// </summary>
        public void onRewardedVideoAdPlayFail(string unitId, string code, string message)
        {

            Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
        }

        /// <summary>
        /// isReward is only logged. onClose runs whether or not a reward was earned.
        /// </summary>
        public void onRewardedVideoAdPlayClosed(string unitId, bool isReward)
        {
            Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward.ToString());
            if (onClose != null)
            {
                onClose();
            }
        }

        public void onRewardedVideoAdPlayClicked(string unitId)
        {
            Debug.Log("Developer onRewardVideoAdPlayClicked------");
            if (onClick != null)
            {
                onClick();
            }
        }

        /// <summary>
        /// A separate SDK signal from the end of playback. The reward callback is tied to this
        /// event, not to onRewardedVideoAdPlayEnd.
        /// </summary>
        public void onReward(string unitId)
        {
            Debug.Log("Developer onReward------");
            if (onRewarded != null)
            {
                onRewarded();
            }
        }
    }
   
}
