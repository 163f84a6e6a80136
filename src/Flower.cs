using miretor;
using UnityEngine;

/// <summary>
/// The pooled flower that flies to an item. Once there it can make the item striped, then it goes
/// back to the pool (inactive).
/// </summary>
public class Flower : MonoBehaviour
{
    public float speed = 10f;

    private Vector3 target_;
    private Item item_;
    private bool makeStripped_;

    public void StartFly(Vector3 target, Item item, bool makeStripped)
    {
        target_ = target;
        item_ = item;
        makeStripped_ = makeStripped;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target_, speed * Time.deltaTime);
        if (Utils.Vector3Equal(transform.position, target_))
        {
            if (makeStripped_)
            {
                item_.currentType = ItemsTypes.HORIZONTAL_STRIPPED;
            }
            gameObject.SetActive(false);
        }
    }
}
