/*
 * Holds a single public MoveParallax flag, true by default, and has no behaviour of its own.
 */
using UnityEngine;

public class ParallaxCamera : MonoBehaviour
{
    public bool MoveParallax = true;
}
