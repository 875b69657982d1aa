using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class HackSequence
{
    // Button codes 1 to 4.
    public List<int> sequence = new List<int> ();

    // Each hack makes the object harder next round.
    public void Add ()
    {
        sequence.Add (Random.Range (1, 5));
    }
}
