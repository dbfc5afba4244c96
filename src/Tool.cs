/*
 * Weapon subtype that adds public damage, efficiency and durability values.
 */
using UnityEngine;

public class Tool : Weapon
{
    public float damage;
    public float efficiency;
    public float durability;
}
