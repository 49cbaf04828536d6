/*
 * Static helpers for shuffling a list in place and switching an AudioSource between 2D and 3D
 * panning.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class SoundManagerTools
{
    private static readonly System.Random random = new System.Random();
    
    public static void Shuffle<T>(ref List<T> theList)
    {
        int n = theList.Count;
        // Fisher–Yates shuffle: each pass swaps position n with a random index in 0..n, so every
        // ordering is equally likely.
        while (n > 1)
        {
            n--;
            int k = random.Next(n + 1);
            T value = theList[k];
            theList[k] = theList[n];
            theList[n] = value;
        }
    }
    
    public static void make2D(ref AudioSource theAudioSource)
    {
        theAudioSource.panLevel = 0f;
    }
    
    public static void make3D(ref AudioSource theAudioSource)
    {
        theAudioSource.panLevel = 1f;
    }
}
