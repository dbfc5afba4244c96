/*
 * Describes one lootable item: its pick weight, its drop amount and the roll that decides how many
 * copies drop.
 */
using Garmerel.Utils;
using System;
using UnityEngine;

[Serializable]
public class Loot
{
    public UI_Item inventoryItem;

    public string uniqueName;

    [Range(0f, 100f)]
    public float spawnProbability;

    public int dropAmount;

    [Range(0f, 100f)]
    public float dropChance;

    public int CalculateSpawnAmount(float toolEfficiency)
    {
        float failWeight = 100f - dropChance;
        float chosenIndex = ChooseDifferentProbabilities(new float[]
        {
            failWeight,
            dropChance
        });
        // Index 0 has weight 100 − dropChance and gives 0 or dropAmount on an even coin flip,
        // ignoring efficiency. Index 1 has weight dropChance and gives dropAmount × toolEfficiency
        // rounded up, e.g. 3 × 0.5 → 2.
        if (Math.Abs(chosenIndex) < 0.01f)
        {
            int coinFlip = UnityEngine.Random.Range(0, 2);
            if (coinFlip == 0)
            {
                return 0;
            }
            return dropAmount;
        }
        else
        {
            return Mathf.CeilToInt(dropAmount * toolEfficiency);
        }
    }

    /// <summary>
    /// Returns the index of the chosen weight.
    /// </summary>
    private float ChooseDifferentProbabilities(float[] probs)
    {
        float total = 0f;
        foreach (var prob in probs)
        {
            total += prob;
        }
        // Random.value can be 1, so point can equal total; the loop then falls through and the
        // last index is returned.
        float point = UnityEngine.Random.value * total;
        for (var i = 0; i < probs.Length; ++i)
        {
            if (point < probs[i])
            {
                return i;
            }
            point -= probs[i];
        }
        return probs.Length - 1;
    }


    public void GeneratePickup()
    {

    }
}
