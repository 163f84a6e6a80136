/*
 * Builds the objects the game scripts look up by path, as plain GameObjects with components added
 * in code. Root makes each root inactive so that fields can be set before Unity runs Awake, and
 * Build then activates them all. Make walks a slash-separated path, creating the children it
 * lacks, and places the last one; Add, MakeSquare and PutItem put components on top of Make.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects the game's scripts look up by name, built as Unity loads a scene: each root inactive,
/// the inspector fields set, then activated (Awake, OnEnable).
/// </summary>
public static class Scene
{
    public static GameObject[] Build()
    {
        // The roots activate in array order, so LevelManager's Awake runs before the
        // TutorialManager's, and InitScript's and TipsManager's run last.
        GameObject[] roots = { Level(), Tutorials(), Map(), CanvasGlobal(), CanvasPopup(), Scripts() };
        foreach (GameObject root in roots)
            root.SetActive(true);
        return roots;
    }

    /// <summary>
    /// The TutorialManager's object, inactive, with its fields set.
    /// </summary>
    public static GameObject Tutorials()
    {
        GameObject root = Root("TutorialManager");
        TutorialManager manager = root.AddComponent<TutorialManager>();
        manager.tutorial = Make(root, "Tutorial");
        // The tutorial child starts hidden, like the hand, the arrow and the canvas tip below.
        manager.tutorial.SetActive(false);
        Add<SpriteRenderer>(root, "Tutorial/BlackLayer").sortingOrder = 3;
        Add<HandTutorial>(root, "Tutorial/Hand").gameObject.SetActive(false);
        Add<ArrowTutorial>(root, "Tutorial/Arrow").gameObject.SetActive(false);
        manager.text = Add<Text>(root, "Tutorial/Text").gameObject;
        manager.canvas = Make(root, "Canvas");
        Make(root, "Canvas/Tip").SetActive(false);
        return root;
    }

    // "Level" with its canvas and a small board, lying below y = 0: three red fruits touching (one of them
    // diagonally), other fruits, an ingredient, a bomb, a striped fruit and a square of each kind.
    private static GameObject Level()
    {
        GameObject root = Root("Level");
        // Squares take local (x, y) on a root at (-2, -3). For example, cell (2,1) sits at world
        // (0, -2), so every square lies below y = 0.
        root.transform.position = new Vector3(-2f, -3f, 0f);
        root.AddComponent<LevelManager>().Limit = 20;
        Add<GraphicRaycaster>(root, "Canvas");
        Add<Canvas>(root, "Canvas/Panel/Panel/LimitInfo", 2f, 6f).sortingOrder = 2;
        Add<Image>(root, "Canvas/Panel/Panel/LimitInfo/Image", 0.5f, 0f);
        // These three color-0 fruits are the matching group. (2,1) touches (1,0) only diagonally,
        // 1 apart on both axes.
        PutItem(MakeSquare(root, 0, 0, SquareTypes.NONE), ItemsTypes.NONE, 0);
        PutItem(MakeSquare(root, 1, 0, SquareTypes.NONE), ItemsTypes.NONE, 0);
        PutItem(MakeSquare(root, 2, 1, SquareTypes.NONE), ItemsTypes.NONE, 0);
        PutItem(MakeSquare(root, 0, 1, SquareTypes.NONE), ItemsTypes.NONE, 1);
        PutItem(MakeSquare(root, 1, 1, SquareTypes.NONE), ItemsTypes.NONE, 2);
        // A striped item is not NONE, so GetItemsByType(ItemsTypes.NONE) leaves it out of any
        // group even though it has color 1.
        PutItem(MakeSquare(root, 2, 0, SquareTypes.NONE), ItemsTypes.VERTICAL_STRIPPED, 1);
        PutItem(MakeSquare(root, 0, 2, SquareTypes.NONE), ItemsTypes.INGREDIENT, -1);
        Item bomb = PutItem(MakeSquare(root, 1, 2, SquareTypes.NONE), ItemsTypes.BOMB, 2);
        Add<Canvas>(bomb.gameObject, "Canvas").sortingOrder = 3;
        // Block and wire-block squares hold fruits of colors 3 and 4, which match no other fruit.
        // The solid-block and thriving squares get no item, so their item field stays null.
        PutItem(MakeSquare(root, 3, 0, SquareTypes.BLOCK), ItemsTypes.NONE, 3);
        PutItem(MakeSquare(root, 3, 1, SquareTypes.WIREBLOCK), ItemsTypes.NONE, 4);
        MakeSquare(root, 4, 0, SquareTypes.SOLIDBLOCK);
        MakeSquare(root, 4, 1, SquareTypes.THRIVING);
        return root;
    }

    private static GameObject Map()
    {
        GameObject root = Root("Map");
        GameObject map = Add<LevelsMap>(root, "LevelsMap").gameObject;
        Add<GraphicRaycaster>(map, "CanvasMap");
        Add<SpriteRenderer>(map, "Character");
        Add<SpriteRenderer>(map, "Levels/Level01", 0f, -3f).sortingOrder = 1;
        Add<SpriteRenderer>(map, "Levels/Level02", 1f, -2f).sortingOrder = 1;
        Add<Camera>(root, "Main Camera").gameObject.AddComponent<MapCamera>();
        return root;
    }

    private static GameObject CanvasGlobal()
    {
        GameObject root = Root("CanvasGlobal");
        root.AddComponent<GraphicRaycaster>();
        // PlayClone is placed at (0, -2) and starts inactive.
        Make(root, "MenuPlay/Image/PlayClone", 0f, -2f).SetActive(false);
        Add<Canvas>(root, "MenuPlay/Image/Image").sortingOrder = 3;
        Add<Canvas>(root, "MenuPlay/Image/ImageTarget").sortingOrder = 3;
        return root;
    }

    // The test ad, the tip panel and a demo button.
    private static GameObject CanvasPopup()
    {
        GameObject root = Root("CanvasPopup");
        Make(root, "AdTest").SetActive(false);
        TipPanel panel = Add<TipPanel>(root, "TipPanel");
        panel.titleText = Add<Text>(root, "TipPanel/Title");
        panel.tipContent = Add<Text>(root, "TipPanel/Content");
        panel.tip = Add<Image>(root, "TipPanel/Tip");
        // The panel is made inactive only after its fields are set, and it stays hidden until
        // Show.
        panel.gameObject.SetActive(false);
        // The Collider2D is what lets Unity send DemoButton its mouse messages.
        Add<Collider2D>(root, "DemoButton").gameObject.AddComponent<DemoButton>();
        return root;
    }

    private static GameObject Scripts()
    {
        GameObject root = Root("Scripts");
        root.AddComponent<InitScript>();
        root.AddComponent<TipsManager>();
        return root;
    }

    private static GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        // While the object is inactive, Unity delays Awake on added components until
        // SetActive(true), so fields set in between are already in place.
        root.SetActive(false);
        return root;
    }

    // The object at the path under parent, made with the parents it lacks, at (x, y) in its parent.
    private static GameObject Make(GameObject parent, string path, float x = 0f, float y = 0f)
    {
        Transform current = parent.transform;
        foreach (string name in path.Split('/'))
        {
            // An existing child is reused, so paths with a shared prefix, such as "Tutorial/Hand"
            // and "Tutorial/Arrow", share one "Tutorial".
            Transform child = current.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.SetParent(current);
                // Created parents sit at their parent's origin. Only the last object on the path
                // gets (x, y), and calling Make again on an existing path moves it.
                child.localPosition = Vector3.zero;
            }
            current = child;
        }
        current.localPosition = new Vector3(x, y, 0f);
        return current.gameObject;
    }

    private static T Add<T>(GameObject parent, string path, float x = 0f, float y = 0f) where T : Component, new()
    {
        return Make(parent, path, x, y).AddComponent<T>();
    }

    private static Square MakeSquare(GameObject level, int x, int y, SquareTypes type)
    {
        // Each cell gets a unique name and its local position equals its cell.
        Square square = Add<Square>(level, "Square " + x + "," + y, x, y);
        // Square.SetSortingLayer and SetSortingOrder fetch this SpriteRenderer with GetComponent.
        square.gameObject.AddComponent<SpriteRenderer>();
        square.type = type;
        return square;
    }

    private static Item PutItem(Square square, ItemsTypes type, int color)
    {
        Item item = Add<Item>(square.gameObject, "Item");
        item.sprRenderer = item.gameObject.AddComponent<SpriteRenderer>();
        item.sprRenderer.sortingOrder = 2;
        // LevelManager.SetItemsColliderActive reads a Collider2D from every item, so each item
        // needs one.
        item.gameObject.AddComponent<Collider2D>();
        item.square = square;
        item.currentType = type;
        item.color = color;
        // The item and its square point at each other.
        square.item = item;
        return item;
    }
}
