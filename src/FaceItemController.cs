/*
 * Chooses one entry of possibleSpriteIndexes at random in Start and shows that child index on this
 * object's ObjectSequence and, when assigned, on pairSequence, so the two match.
 */
using System;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class FaceItemController : MonoBehaviour
{
    public int[] possibleSpriteIndexes;
    public ObjectSequence pairSequence;

    private ObjectSequence thisSequence;

    private void Awake()
    {
        thisSequence = gameObject.GetComponent<ObjectSequence>();
    }

    private void Start()
    {
        var selectedIndex = possibleSpriteIndexes[UnityEngine.Random.Range(0, possibleSpriteIndexes.Length)];

        thisSequence.setCurrentChildIndex(selectedIndex);
        if (pairSequence != null)
        {
            pairSequence.setCurrentChildIndex(selectedIndex);
        }
    }
}
