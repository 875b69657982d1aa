/*
 * Holds a house's health and the objects that can be hacked in it.
 */
using System.Collections.Generic;
using UnityEngine;

public class House : MonoBehaviour
{
    public float health = 100;
    public List<BaseHackableObject> hackableObjects = new List<BaseHackableObject> ();
}
