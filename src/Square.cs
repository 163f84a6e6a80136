using UnityEngine;

/// <summary>
/// A cell of the board; item is the fruit standing on it, if any.
/// </summary>
public class Square : MonoBehaviour
{
    public Item item;
    public SquareTypes type;

    public void SetSortingLayer(string layerName)
    {
        GetComponent<SpriteRenderer>().sortingLayerName = layerName;
    }

    public void SetSortingOrder(int order)
    {
        GetComponent<SpriteRenderer>().sortingOrder = order;
    }
}
