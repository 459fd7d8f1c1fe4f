using MoreMountains.CorgiEngine;
using MoreMountains.InventoryEngine;
using UnityEngine;

public class ItemHeart : PickableItem
{
	protected override void Pick()
	{
        _pickingCollider.GetComponent<Chubby>().CollectHealth();
    }
}
