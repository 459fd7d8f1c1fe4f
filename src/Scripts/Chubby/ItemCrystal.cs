using MoreMountains.CorgiEngine;
using MoreMountains.InventoryEngine;
using UnityEngine;

public class ItemCrystal : PickableItem
{
	protected override void Pick()
	{
		CrystalManager.I.CollectCrystal();
	}
}
