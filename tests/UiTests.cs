/*
 * Checks UI behaviour in the scene that SceneTest provides: the tip panel's two display modes and
 * its close callback, the demo button's Click event and the level-reached event argument.
 */
using UnityEngine;
using Xunit;

public class UiTests : SceneTest
{
    [Fact]
    public void TipPanelShowsTheTextRunsOnCloseThenHides()
    {
        TipPanel panel = GameObject.Find("CanvasPopup").transform.Find("TipPanel").GetComponent<TipPanel>();
        bool shownOnClose = false;
        // The callback records whether the panel was still active when it ran, so the later
        // assertion proves the callback fires before the panel hides.
        panel.Show("Out of moves!", () => shownOnClose = panel.gameObject.activeSelf);
        Assert.Equal("Out of moves!", panel.tipContent.text);
        Assert.True(panel.gameObject.activeSelf && panel.tipContent.gameObject.activeSelf);
        Assert.False(panel.tip.gameObject.activeSelf);
        panel.OnConfirmBtnClick();
        Assert.True(shownOnClose);
        Assert.False(panel.gameObject.activeSelf);

        // Shown without text, the panel swaps which child is visible. Resetting the flag then
        // shows that the earlier callback does not run again on this close.
        panel.Show();
        Assert.True(panel.gameObject.activeSelf && panel.tip.gameObject.activeSelf);
        Assert.False(panel.tipContent.gameObject.activeSelf);
        shownOnClose = false;
        panel.OnConfirmBtnClick();
        Assert.False(shownOnClose || panel.gameObject.activeSelf);
    }

    [Fact]
    public void DemoButtonRaisesClickWhenReleasedOverIt()
    {
        DemoButton button = GameObject.Find("DemoButton").GetComponent<DemoButton>();
        // A release with no subscriber must not throw.
        button.OnMouseUpAsButton();
        object sender = null;
        button.Click += (source, e) => sender = source;
        button.OnMouseUpAsButton();
        Assert.Same(button, sender);
    }

    [Fact]
    public void LevelReachedEventArgsCarriesTheLevel()
    {
        Assert.Equal(33, new LevelReachedEventArgs(33).Number);
    }
}
