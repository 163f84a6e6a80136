/*
 * Shows a popup panel with either a text message or an image tip, hiding the other one, and on
 * confirm runs the stored close callback, if any, before hiding itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipPanel : MonoBehaviour
{
    public Text titleText;
    public Text tipContent;
    public Image tip;

    private System.Action onClose_;

    public void OnConfirmBtnClick()
    {
        // Runs before Hide, while the panel is still active.
        onClose_?.Invoke();
        Hide();
    }

    public void Show(string content, System.Action onClose)
    {
        if (tipContent != null)
        {
            tipContent.text = content;
        }
        // Replaces any earlier callback, so only the latest caller's action runs on confirm.
        this.onClose_ = onClose;
        tip.gameObject.SetActive(false);
        tipContent.gameObject.SetActive(true);

        gameObject.SetActive(true);
    }

    public void Show()
    {
        // The picture tip has no follow-up action: confirm only hides it.
        this.onClose_ = null;
        tipContent.gameObject.SetActive(false);
        tip.gameObject.SetActive(true);

        gameObject.SetActive(true);

    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }


}
