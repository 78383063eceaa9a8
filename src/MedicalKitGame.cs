/*
 * Runs rounds of a game in which the player picks the right items. DoStart marks four random slots
 * as good and fills every slot with a good or bad item, never repeating an item already shown.
 * ObjectHasClicked then reacts to clicks. A good click plays that item's voice line, flies the
 * slot into the kit and puts it back. After four items are collected, DoStart runs again once the
 * voice clip has had time to play, or the game ends good when Asked reaches ToAsk. A bad click
 * costs a life, and the game ends bad when no lives remain.
 */
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

#pragma warning disable CS0618 // Type or member is obsolete, may differ in newer versions
public class MedicalKitGame : MainGameScript
{
    public AudioClip[] VoicesFX;
    
    public AudioClip BadFx;
    public AudioClip GoodFX;
    public LifeHUD lifeHud;
    public GameObject Kit, ScalingScreen;
    public ObjectSequence[] ObSequence;
    private Randomizer GoodObRandom, BadObRandom, GoodPosRandom;
    private int obIndex, goodObIndex, badObIndex, maxGoodObjects;
    private List<int> GoodPositions = new List<int>();
    private List<int> BadObIndexes = new List<int>();
    /// <summary>
    /// Counts good items whose fly-to-kit animation has finished this round; the round ends when it
    /// reaches GoodPositions.Count.
    /// </summary>
    private int CollectedObjectIndex;
    private GameObject[] ObjectArray;

    public bool canClick = true;
    [ReadOnly] public int Asked;
    public int ToAsk;

    /// <summary>
    /// Holds a good item index; List.Contains compares this struct by value, so it behaves like the
    /// int it holds.
    /// </summary>
    public struct Index
    {
        public int goodIndex;
    }

    /// <summary>
    /// Good item indexes already shown. DoStart never clears this list, so each good item appears
    /// at most once per game.
    /// </summary>
    private List<Index> UsedIndexes = new List<Index>();

    private SoundManager sManager;
    private SoundClip BadFXClip;
    private SoundClip GoodFXClip;
    private SoundClip[] VoicesFXClips;
    /// <summary>
    /// Good clicks accepted this round, counted at click time rather than after the animation ends;
    /// the count resets when the round ends.
    /// </summary>
    private int maxSelectedObjects;
    /// <summary>
    /// Length of the last voice clip played, used as the wait before the next round or the end of
    /// the game.
    /// </summary>
    private float delay;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        VoicesFXClips = new SoundClip[VoicesFX.Length];

        for (int i = 0; i < VoicesFX.Length; i++)
        {
            VoicesFXClips[i] = sManager.addSound(VoicesFX[i], "SFX");
        }

        GoodObRandom = new Randomizer(0, 13);
        BadObRandom = new Randomizer(0, 11);
        GoodPosRandom = new Randomizer(0, ObSequence.Length - 1);
        ObjectArray = new GameObject[ObSequence.Length];
        DoStart();
    }

    private void DoStart()
    {
        GoodPositions.Clear();
        CollectedObjectIndex = 0;

        // Draws four distinct slot indexes, which requires enough slots in ObSequence.
        // GoodPositions was just cleared, so repeats are checked only within this round.
        for (var i = 0; i < 4; i++)
        {
            do
            {
                obIndex = GoodPosRandom.getRandom(false);
            } while (GoodPositions.Contains(obIndex));

            GoodPositions.Add(obIndex);
        }

        for (var i = 0; i < ObSequence.Length; i++)
        {
            // Sets the slot back to scale 0.9, undoing the shrink to zero from the previous
            // round's collect animation.
            ObSequence[i].transform.DOScale(.9f, 0);
            if (GoodPositions.Contains(i))
            {
                // Child 0 of a slot holds the good items and child 1 the bad ones; the chosen
                // item's object is stored at the slot's own index in ObjectArray.
                ObSequence[i].setCurrentChildIndex(0);
                Index index;
                var itemSequence = ObSequence[i].CurrentChild.GetComponent<ObjectSequence>();
                do
                {
                    goodObIndex = GoodObRandom.getRandom(false);
                    index = new Index
                    {
                        goodIndex = goodObIndex
                    };
                } while (UsedIndexes.Contains(index));

                UsedIndexes.Add(index);
                // goodObIndex also selects the voice clip, because ObjectHasClicked reads this
                // sequence's CurrentChildIndex.
                itemSequence.setCurrentChildIndex(goodObIndex);
                ObjectArray[i] = itemSequence.CurrentChild.gameObject;
            }
            else
            {
                ObSequence[i].setCurrentChildIndex(1);
                var itemSequence = ObSequence[i].CurrentChild.GetComponent<ObjectSequence>();

                do
                {
                    badObIndex = BadObRandom.getRandom(false);
                } while (BadObIndexes.Contains(badObIndex));

                BadObIndexes.Add(badObIndex);
                itemSequence.setCurrentChildIndex(badObIndex);
                ObjectArray[i] = itemSequence.CurrentChild.gameObject;
            }
        }

        foreach (var g in ObjectArray) g.GetOrAddComponent<MouseEventSystem>().MouseEvent += ObjectHasClicked;

        // Clicks are switched on again only after the cover screen has faded out.
        ScalingScreen.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetDelay(0.3f)
            .OnComplete(delegate { canClick = true; });
    }

    private void ObjectHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // Whether an item is good depends on its name containing "good", not on which child
            // sequence it came from.
            var index = System.Array.IndexOf(ObjectArray, target);

            if (ObjectArray[index].name.Contains("good"))
            {
                // Further clicks are blocked until this item's animation ends, and disabling its
                // collider stops it from being collected twice.
                canClick = false;
                maxSelectedObjects++;
                Debug.Log("Good!");
                sManager.Play(GoodFXClip);
                target.GetComponent<PolygonCollider2D>().enabled = false;
                target.GetComponent<SpriteRenderer>().sortingOrder = 2;
                var voiceClipIndex = target.transform.parent.GetComponent<ObjectSequence>().CurrentChildIndex;
                sManager.Play(VoicesFXClips[voiceClipIndex]);
                delay = VoicesFXClips[voiceClipIndex].Clip.length;

                target.transform.DOScale(1.1f, 0.2f).SetEase(Ease.OutBack).OnComplete(delegate
                {
                    // target sits in the item sequence, which is the slot's current child, so its
                    // grandparent is the slot itself and the whole slot flies to the kit.
                    var gTarget = target.transform.parent.transform.parent.gameObject;
                    var pos = gTarget.transform.position;

                    gTarget.transform.DOMove(Kit.transform.position, 0.5f)
                        .SetDelay(0.2f).OnComplete(delegate
                        {
                            gTarget.transform.DOScale(0, 0.3f).OnComplete(delegate
                            {
                                // After the fourth good click, clicks stay off; otherwise they
                                // come back once this animation ends.
                                if (maxSelectedObjects > 3)
                                {
                                    canClick = false;
                                }
                                else
                                {
                                    canClick = true;
                                }

                                CollectedObjectIndex++;
                                // The slot returns to its start position while still at scale
                                // zero, and DoStart later scales it back up.
                                gTarget.transform.position = pos;

                                if (CollectedObjectIndex >= GoodPositions.Count)
                                {
                                    Asked++;
                                    maxSelectedObjects = 0;
                                    Debug.Log("END ...Load Next!");

                                    // Both paths wait for the voice clip's length so the last
                                    // voice line can finish; Invoke calls the methods by name.
                                    if (Asked >= ToAsk)
                                    {
                                        canClick = false;
                                        Invoke("DoEndGame", delay);
                                    }
                                    else
                                    {
                                        ScalingScreen.GetComponent<SpriteRenderer>().DOFade(1, 0.5f)
                                            .SetDelay(1f);
                                        Invoke("DoStart", delay);
                                    }
                                }
                            });
                        });
                });
            }
            else
            {
                // With its collider disabled, each wrong item can cost a life only once.
                target.GetComponent<PolygonCollider2D>().enabled = false;
                Debug.Log("Bad!");
                sManager.Play(BadFXClip);

                if (lifeHud.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    die(MainGameScript.END_STATE_BAD);
                }
            }
        }
    }

    private void DoEndGame()
    {
        canClick = false;
        Debug.Log("END GAME GOOD!");
        die(MainGameScript.END_STATE_GOOD);
    }
}
