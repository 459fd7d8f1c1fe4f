/*
 * Tints a hit effect to match the enemy the player killed last. At Start, the enemy's name is
 * searched for fixed substrings, and the first match, checked in the order Orange, Purple, Mom,
 * _Pink, picks a hex colour; any other name gives white. With no enemy recorded, the sprite keeps
 * its own colour.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System;

using UnityEngine;


public class HitEffect : MonoBehaviour
{
    protected SpriteRenderer _spriteRenderer;

    void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>(); 
        if (Chubby.I.lastKilledEnemy != null)
        {
            string objectName = Chubby.I.lastKilledEnemy.name;
            Color color = Color.white;

            if (objectName.IndexOf("Orange") != -1)
            {
                color = ColorUtils.HexToColor("ffcc00");
            }
            else if (objectName.IndexOf("Purple") != -1)
            {
                color = ColorUtils.HexToColor("ba60ff");
            }
            else if (objectName.IndexOf("Mom") != -1)
            {
                color = ColorUtils.HexToColor("ffea00");
            }
            else if (objectName.IndexOf("_Pink") != -1)
            {
                color = ColorUtils.HexToColor("ff8dbd");
            }
            print("Chubby.I.lastKilledEnemy " + Chubby.I.lastKilledEnemy.name);
            _spriteRenderer.color = color;
        }


    }
}
