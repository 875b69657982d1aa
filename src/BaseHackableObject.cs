using UnityEngine;

// A smart object of a house; its sprite is on its object's SpriteRenderer.
public class BaseHackableObject : MonoBehaviour
{
    public bool isAttacked;
    public HackSequence sequence;
}
