using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the fruits the player can connect.
/// </summary>
public class TipsManager : MonoBehaviour
{
    public static TipsManager THIS;

    void Awake()
    {
        THIS = this;
    }

    /// <summary>
    /// The first group of three or more plain fruits of one color on the board, each touching
    /// another (neighbouring cells, diagonals included), or null while there is none.
    /// </summary>
    public List<Item> GetCombine()
    {
        List<Item> fruits = LevelManager.THIS.GetItemsByType(ItemsTypes.NONE);
        HashSet<Item> grouped = new HashSet<Item>();
        foreach (Item first in fruits)
        {
            if (!grouped.Add(first))
                continue;
            List<Item> group = new List<Item> { first };
            for (int i = 0; i < group.Count; i++)
            {
                foreach (Item fruit in fruits)
                {
                    if (fruit.color == first.color && IsTouching(group[i], fruit) && grouped.Add(fruit))
                        group.Add(fruit);
                }
            }
            if (group.Count >= 3)
                return group;
        }
        return null;
    }

    private static bool IsTouching(Item one, Item two)
    {
        Vector3 distance = one.transform.position - two.transform.position;
        return Math.Abs(distance.x) < 1.5f && Math.Abs(distance.y) < 1.5f;
    }
}
