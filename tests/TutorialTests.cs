/*
 * Tests TutorialManager on the scene each test builds: which tutorial shows when, what it raises
 * above the mask, how it blocks and restores input, and what state survives a relaunch. Levels
 * come from LevelManager. The first level's tutorial appears after a frame, the others on
 * PreparePlay, and they end on a mask click or EndTutorial. Tutorial state carries over in
 * PlayerPrefs, which SceneTest deletes after each test, and Relaunch makes the manager read it
 * again. The last test drives TutorialInfo alone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : SceneTest
{
    private static EnumTutorialState State(EnumTutorialType type)
    {
        // The enum value doubles as the tutorial ID, so GetTutorialInfo takes it as an int.
        return Tutorials.GetTutorialInfo((int)type).state;
    }

    private static bool Raycaster(string path)
    {
        // The path must name an active object: GameObject.Find skips inactive ones, and a null
        // result throws here.
        return GameObject.Find(path).GetComponent<GraphicRaycaster>().enabled;
    }

    private static void Relaunch()
    {
        // Stands in for a new launch: a fresh manager object is activated, so the states the tests
        // read next are the ones restored from PlayerPrefs.
        Object.Destroy(Tutorials.gameObject);
        Scene.Tutorials().SetActive(true);
    }

    [Fact]
    public void MapTutorialsPointAtTheFirstLevelThenAtItsPlayButton()
    {
        Transform map = GameObject.Find("Map/LevelsMap").transform;
        SpriteRenderer level01 = map.Find("Levels/Level01").GetComponent<SpriteRenderer>();
        SpriteRenderer character = map.Find("Character").GetComponent<SpriteRenderer>();
        MapCamera camera = Camera.main.GetComponent<MapCamera>();
        Transform hand = Tutorials.transform.Find("Tutorial/Hand");

        // While LevelSelect shows, the hand sits on Level01, Level01 moves to the UI sorting layer
        // at order 3, and the character moves to that layer too. Map clicks and camera scrolling
        // are both off.
        Tutorials.ShowTutorial(EnumTutorialType.LevelSelect);
        Assert.Equal(level01.transform.position, hand.position);
        Assert.Equal(("UI", 3, "UI"), (level01.sortingLayerName, level01.sortingOrder, character.sortingLayerName));
        Assert.False(Raycaster("Map/LevelsMap/CanvasMap") || camera.scrollingEnabled);
        Tutorials.EndTutorial(EnumTutorialType.LevelSelect);
        // Ending LevelSelect puts Level01 back at Default order 1 and lets the map take clicks
        // again. Scrolling stays off until OpenLevel ends.
        Assert.Equal(("Default", 1, "Default"), (level01.sortingLayerName, level01.sortingOrder, character.sortingLayerName));
        Assert.True(Raycaster("Map/LevelsMap/CanvasMap"));
        Assert.False(camera.scrollingEnabled);

        Tutorials.ShowTutorial(EnumTutorialType.OpenLevel);
        // GameObject.Find succeeds only because the play clone is active while OpenLevel shows.
        // Ending it hides the clone and turns on CanvasGlobal clicks and scrolling together.
        GameObject playClone = GameObject.Find("CanvasGlobal/MenuPlay/Image/PlayClone");
        Assert.Equal(playClone.transform.position, hand.position);
        Assert.False(Raycaster("CanvasGlobal"));
        Tutorials.EndTutorial(EnumTutorialType.OpenLevel);
        Assert.False(playClone.activeSelf);
        Assert.True(Raycaster("CanvasGlobal") && camera.scrollingEnabled);
        Assert.Equal(EnumTutorialState.COMPLETE, State(EnumTutorialType.OpenLevel));
    }

    [Fact]
    public void FirstLevelShowsPlayOnACombinationThenTheStripedItem()
    {
        int raised = 0;
        // The HowToPlayTutorial callback is counted to prove it runs exactly once when the Play
        // tutorial appears.
        Tutorials.HowToPlayTutorial = () => raised++;
        Level.LoadLevel(1);
        // Nothing shows straight after LoadLevel. The Play tutorial needs one frame before it
        // appears.
        Assert.Null(Tutorials.GetShowingTutorial());
        Engine.Step(0.1f);

        Assert.Equal(EnumTutorialState.SHOWING, State(EnumTutorialType.Play));
        Assert.Equal(1, raised);
        Assert.Equal(3, Tutorials.items.Count);
        // Each of the three highlighted fruits sits at UI order 6 and takes clicks. After the
        // combination they go back to Default order 2 and stop taking clicks.
        Assert.All(Tutorials.items, item => Assert.Equal(("UI", 6, true), (item.sprRenderer.sortingLayerName, item.sprRenderer.sortingOrder, item.isCanClick)));
        Assert.Equal(new[] { new Vector3(0f, -2f, 0f), new Vector3(-1f, -3f, 0f), new Vector3(-2f, -3f, 0f) }, Tutorials.items.Select(item => item.transform.position));
        Vector3[] path = Tutorials.GetItemsPositions();
        // The hand path starts half a square right and below the first fruit: with that fruit at
        // (0, -2, 0), path[0] is (0.5, -2.5, 0). Skip(3) leaving only path[0] means the path has
        // four points, and the last returns to the start.
        Assert.Equal(Tutorials.items[0].transform.position + new Vector3(.5f, -.5f, 0f), path[0]);
        Assert.Equal(new[] { path[0] }, path.Skip(3));

        SEventSystem.Instance.Publish("on_destroy_items");
        Assert.Equal(EnumTutorialState.COMPLETE, State(EnumTutorialType.Play));
        Assert.True(Level.preTutorial);
        Assert.All(Tutorials.items, item => Assert.Equal(("Default", 2, false), (item.sprRenderer.sortingLayerName, item.sprRenderer.sortingOrder, item.isCanClick)));

        List<Item> tip = TipsManager.THIS.GetCombine();
        Tutorials.SetTipItems(tip);
        Assert.Equal(EnumTutorialState.SHOWING, State(EnumTutorialType.ItemStripped));
        // Ten frames of 0.1 s, one second in all, are enough for the tip's first fruit to turn
        // into a horizontal striped item.
        for (int frame = 0; frame < 10; frame++)
            Engine.Step(0.1f);
        Assert.Equal(ItemsTypes.HORIZONTAL_STRIPPED, tip[0].currentType);
        SEventSystem.Instance.Publish("on_destroy_items");
        Assert.Equal(EnumTutorialState.COMPLETE, State(EnumTutorialType.ItemStripped));
        // EndTutorial with no argument hides the tutorial panel itself.
        Tutorials.EndTutorial();
        Assert.False(Tutorials.tutorial.activeSelf);
    }

    [Fact]
    public void InputStaysBlockedUntilTheBoardHasACombination()
    {
        // Taken from the board before LoadLevel(1). Colour 5 breaks the three-fruit combination,
        // so the level canvas stays blocked and no tutorial shows until the colour is set back and
        // a frame runs.
        Item diagonal = TipsManager.THIS.GetCombine()[2];
        diagonal.color = 5;
        Level.LoadLevel(1);
        Engine.Step(0.1f);
        Assert.False(Raycaster("Level/Canvas"));
        Assert.Null(Tutorials.GetShowingTutorial());

        diagonal.color = 0;
        Engine.Step(0.1f);
        Assert.Equal(EnumTutorialState.SHOWING, State(EnumTutorialType.Play));
        SEventSystem.Instance.Publish("on_destroy_items");
        Assert.True(Raycaster("Level/Canvas"));
    }

    [Fact]
    public void CombinationIsThreeTouchingFruitsOfOneColour()
    {
        List<Item> combine = TipsManager.THIS.GetCombine();
        Assert.Equal(new[] { 0, 0, 0 }, combine.Select(item => item.color));
        // The third fruit's board position is its local position plus its square's: (2, 1, 0).
        Assert.Equal(new Vector3(2f, 1f, 0f), combine[2].transform.localPosition + combine[2].square.transform.localPosition);

        combine[2].color = 1;
        // Another colour, or a fruit moved one unit away, gives null rather than an empty list.
        Assert.Null(TipsManager.THIS.GetCombine());
        combine[2].color = 0;
        combine[2].transform.position += new Vector3(1f, 0f, 0f);
        Assert.Null(TipsManager.THIS.GetCombine());
    }

    [Fact]
    public void LevelTutorialsShowAtTheStartOfPlayAndAMaskClickEndsThem()
    {
        var tutorials = new[] { (2, EnumTutorialType.MoveLimit), (3, EnumTutorialType.TimeLimit), (4, EnumTutorialType.ItemIngredient),
            (6, EnumTutorialType.SquareBlock), (11, EnumTutorialType.SquareThriving), (16, EnumTutorialType.SquareSolidBlock),
            (17, EnumTutorialType.SquareWireBlock) };
        // Each pair is a level and the tutorial that level shows on PreparePlay. Each one closes
        // on one mask click, and the time scale is back at 1 afterwards.
        foreach (var (level, type) in tutorials)
        {
            Level.LoadLevel(level);
            Level.PreparePlay();
            Assert.Equal(type, (EnumTutorialType)Tutorials.GetShowingTutorial().ID);
            Assert.True(Tutorials.tutorial.activeSelf);
            Tutorials.OnClickMask();
            Assert.Equal(EnumTutorialState.COMPLETE, State(type));
            Assert.False(Tutorials.tutorial.activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }

        // The bomb canvas is taken from the level loaded last in the loop, before level 33 loads.
        Canvas bombCanvas = Level.GetItemsByType(ItemsTypes.BOMB)[0].GetComponentInChildren<Canvas>();
        Level.LoadLevel(33);
        Level.PreparePlay();
        Assert.Equal(EnumTutorialState.SHOWING, State(EnumTutorialType.ItemBombs));
        // On level 33 the first mask click completes ItemBombs and brings up ItemBombTimer, which
        // raises the bomb canvas to UI order 4. The second click completes the timer tutorial and
        // returns the canvas to Default order 3.
        Tutorials.OnClickMask();
        Assert.Equal(EnumTutorialState.COMPLETE, State(EnumTutorialType.ItemBombs));
        Assert.Equal(("UI", 4), (bombCanvas.sortingLayerName, bombCanvas.sortingOrder));
        Tutorials.OnClickMask();
        Assert.Equal(EnumTutorialState.COMPLETE, State(EnumTutorialType.ItemBombTimer));
        Assert.Equal(("Default", 3), (bombCanvas.sortingLayerName, bombCanvas.sortingOrder));
    }

    [Fact]
    public void MoveAndTimeLimitsPointAtTheLimitAndTimePausesWhileShown()
    {
        Transform limitInfo = GameObject.Find("Level/Canvas").transform.Find("Panel/Panel/LimitInfo");
        Level.LoadLevel(2);
        Level.PreparePlay();
        Assert.Contains(Level.Limit.ToString(), Tutorials.text.GetComponent<Text>().text);
        // The arrow sits 1.45 units right of the limit image. The limit panel is raised from order
        // 2 to order 5 only while the tutorial shows.
        Assert.Equal(limitInfo.Find("Image").position + new Vector3(1.45f, 0f, 0f), Tutorials.transform.Find("Tutorial/Arrow").position);
        Assert.Equal(5, limitInfo.GetComponent<Canvas>().sortingOrder);
        Tutorials.OnClickMask();
        Assert.Equal(2, limitInfo.GetComponent<Canvas>().sortingOrder);

        Level.LoadLevel(3);
        Level.PreparePlay();
        // Time.time advances by the step times timeScale, so an unchanged Time.time after a 1 s
        // step shows the scale is 0 while the time-limit tutorial shows. After the click, the same
        // step adds exactly 1.
        float time = Time.time;
        Engine.Step(1f);
        Assert.Equal(time, Time.time);
        Tutorials.OnClickMask();
        Engine.Step(1f);
        Assert.Equal(time + 1f, Time.time);
    }

    [Fact]
    public void LevelTutorialsShowOnlyOnTheirOwnLevelAndOnlyOnce()
    {
        Level.LoadLevel(3);
        // MoveLimit belongs to level 2, so on level 3 the call leaves it at PREPARE.
        Tutorials.ShowTutorial(EnumTutorialType.MoveLimit);
        Assert.Equal(EnumTutorialState.PREPARE, State(EnumTutorialType.MoveLimit));

        Level.LoadLevel(2);
        Tutorials.ShowTutorial(EnumTutorialType.MoveLimit);
        Tutorials.OnClickMask();
        // Once complete, a second show neither reopens it nor leaves anything showing.
        Tutorials.ShowTutorial(EnumTutorialType.MoveLimit);
        Assert.Equal(EnumTutorialState.COMPLETE, State(EnumTutorialType.MoveLimit));
        Assert.Null(Tutorials.GetShowingTutorial());
    }

    [Fact]
    public void TheFirstTutorialsComeBackOnlyWhileNoLevelIsComplete()
    {
        Tutorials.ShowTutorial(EnumTutorialType.LevelSelect);
        Tutorials.EndTutorial(EnumTutorialType.LevelSelect);
        // While no level is complete, showing LevelSelect again puts its state back to SHOWING
        // without opening the panel. With completeLevel at 1 it stays COMPLETE.
        Tutorials.ShowTutorial(EnumTutorialType.LevelSelect);
        Assert.Equal(EnumTutorialState.SHOWING, State(EnumTutorialType.LevelSelect));
        Assert.False(Tutorials.tutorial.activeSelf);
        Tutorials.EndTutorial(EnumTutorialType.LevelSelect);

        Archive.Instance.completeLevel = 1;
        Tutorials.ShowTutorial(EnumTutorialType.LevelSelect);
        Assert.Equal(EnumTutorialState.COMPLETE, State(EnumTutorialType.LevelSelect));
    }

    [Fact]
    public void CompletionIsRestoredButLeavingBeforeThePlayTutorialResetsTheFirstThree()
    {
        Tutorials.ShowTutorial(EnumTutorialType.LevelSelect);
        Tutorials.EndTutorial(EnumTutorialType.LevelSelect);
        Level.LoadLevel(2);
        Level.PreparePlay();
        Tutorials.OnClickMask();

        Relaunch();
        // Leaving before Play completes sends LevelSelect back to PREPARE on the next launch,
        // while a level tutorial such as MoveLimit keeps COMPLETE.
        Assert.Equal(EnumTutorialState.PREPARE, State(EnumTutorialType.LevelSelect));
        Assert.Equal(EnumTutorialState.COMPLETE, State(EnumTutorialType.MoveLimit));
        Assert.False(Tutorials.tutorial.activeSelf);

        Tutorials.ShowTutorial(EnumTutorialType.LevelSelect);
        Tutorials.EndTutorial(EnumTutorialType.LevelSelect);
        Tutorials.ShowTutorial(EnumTutorialType.Play);
        Tutorials.EndTutorial(EnumTutorialType.Play);
        // Once Play is complete, LevelSelect keeps COMPLETE across a relaunch. isAllPass is still
        // false with most tutorials not done.
        Relaunch();
        Assert.Equal(EnumTutorialState.COMPLETE, State(EnumTutorialType.LevelSelect));
        Assert.False(Tutorials.isAllPass);
    }

    [Fact]
    public void KeysResetTheLevelTutorialsShowTheBombTimerAndRestoreLives()
    {
        // Value 1 under TuTorial_1 to TuTorial_13 marks all thirteen complete before the relaunch
        // reads them.
        for (int id = 1; id <= 13; id++)
            PlayerPrefs.SetInt("TuTorial_" + id, 1);
        Relaunch();
        // The R key frame keeps IDs 1 to 4 complete and returns IDs 5 to 13 to PREPARE. Keys
        // passed to Engine.Step count for that frame only.
        Engine.Step(0.1f, KeyCode.R);
        Assert.Equal(Enumerable.Repeat(EnumTutorialState.COMPLETE, 4).Concat(Enumerable.Repeat(EnumTutorialState.PREPARE, 9)),
            Enumerable.Range(1, 13).Select(id => Tutorials.GetTutorialInfo(id).state));

        // P shows nothing until level 33 is loaded, and then brings up ItemBombTimer.
        Engine.Step(0.1f, KeyCode.P);
        Assert.Null(Tutorials.GetShowingTutorial());
        Level.LoadLevel(33);
        Engine.Step(0.1f, KeyCode.P);
        Assert.Equal(EnumTutorialType.ItemBombTimer, (EnumTutorialType)Tutorials.GetShowingTutorial().ID);
        Tutorials.OnClickMask();

        InitScript.Instance.lifes = 0;
        // The A key refills lives to the cap and saves the new count under Lifes.
        Engine.Step(0.1f, KeyCode.A);
        Assert.Equal(InitScript.Instance.CapOfLife, InitScript.Instance.lifes);
        Assert.Equal(InitScript.Instance.CapOfLife, PlayerPrefs.GetInt("Lifes"));
    }

    [Fact]
    public void FindMaxYThrivingTextAndLevel11PreTutorial()
    {
        List<Item> fruits = Level.GetItemsByType(ItemsTypes.NONE).GetRange(0, 2);
        fruits[0].transform.position = new Vector3(0f, 1f, 0f);
        fruits[1].transform.position = new Vector3(0f, 2.5f, 0f);
        // With the two fruits at y 1 and y 2.5, FindMaxY gives 4.
        Assert.Equal(4, Tutorials.FindMaxY(fruits));

        Level.LoadLevel(11);
        Assert.True(Tutorials.IsPreTutorial());
        Level.PreparePlay();
        float squareY = Level.GetSquaresByType(SquareTypes.THRIVING)[0].transform.position.y;
        Assert.True(squareY < 0f);
        // On level 11 the thriving tutorial's text sits 161 above the first thriving square's y,
        // here below 0. The pre-tutorial flag is set from LoadLevel until the mask click.
        Assert.Equal(squareY + 161f, Tutorials.text.transform.localPosition.y);
        Tutorials.OnClickMask();
        Assert.False(Tutorials.IsPreTutorial());
    }

    [Fact]
    public void TutorialInfoCallsBackAndSavesOnlyOnShowAndComplete()
    {
        TutorialInfo info = new TutorialInfo(5);
        List<string> calls = new List<string>();
        info.OnShow = () => calls.Add("show");
        info.OnComplete = () => calls.Add("complete");
        // COMPLETE set straight from PREPARE raises no callback, and the PREPARE after it leaves
        // the info not complete.
        info.state = EnumTutorialState.COMPLETE;
        info.state = EnumTutorialState.PREPARE;
        Assert.Empty(calls);
        Assert.False(info.IsComplete());

        info.state = EnumTutorialState.SHOWING;
        // A repeated SHOWING raises OnShow once. A fresh TutorialInfo with the same ID reads back
        // the saved COMPLETE, and Reset clears that saved state back to PREPARE.
        info.state = EnumTutorialState.SHOWING;
        info.state = EnumTutorialState.COMPLETE;
        Assert.Equal(new[] { "show", "complete" }, calls);
        Assert.Equal(EnumTutorialState.COMPLETE, new TutorialInfo(5).state);

        info.Reset();
        Assert.Equal(EnumTutorialState.PREPARE, new TutorialInfo(5).state);
    }
}
