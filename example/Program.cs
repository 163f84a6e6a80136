/*
 * Drives the game's scripts through one scripted session and prints what each step leaves behind.
 * Main builds the scene once, keeps the tutorial manager in a static field that States and Showing
 * read, and reassigns it each time the tutorial object is destroyed and rebuilt. The sections run
 * in a fixed order because later ones rely on what earlier ones leave behind: PlayerPrefs keys,
 * the level loaded last, Time.time and the current manager. Title and Print only format console
 * lines, and Print leaves out the colon when the value is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using miretor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part for the game's scripts (builds the scene, sends Unity's
/// messages, steps frames, presses keys and clicks) and makes the calls that the rest of the game
/// would make, once for each feature, in the order a player meets them.
/// </summary>
public static class Program
{
    /// <summary>
    /// The manager Main assigned last. It is reassigned after each Destroy and rebuild, so the
    /// helpers never read a destroyed one.
    /// </summary>
    private static TutorialManager tutorials;

    public static void Main()
    {
        // UTF-8 without a byte-order mark, so the Chinese plaintext in section 11 prints as text
        // and no BOM comes first on the console.
        Console.OutputEncoding = new System.Text.UTF8Encoding(false);
        // Build activates every root, so the Awake methods of LevelManager, TipsManager and
        // InitScript have set their statics before anything below reads them.
        Scene.Build();
        tutorials = TutorialManager.Instance;
        LevelManager level = LevelManager.THIS;
        Text text = tutorials.text.GetComponent<Text>();
        // These lookups use the paths Scene creates. A renamed object there makes Find return null
        // here.
        Transform map = GameObject.Find("Map/LevelsMap").transform;
        SpriteRenderer level01 = map.Find("Levels/Level01").GetComponent<SpriteRenderer>();
        Transform hand = tutorials.transform.Find("Tutorial/Hand");

        Title("1. Map tutorials");
        tutorials.ShowTutorial(EnumTutorialType.LevelSelect);
        Print("LevelSelect", States() + " | " + text.text + " | hand at " + hand.position);
        Print("map", MapState(map, level01));
        tutorials.EndTutorial(EnumTutorialType.LevelSelect);
        // MapState is read again after EndTutorial, so sorting, the map raycaster and scrolling
        // can be compared before and after.
        Print("LevelSelect ended", States() + " | " + MapState(map, level01));
        tutorials.ShowTutorial(EnumTutorialType.OpenLevel);
        // PlayClone starts inactive, and GameObject.Find skips inactive objects, so it is reached
        // through the active CanvasGlobal's transform.
        Transform playClone = GameObject.Find("CanvasGlobal").transform.Find("MenuPlay/Image/PlayClone");
        Print("OpenLevel", States() + " | " + text.text + " | PlayClone shown " + playClone.gameObject.activeSelf +
            ", hand at " + hand.position + ", CanvasGlobal raycaster " + Raycaster("CanvasGlobal"));
        tutorials.EndTutorial(EnumTutorialType.OpenLevel);
        Print("OpenLevel ended", States() + " | PlayClone shown " + playClone.gameObject.activeSelf + ", CanvasGlobal raycaster " +
            Raycaster("CanvasGlobal") + ", map scrolling " + Camera.main.GetComponent<MapCamera>().scrollingEnabled);

        Title("4. Progress: the player leaves before the first level, and comes back");
        // Leaving before level 1. The next print reads the TuTorial_1 and TuTorial_2 keys to show
        // which completions outlived the object.
        UnityEngine.Object.Destroy(tutorials.gameObject);
        Print("saved completions after leaving", "1:" + PlayerPrefs.GetInt("TuTorial_1") + " 2:" + PlayerPrefs.GetInt("TuTorial_2"));
        // Scene.Tutorials makes a fresh inactive object with its fields set, and activating it
        // runs its Awake and OnEnable. Instance is read again afterwards instead of reusing the
        // old reference.
        Scene.Tutorials().SetActive(true);
        tutorials = TutorialManager.Instance;
        // The old Text belonged to the destroyed object, so it is fetched again from the new
        // manager.
        text = tutorials.text.GetComponent<Text>();
        Print("new TutorialManager", States());

        Title("2. First level");
        // The callback is set before LoadLevel so that it is in place if loading level 1 starts
        // the how-to-play tutorial.
        tutorials.HowToPlayTutorial = () => Print("hand path", string.Join(" ", tutorials.GetItemsPositions()));
        level.LoadLevel(1);
        Print("level loaded", States() + " | pre-tutorial " + tutorials.IsPreTutorial());
        Engine.Step(0.1f);
        Print("Play", States() + " | " + text.text);
        foreach (Item item in tutorials.items)
            Print("  fruit", item.transform.position + " layer " + item.sprRenderer.sortingLayerName + " order " +
                item.sprRenderer.sortingOrder + ", clickable " + item.isCanClick);
        Print("FindMaxY of the fruits", tutorials.FindMaxY(tutorials.items));
        // Publish runs whatever handlers are subscribed to this name. With none it does nothing,
        // and the state print after it shows the effect.
        SEventSystem.Instance.Publish("on_destroy_items");
        Print("fruits cleared", States() + " | level raycaster " + Raycaster("Level/Canvas"));
        // GetCombine returns null when no group of three exists. Scene's board has plain color-0
        // fruits at cells (0,0), (1,0) and (2,1): the first two are 1 apart and the last two 1
        // apart on both axes, under the 1.5 limit, so the group has 3 items and tip is not null.
        List<Item> tip = TipsManager.THIS.GetCombine();
        tutorials.SetTipItems(tip);
        Print("ItemStripped", States() + " | " + text.text + " | tip item " + tip[0].currentType);
        // Steps until the tip item stops being NONE, up to 20 steps of 0.1 s. Because &&
        // short-circuits, frames counts the steps taken when the type changes; on a timeout it
        // ends at 21 after 20 steps.
        int frames = 0;
        while (tip[0].currentType == ItemsTypes.NONE && frames++ < 20)
            Engine.Step(0.1f);
        Print("the flower flew " + frames + " frames", "tip item " + tip[0].currentType);
        SEventSystem.Instance.Publish("on_destroy_items");
        tutorials.EndTutorial();
        Print("fruits cleared", States() + " | tutorial shown " + tutorials.tutorial.activeSelf);
        // The setter writes the CompleteLevel key in PlayerPrefs, which later reads see.
        Archive.Instance.completeLevel = 1;
        // firstLaunch was fixed in InitScript's Awake, from the Launched key, when the scene was
        // built.
        Print("level 1 complete; first launch", InitScript.firstLaunch + ", all passed " + tutorials.isAllPass);
        SEventSystem.Instance.Publish("on_destroy_items");
        // The Time.time printed here is the reference point for the trigger times printed in
        // section 5.
        Print("fruits cleared on level 1 again", "the interstitial pacing starts at " + Time.time + " s");

        Title("3. Level tutorials at the start of play");
        // Each level is loaded, started, has its mask clicked and is started again, so the first
        // and second start can be compared.
        int[] levels = { 2, 3, 4, 6, 11, 16, 17, 33 };
        foreach (int number in levels)
        {
            Transform arrow = tutorials.transform.Find("Tutorial/Arrow");
            level.LoadLevel(number);
            Print("level " + number, "pre-tutorial " + tutorials.IsPreTutorial());
            // PreparePlay raises OnPreparePlay and then OnCompleteInitBomb, the two points where
            // tutorial code can react to the start of play.
            level.PreparePlay();
            Print("  shown", Showing() + " | " + text.text.Replace("\n", " ") + " | text at " + tutorials.text.transform.localPosition +
                ", timeScale " + Time.timeScale);
            // The arrow is only timed when it is visible. ArrowTutorial uses speed 2 on unscaled
            // time, so if the step advances unscaled time by 0.25 s, PingPong(0.5, 1) = 0.5 puts
            // it halfway to its target.
            if (arrow.gameObject.activeInHierarchy)
            {
                Vector3 start = arrow.position;
                Engine.Step(0.25f);
                Print("  arrow", "from " + start + " to " + arrow.position + " in 0.25 s");
            }
            tutorials.OnClickMask();
            // Level 33 gets a second mask click. The print between the two clicks shows what the
            // first one left.
            if (number == 33)
            {
                Print("  mask clicked", Showing() + " | " + text.text);
                tutorials.OnClickMask();
            }
            Print("  mask clicked", Showing() + " | timeScale " + Time.timeScale + ", pre-tutorial " + tutorials.IsPreTutorial());
            level.PreparePlay();
            Print("  played again", Showing());
        }

        Title("4. Progress: the player leaves and comes back");
        UnityEngine.Object.Destroy(tutorials.gameObject);
        Scene.Tutorials().SetActive(true);
        tutorials = TutorialManager.Instance;
        Print("restored", States() + " | tutorial shown " + tutorials.tutorial.activeSelf);
        // The keys go to whatever script reads input during that step. The prints show their
        // effect on states, the showing tutorial and lives.
        Engine.Step(0.1f, KeyCode.R);
        Print("key R", States());
        Engine.Step(0.1f, KeyCode.P);
        Print("key P on level 33", "showing " + Showing());
        tutorials.OnClickMask();
        // One life against InitScript's CapOfLife of 5, so any restore by key A shows in the
        // print.
        InitScript.Instance.lifes = 1;
        Engine.Step(0.1f, KeyCode.A);
        Print("key A", "lives " + InitScript.Instance.lifes + " of " + InitScript.Instance.CapOfLife);
        // ID 3 is both HowToPlay and Play in EnumTutorialType.
        Print("queries", "GetTutorialInfo(3) " + tutorials.GetTutorialInfo(3).state + ", all passed " + tutorials.isAllPass);

        Title("5. Interstitial pacing (fallbacks n 2, f 50, m 120)");
        // Each step comes before its trigger, so the printed Time.time marks when each trigger
        // happens, 20 s, 40 s, 60 s and 180 s after section 5 starts.
        foreach (float seconds in new[] { 20f, 20f, 20f, 120f })
        {
            Engine.Step(seconds);
            Print("trigger at " + Time.time + " s");
            InterstitialAdManager.Instance.Trigger();
        }
        // Interstitials are turned off for one trigger and then back on, and IsDebug is reset
        // afterwards, so later sections run with the normal settings.
        Singleton<RedEnvelopeHelper>.instance.SetConfig("interstitial", 0);
        Print("trigger with interstitials off");
        InterstitialAdManager.Instance.Trigger();
        Singleton<RedEnvelopeHelper>.instance.SetConfig("interstitial", 1);
        InitScript.Instance.IsDebug = true;
        Print("trigger in debug");
        InterstitialAdManager.Instance.Trigger();
        InitScript.Instance.IsDebug = false;

        Title("6. Test interstitial (2, 30, 600)");
        // AdTest starts inactive and is reached through CanvasPopup's transform. Its activeSelf is
        // what the prints report.
        GameObject adTest = GameObject.Find("CanvasPopup").transform.Find("AdTest").gameObject;
        // Init is called before the first Trigger.
        InterstitialAd.Instance.Init();
        InterstitialAd.Instance.Trigger();
        Print("first trigger, AdTest shown", adTest.activeSelf);
        Engine.Step(30f);
        InterstitialAd.Instance.Trigger();
        Print("second trigger 30 s later, AdTest shown", adTest.activeSelf);

        Title("7. Rewarded video");
        VideoAd video = new VideoAd();
        video.loadVideo(() => Print("loaded", VideoAd.IsLoaded), () => Print("load failed"));
        Print("ready", video.isReady());
        video.showVideo(() => Print("complete"), () => Print("closed"), () => Print("rewarded"));
        Print("ready after the close", video.isReady());
        // The last showVideo follows cleanad and passes no reward callback.
        video.cleanad();
        video.showVideo(() => Print("complete"), () => Print("closed"));

        Title("8. Tip panel");
        // TipPanel starts inactive, so GameObject.Find could not reach it directly.
        TipPanel panel = GameObject.Find("CanvasPopup").transform.Find("TipPanel").GetComponent<TipPanel>();
        // The onClose callback prints the panel's activeSelf from inside the close.
        panel.Show("Out of moves!", () => Print("onClose ran, panel shown", panel.gameObject.activeSelf));
        Print("shown", panel.tipContent.text + ", picture " + panel.tip.gameObject.activeSelf);
        panel.OnConfirmBtnClick();
        Print("confirmed, panel shown", panel.gameObject.activeSelf);
        // Show with no arguments shows the picture form of the tip, as the next print checks.
        panel.Show();
        Print("picture tip shown", panel.tip.gameObject.activeSelf + ", text " + panel.tipContent.gameObject.activeSelf);
        panel.OnConfirmBtnClick();
        Print("picture tip confirmed, panel shown", panel.gameObject.activeSelf);

        Title("9. Demo button and 10. level reached");
        DemoButton button = GameObject.Find("DemoButton").GetComponent<DemoButton>();
        button.Click += (sender, e) => Print("clicked", new LevelReachedEventArgs(LevelManager.THIS.currentLevel).Number + " is the level reached");
        // DemoButton has a Collider2D from Scene, which Unity's OnMouseUpAsButton requires. It is
        // called directly here.
        button.OnMouseUpAsButton();

        Title("11 to 14. Utilities");
        // A 16-byte key of bytes 1 to 16 and a 16-byte IV of bytes 17 to 32, each Base64 encoded.
        string key = Convert.ToBase64String(Enumerable.Range(1, 16).Select(i => (byte)i).ToArray());
        string iv = Convert.ToBase64String(Enumerable.Range(17, 16).Select(i => (byte)i).ToArray());
        string secret = EncryptUtil.Encrypt("连接三个水果", key, iv);
        Print("encrypted", secret + " -> decrypted " + EncryptUtil.Decrypt(secret, key, iv));
        Print("MD5 of \"fruit\"", Utils.MD5("fruit"));
        int min, max;
        Utils.GetMinAndMax(new List<int> { 4, -2, 9 }, out min, out max);
        Print("values", "min " + min + ", max " + max + ", Clamp(15, 0, 10) " + Utils.Clamp(15, 0, 10) + ", FixLenNum(42, 5) " +
            Utils.FixLenNum(42, 5) + ", ParseVector3(\"1,2\") " + Utils.ParseVector3("1,2"));
        Print("time", Utils.TotalSeconds() + " s since 1970, 90 s is " + Utils.TimeSpanFromSeconds(90));
        // A Guid in the folder name keeps separate runs apart. The folder is deleted recursively
        // once the MD5 is printed.
        string folder = Path.Combine(Path.GetTempPath(), "example-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(folder, "from/sub"));
        File.WriteAllText(Path.Combine(folder, "from/sub/level.txt"), "fruit");
        Utils.MoveDirFile(Path.Combine(folder, "from"), Path.Combine(folder, "to"), false);
        // The file is read at to/sub/level.txt, where it lands if the move keeps the sub folder.
        Print("moved file's MD5", Utils.MD5file(Path.Combine(folder, "to/sub/level.txt")));
        Directory.Delete(folder, true);
        Print("paths", "persistent " + Utils.PersistentDataPath() + ", content " + Utils.AppContentPath() + ", asset bundles " + Utils.GenerateABPath);
        // Android is set last, so every earlier path print uses the default platform.
        Application.platform = RuntimePlatform.Android;
        Print("paths on Android", "persistent " + Utils.PersistentDataPath() + ", content " + Utils.AppContentPath());
    }

    private static void Title(string title)
    {
        Console.WriteLine();
        Console.WriteLine("== " + title + " ==");
    }

    private static void Print(string label, object value = null)
    {
        Console.WriteLine("* " + label + (value == null ? "" : ": " + value));
    }

    private static string States()
    {
        // Ids 1 to 13 cover every value of EnumTutorialType.
        return string.Join(" ", Enumerable.Range(1, 13).Select(id => id + ":" + tutorials.GetTutorialInfo(id).state));
    }

    private static string Showing()
    {
        TutorialInfo showing = tutorials.GetShowingTutorial();
        // ID 3 has two names in EnumTutorialType, and .NET does not fix which name ToString
        // returns for a duplicated value.
        return showing == null ? "none showing" : (EnumTutorialType)showing.ID + " SHOWING";
    }

    private static string MapState(Transform map, SpriteRenderer level01)
    {
        return "Level01 " + level01.sortingLayerName + " " + level01.sortingOrder + ", Character " +
            map.Find("Character").GetComponent<SpriteRenderer>().sortingLayerName + ", CanvasMap raycaster " +
            map.Find("CanvasMap").GetComponent<GraphicRaycaster>().enabled + ", map scrolling " +
            Camera.main.GetComponent<MapCamera>().scrollingEnabled;
    }

    private static bool Raycaster(string path)
    {
        // GameObject.Find takes a slash path such as "Level/Canvas" and finds only active objects,
        // so it throws a NullReferenceException here if the path is missing or inactive.
        return GameObject.Find(path).GetComponent<GraphicRaycaster>().enabled;
    }
}
