/*
 * On pickup, gives one health to the Chubby that touched it.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;

public class ItemHeart : PickableItem
{
	protected override void Pick()
	{
        _pickingCollider.GetComponent<Chubby>().CollectHealth();
    }
}
