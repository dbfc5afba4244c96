/*
 * Serializable entry naming an item by id and whether it is a blueprint.
 */
using System;

[Serializable]
public class RequiredLoot
{
    public int itemId;

    public bool isBlueprint;
}
