/*
 * Throttles real interstitial ads from an ad SDK with the same counter-plus-two-windows rule, but
 * reads the threshold and both intervals from remote config on every check. Counting is skipped
 * entirely when interstitials are disabled or debug mode is on. Trigger increments the counter and
 * CheckIsShowAd decides. ShowAd either shows a ready ad or loads one and shows it in the load
 * callback, then calls Reset. The single instance is created lazily and takes the SDK interstitial
 * object once, in its constructor.
 */
using miretor;
using UnityEngine;


public class InterstitialAdManager
{
    private static InterstitialAdManager s_instance;
    
    private float lastTriggerTime;
    private float triggerCounter;
    
    /// <summary>
    /// Read through RedEnvelopeHelper on each access, with default 2 for key "n". The min and max
    /// intervals below use keys "f" and "m" with defaults of 50 and 120 seconds, so config changes
    /// apply at the next check.
    /// </summary>
    private float triggerCount
    {
        get
        {
            int value = Singleton<RedEnvelopeHelper>.instance.brabevoConfigGetInt("n", 2);
            Debug.Log("> 插屏广告 < 云端 n = " + value);
            return value;
        }
    }

    private float triggerIntervalMin
    {
        get
        {
            int value = Singleton<RedEnvelopeHelper>.instance.brabevoConfigGetInt("f", 50);
            Debug.Log("> 插屏广告 < 云端 f = " + value);
            return value;
        }
    }

    private float triggerIntervalMax
    {
        get
        {
            int value = Singleton<RedEnvelopeHelper>.instance.brabevoConfigGetInt("m", 120);
            Debug.Log("> 插屏广告 < 云端 m = " + value);
            return value;
        }
    }

    private Interstitial interstitial_;
    
    #region 单例

    public static InterstitialAdManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new InterstitialAdManager();
            }

            return s_instance;
        }
    }

    public InterstitialAdManager()
    {
        if (interstitial_ == null)
        {
            interstitial_ = AdSDK.interstitialAd;
        }
        
    }
    #endregion //单例

    public void Init()
    {
        triggerCounter = 0;
        lastTriggerTime = Time.time;
        
        
    }
    
    /// <summary>
    /// 插屏触发
    /// </summary>
    public void Trigger()
    {
        // Early returns leave the counter unchanged, so disabled or debug periods do not build up
        // triggers.
        if (!Singleton<RedEnvelopeHelper>.instance.enableInterstitial())
            return;
        
        
        
        if (InitScript.Instance.IsDebug)
        {
            return;
        }
        
        Debug.Log("> 插屏广告 < 触发检测");
        triggerCounter++;
        if (CheckIsShowAd())
        {
            ShowAd();
        }
        return;
    }

    public void Reset()
    {
        triggerCounter = 0;
        lastTriggerTime = Time.time;
    }

    private void InitParams()
    {
        
        
    }
    
    /// <summary>
    /// 显示插屏
    /// </summary>
    private void ShowAd()
    {
        Debug.Log("> 插屏广告 < 显示");

        // If no ad is ready, it loads first and shows only from the load callback; onCloseAd is
        // passed as the second show callback.
        if (!interstitial_.hasInterstitialAdReady()) {
            interstitial_.loadInterstitialAd(() => {
                interstitial_.showInterstitialAd(() => {
                    
                }, onCloseAd);                

            });
        }
        else {
            interstitial_.showInterstitialAd(() => {
                
            }, onCloseAd);
        }

        // Runs right away, before any async load finishes, so the counter and clock restart from
        // the show request itself.
        Reset();
    }

    private void onCloseAd()
    {
        Debug.Log("> 插屏广告 < 关闭");
    }

    #region 判断是否执行插屏广告
    
    /// <summary>
    /// 检查是否出现插屏
    /// </summary>
    private bool CheckIsShowAd()
    {
        // With defaults and Init at 0s: a trigger at 30s fails the 50s minimum; a second at 60s
        // reaches n = 2 and shows; a single trigger at 130s passes both windows and shows.
        if (CheckInMinTime())
        {
            if (CheckIsMeetTriggerNum()) return true;
            if (CheckInMaxTriggerTime()) return true;
        }
        return false;
    }

    /// <summary>
    /// 判断是否和上一次触发的时间大于等于最小时间
    /// </summary>
    private bool CheckInMinTime()
    {
        Debug.Log("> 插屏广告 < 是否达到最小触发时间 lastTriggerTime = " + lastTriggerTime + " Time.time = " + Time.time);
        return lastTriggerTime + triggerIntervalMin <= Time.time;
    }

    /// <summary>
    /// 判断是否和上一次触发的时间大于等于最大时间
    /// </summary>
    private bool CheckInMaxTriggerTime()
    {
        Debug.Log("> 插屏广告 < 是否达到最大触发时间 lastTriggerTime = " + lastTriggerTime + " Time.time = " + Time.time);
        return lastTriggerTime + triggerIntervalMax <= Time.time;
    }
    
    /// <summary>
    /// 触发次数是否达到
    /// </summary>
    private bool CheckIsMeetTriggerNum()
    {
        Debug.Log("> 插屏广告 < 是否达到触发次数 triggerCounter " + triggerCounter);
        return triggerCounter >= triggerCount;
    }
    
    #endregion //判断是否执行广告
}
