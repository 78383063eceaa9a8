/*
 * Holds the two half objects that replace this fruit when it is cut.
 */
using UnityEngine;

public class FruitCanBeSplit : MonoBehaviour
{
    public GameObject upperHalf;

    public GameObject bottomHalf;
}
