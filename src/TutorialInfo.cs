/*
 * Tracks one tutorial step by ID through PREPARE, SHOWING and COMPLETE. OnShow and OnComplete fire
 * only on the forward transitions, and completion is stored in PlayerPrefs under "TuTorial_" plus
 * the ID.
 */
using UnityEngine;

public class TutorialInfo
{
    public int ID;
    private EnumTutorialState state_;

    public EnumTutorialState state {
        get => state_; 
        set {
            if (value == EnumTutorialState.SHOWING && state_ == EnumTutorialState.PREPARE) {
                OnShow?.Invoke();
            }
            else if(value == EnumTutorialState.COMPLETE && state_ == EnumTutorialState.SHOWING) {
                OnComplete?.Invoke();
                // Other transitions, including the constructor's PREPARE to COMPLETE jump, set the
                // state without callbacks or saving.
                PlayerPrefs.SetInt("TuTorial_"+ID,1);
            }
            
            state_ = value;
        }
    }
    
    public System.Action OnShow;
    public System.Action OnComplete;
    public TutorialInfo(int id)
    {
        ID = id;

        state = EnumTutorialState.PREPARE;

        if (IsComplete()) {
            state = EnumTutorialState.COMPLETE;
        }
    }

    public void Reset()
    {
        state = EnumTutorialState.PREPARE;
        PlayerPrefs.SetInt("TuTorial_"+ID,0);
    }

    public bool IsComplete()
    {
        // A missing key reads as 0, so unseen tutorials count as not complete.
        return (PlayerPrefs.GetInt("TuTorial_" + ID) == 1);
    }
}
