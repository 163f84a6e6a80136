/*
 * Decides when to open an interstitial test popup. Each Trigger call raises a counter. Once the
 * minimum interval has passed since the last show (or Init), the popup opens if the counter has
 * reached its threshold or the maximum interval has also run out. Showing activates a scene object
 * and calls Reset, which restarts both the counter and the clock. The one shared instance is
 * created on first Instance access.
 */
using UnityEngine;

public class InterstitialAd
{
    private static InterstitialAd s_instance;
    
    private float lastTriggerTime;
    private float triggerCounter;
    
    /// <summary>
    /// Threshold of triggers and the two intervals in seconds, compared against Time.time.
    /// </summary>
    private float triggerCount = 2;
    private float triggerIntervalMin = 30;
    private float triggerIntervalMax = 600;

    #region 单例

    public static InterstitialAd Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new InterstitialAd();
            }

            return s_instance;
        }
    }

    #endregion //单例

    public void Init()
    {
        triggerCounter = 0;
        // Without Init, lastTriggerTime stays 0, so intervals are measured from game start.
        lastTriggerTime = Time.time;
        Debug.Log("###--------- Iint "+Time.time);
        
        
    }
    
    /// <summary>
    /// 插屏触发
    /// </summary>
    public void Trigger()
    {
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
    
    /// <summary>
    /// 显示插屏
    /// </summary>
    private void ShowAd()
    {
        // Requires an active object named CanvasPopup with a child AdTest; otherwise Find returns
        // null and this line throws.
        GameObject.Find("CanvasPopup").transform.Find("AdTest").gameObject.SetActive(true);

        Reset();
    }

    private void onCloseAd()
    {
        
    }

    #region 判断是否执行插屏广告
    
    /// <summary>
    /// 检查是否出现插屏
    /// </summary>
    private bool CheckIsShowAd()
    {
        // Example with defaults after Init at 0s: a trigger at 10s fails the 30s minimum; a second
        // trigger at 40s meets the count of 2 and shows; a single trigger at 600s shows through
        // the maximum.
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
        Debug.Log("###--------- 是否达到最小触发时间 lastTriggerTime = " + lastTriggerTime + " Time.time = " + Time.time);
        return lastTriggerTime + triggerIntervalMin <= Time.time;
    }

    /// <summary>
    /// 判断是否和上一次触发的时间大于等于最大时间
    /// </summary>
    private bool CheckInMaxTriggerTime()
    {
        Debug.Log("###--------- 是否达到最大触发时间 lastTriggerTime = " + lastTriggerTime + " Time.time = " + Time.time);
        return lastTriggerTime + triggerIntervalMax <= Time.time;
    }
    
    /// <summary>
    /// 触发次数是否达到
    /// </summary>
    private bool CheckIsMeetTriggerNum()
    {
        Debug.Log("###--------- 是否达到触发次数 triggerCounter " + triggerCounter);
        return triggerCounter >= triggerCount;
    }
    
    #endregion //判断是否执行广告
}
