// Stand-in for the rewarded-video ad SDK (AnyThinkAds.Api): no network and no video. A load makes an
// ad ready for its placement at once; a show plays that ad through the listener's callbacks.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string unitId);
        void onRewardedVideoAdLoadFail(string unitId, string code, string message);
        void onRewardedVideoAdPlayStart(string unitId);
        void onRewardedVideoAdPlayEnd(string unitId);
        void onRewardedVideoAdPlayFail(string unitId, string code, string message);
        void onRewardedVideoAdPlayClosed(string unitId, bool isReward);
        void onRewardedVideoAdPlayClicked(string unitId);
        void onReward(string unitId);
    }

    public class ATRewardedVideo
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();

        private ATRewardedVideoListener listener_;
        private readonly Dictionary<string, Dictionary<string, object>> settings_ = new Dictionary<string, Dictionary<string, object>>();
        private readonly HashSet<string> ready_ = new HashSet<string>();

        public void setListener(ATRewardedVideoListener listener)
        {
            listener_ = listener;
        }

        public void addsetting(string placementId, Dictionary<string, object> settings)
        {
            settings_[placementId] = settings;
        }

        /// <summary>
        /// The placement is marked ready and reported loaded at once, with customParams ignored and
        /// nothing fetched, while the SDK loads over the network and calls the listener later.
        /// </summary>
        public void loadVideoAd(string placementId, Dictionary<string, string> customParams)
        {
            ready_.Add(placementId);
            listener_.onRewardedVideoAdLoaded(placementId);
        }

        public bool hasAdReady(string placementId)
        {
            return ready_.Contains(placementId);
        }

        // The ad is used up: play start, play end, the reward, then closed.
        public void showAd(string placementId)
        {
            // All callbacks run before showAd returns, while the SDK plays a video and reports its
            // progress over time.
            if (!ready_.Remove(placementId))
            {
                listener_.onRewardedVideoAdPlayFail(placementId, "-1", "no ad ready for " + placementId);
                return;
            }
            listener_.onRewardedVideoAdPlayStart(placementId);
            listener_.onRewardedVideoAdPlayEnd(placementId);
            listener_.onReward(placementId);
            listener_.onRewardedVideoAdPlayClosed(placementId, true);
        }

        public void cleanAd(string placementId)
        {
            ready_.Remove(placementId);
        }
    }

    public class ATConst
    {
        public class SDK_SETTING
        {
            public const int AL_INIT_SETTING = 1;
            public const int GM_INIT_SETTING = 2;
            public const int IS_INIT_SETTING = 3;
            public const int TP_INIT_SETTING = 4;
            public const int UNI_INIT_SETTING = 5;
            public const int TJ_INIT_SETTING = 6;
            public const int VUN_INIT_SETTING = 7;
            public const int MTG_INIT_SETTING = 8;
            public const int BAIDU_INIT_SETTING = 9;
            public const int HYB_INIT_SETTING = 10;
            public const int ADVANVCE_INIT_SETTING = 11;
            public const int UNI_ADVANCE_SETTING = 12;
            public const int MTG_ADVANCE_SETTING = 13;
        }

        public class SCREEN_ORIENTATION
        {
            public const int SCREEN_ORIENTATION_PORTRAIT = 1;
        }
    }
}
