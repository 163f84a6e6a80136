using UnityEngine;

/// <summary>
/// A fruit or special item on the board, standing on its square.
/// </summary>
public class Item : MonoBehaviour
{
    public Square square;
    public SpriteRenderer sprRenderer;
    public ItemsTypes currentType;
    public bool isCanClick;
    // Fruits of the same color match.
    public int color;

    public void SetSortingLayer(string layerName)
    {
        sprRenderer.sortingLayerName = layerName;
    }

    public void SetSortingOrder(int order)
    {
        sprRenderer.sortingOrder = order;
    }
}
