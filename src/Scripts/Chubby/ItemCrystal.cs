/*
 * On pickup, reports one collected crystal to the shared CrystalManager.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;

public class ItemCrystal : PickableItem
{
	protected override void Pick()
	{
		CrystalManager.I.CollectCrystal();
	}
}
