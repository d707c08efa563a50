/*
 * Supplies words from two difficulty tiers that are shuffled from a seed, so the same seed gives
 * the same order. One cursor is shared by all tiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SuperSkateDatabase
{
    public List<List<string>> Words = new List<List<string>>()
    {
        new List<string>()
        {
            "TRICKY", "FANCY", "KICKS", "BLING", "OLLIE", "FLIGHT", "BRIGHT", "STUMBLE",
            "BOOST", "FEVER", "SPRAIN", "BLING", "CROWN", "WHEEL", "TRUCK", "SPEED",
            "SPLASH", "SPYCAM", "DRONE", "HYPER", "SKYLINE", "STREAK", 
        },
        new List<string>()
        {
            "FLIP", "SKATE", "COOL", "CRAZY", "BITE", "SKIES", "JETS", "BOARD",
            "ROAR", "TEAR", "FART", "OLLIE", "NOSY", "TAIL", "GRIND", "CRASH",
            "BOMB", "SPRAY", "SPIN", "KING", "SKID", "CAKE", "MOVE", "HIGH",
        },
    };

    private int wordIndex;

    public void ShuffleWords(int seed)
    {
        var rnd = new System.Random(seed);

        for (int i = 0; i < Words.Count; i++)
        {
            // Ordered by a random key per word: a sort with a random comparer may throw on .NET.
            Words[i] = Words[i].OrderBy(x => rnd.NextDouble()).ToList();
        }

        wordIndex = 0;
    }

    public string GetNextWord(int tier)
    {
        // Out-of-range tiers are clamped, so -1 reads tier 0 and 5 reads the last tier. The shared
        // index is pre-incremented and wrapped per tier, so after a shuffle the first word comes
        // from position 1. In the 22-word tier, index 22 wraps to 0.
        tier = Mathf.Clamp(tier, 0, Words.Count - 1);
        return Words[tier][++wordIndex % Words[tier].Count];
    }
}
