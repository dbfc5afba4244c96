/*
 * Picks an index at random, weighted by the given values, by building running sums and
 * binary-searching a uniform random point among them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Probability
{
    public static int CalculateRandomChoice(List<float> probabilities)
    {
        var cumulativeProbabilities = new float[probabilities.Count];
        float prev = 0;
        for (int i = 0; i < probabilities.Count; i++)
        {
            cumulativeProbabilities[i] = prev + probabilities[i];
            prev = cumulativeProbabilities[i];
        }
            
        // The list needs at least one entry, as the last running sum sets the range. Weights [1,
        // 3] give sums [1, 4]. A point of 2.5 is not found, so BinarySearch returns the complement
        // of 1, the next larger index. Index 1 is therefore chosen for any point above 1, a 3-in-4
        // chance.
        var randomPoint = UnityEngine.Random.Range(0f, cumulativeProbabilities[probabilities.Count - 1]);
        
        int index = Array.BinarySearch(cumulativeProbabilities, randomPoint);
        
        if (index < 0)
            index = ~index;
        
        return index;
    }
}
