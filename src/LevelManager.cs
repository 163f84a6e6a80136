using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the level on the "Level" object; the board's squares and items are its children.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager THIS;
    public static LevelManager Instance;

    public static event Action OnLevelLoaded;
    public static event Action OnPreparePlay;
    public static event Action OnCompleteInitBomb;

    public int currentLevel;
    // The level's move limit.
    public int Limit;
    [HideInInspector]
    public bool preTutorial;

    private List<GameObject> flowersPool = new List<GameObject>();

    void Awake()
    {
        THIS = this;
        Instance = this;
    }

    public void LoadLevel(int level)
    {
        currentLevel = level;
        OnLevelLoaded?.Invoke();
    }

    /// <summary>
    /// The start of play: the board is ready, then its bombs are set up.
    /// </summary>
    public void PreparePlay()
    {
        OnPreparePlay?.Invoke();
        OnCompleteInitBomb?.Invoke();
    }

    public List<Item> GetItemsByType(ItemsTypes type)
    {
        return new List<Item>(Array.FindAll(GetComponentsInChildren<Item>(), item => item.currentType == type));
    }

    public List<Square> GetSquaresByType(SquareTypes type)
    {
        return new List<Square>(Array.FindAll(GetComponentsInChildren<Square>(), square => square.type == type));
    }

    public void SetItemsColliderActive(bool active)
    {
        foreach (Item item in GetComponentsInChildren<Item>())
        {
            item.GetComponent<Collider2D>().enabled = active;
        }
    }

    public void SetCanvasRaycasterActive(bool active)
    {
        transform.Find("Canvas").GetComponent<GraphicRaycaster>().enabled = active;
    }

    /// <summary>
    /// Hands out an inactive flower of the pool, activated, or makes a new one.
    /// </summary>
    public GameObject GetFlowerFromPool()
    {
        GameObject flower = flowersPool.Find(pooled => !pooled.activeSelf);
        if (flower != null)
        {
            flower.SetActive(true);
            return flower;
        }

        flower = new GameObject("Flower");
        flower.transform.SetParent(transform);
        flower.AddComponent<SpriteRenderer>();
        flower.AddComponent<Flower>();
        flowersPool.Add(flower);
        return flower;
    }
}
