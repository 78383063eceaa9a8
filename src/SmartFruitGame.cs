/*
 * Runs rounds in which each position shows random fruit art. Two or three fruits carry a good
 * marking with a letter, the rest carry a bad marking with a sign, and the player must click every
 * good fruit. DoStart builds the round, DisplayFruits raises the fruits one after another before
 * allowing clicks, and FruitHasClicked counts good hits against maxGoodFruits. After each round
 * the fruits are lowered and the next round is built after a pause, until Asked reaches ToAsk.
 * Wrong clicks cost lives, and the game ends bad when none remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

#pragma warning disable CS0618 // Type or member is obsolete, may differ in newer versions
public class SmartFruitGame : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
    public ObjectSequence[] Fruits;
    private Randomizer PosRandom;
    private float yPos;
    private Randomizer FruitRandom;
    private int fruitIndex;

    private GameObject[] FruitChild;

    /// <summary>
    /// Number of good fruits this round; DoStart sets it to 2 or 3, replacing any value set from
    /// outside.
    /// </summary>
    public int maxGoodFruits;

    private Randomizer GoodFruitPosition;
    private int goodPositionIndex;

    private Randomizer GoodLetterRandom;
    private int LetterIndex;
    private ObjectSequence GoodFruitSequence;

    /// <summary>
    /// Letter and sign indexes already shown. These lists are never cleared between rounds, so each
    /// one appears at most once per game.
    /// </summary>
    private List<int> UsedLetterIndex = new List<int>();
    /// <summary>
    /// Positions of this round's good fruits; every other position gets the bad marking.
    /// </summary>
    private List<int> UsedFruits = new List<int>();
    private List<int> UsedSigns = new List<int>();
    [ReadOnly] public int Asked;
    public int ToAsk;
    /// <summary>
    /// Holds a position index; Contains on the list compares this struct by value.
    /// </summary>
    public struct Index
    {
        public int index;
    }

    private List<Index> UsedIndex = new List<Index>();

    /// <summary>
    /// Good fruits clicked in the current round.
    /// </summary>
    public int FruitsFoundIndex;

    public bool CanClick;
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        PosRandom = new Randomizer(4, 10);
        FruitRandom = new Randomizer(0, 7);
        GoodFruitPosition = new Randomizer(0, 5);
        GoodLetterRandom = new Randomizer(0, 12);
        DoStart();
    }

    private void DoStart()
    {
        FruitsFoundIndex = 0;
        UsedFruits.Clear();
        UsedIndex.Clear();

        // A new array each round that shares indexes with Fruits, so a clicked object maps back to
        // its position.
        FruitChild = new GameObject[Fruits.Length];

        for (var i = 0; i < Fruits.Length; i++)
        {
            // Restores full scale, since good clicks in the last round shrank those fruits to
            // zero.
            Fruits[i].transform.DOScale(1, 0);
            // Fruit art may repeat across positions; only good positions, letters and signs are
            // kept distinct.
            fruitIndex = FruitRandom.getRandom(false);
            Fruits[i].setCurrentChildIndex(fruitIndex);
            FruitChild[i] = Fruits[i].CurrentChild.gameObject;
        }

        foreach (var f in FruitChild)
        {
            // Turns colliders back on after earlier clicks. UndisplayFruits destroyed the old
            // event components, so the handler is attached only once per round.
            f.GetComponent<PolygonCollider2D>().enabled = true;
            f.GetOrAddComponent<MouseEventSystem>().MouseEvent += FruitHasClicked;
        }

        // Random.Range with int arguments excludes the upper bound, so there are two or three good
        // fruits.
        maxGoodFruits = UnityEngine.Random.Range(2, 4);

        for (var i = 0; i < maxGoodFruits; i++)
        {
            Index Uindex;

            do
            {
                goodPositionIndex = GoodFruitPosition.getRandom(false);
                Uindex = new Index
                {
                    index = goodPositionIndex
                };
            } while (UsedIndex.Contains(Uindex));

            UsedIndex.Add(Uindex);

            // The marking sequence sits two levels below the fruit art. Its child 0 is the good
            // marking and child 1 the bad one, and each holds its own letter or sign sequence.
            GoodFruitSequence = Fruits[goodPositionIndex].CurrentChild.transform.GetChild(0).transform.GetChild(0)
                .GetComponent<ObjectSequence>();
            GoodFruitSequence.setCurrentChildIndex(0);
            var letterSeq = GoodFruitSequence.CurrentChild.GetComponent<ObjectSequence>();

            do
            {
                LetterIndex = GoodLetterRandom.getRandom(false);
            } while (UsedLetterIndex.Contains(LetterIndex));

            letterSeq.setCurrentChildIndex(LetterIndex);
            UsedLetterIndex.Add(LetterIndex);
            UsedFruits.Add(goodPositionIndex);
        }


        for (var i = 0; i < Fruits.Length; i++)
        {
            if (!UsedFruits.Contains(i))
            {
                var FruitSequence = Fruits[i].CurrentChild.transform.GetChild(0).transform.GetChild(0)
                    .GetComponent<ObjectSequence>();
                FruitSequence.setCurrentChildIndex(1);
                var SignIndex = 0;
                do
                {
                    // Sign indexes are drawn from 0 to 20.
                    SignIndex = UnityEngine.Random.Range(0, 21);
                } while (UsedSigns.Contains(SignIndex));

                var SignSequence = FruitSequence.CurrentChild.GetComponent<ObjectSequence>();
                SignSequence.setCurrentChildIndex(SignIndex);
                UsedSigns.Add(SignIndex);
            }
        }

        SetPosition();
    }

    private void SetPosition()
    {
        StartCoroutine(DisplayFruits());
    }

    private IEnumerator DisplayFruits()
    {
        // Waits half a second, then raises each fruit to a random local height 0.1 seconds apart;
        // clicks open only after the last fruit starts moving.
        yield return new WaitForSeconds(0.5f);

        for (var i = 0; i < Fruits.Length; i++)
        {
            yPos = PosRandom.getRandom(false);
            Fruits[i].transform.DOLocalMoveY(yPos, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }

        CanClick = true;
    }

    private void FruitHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && CanClick)
        {
            var FruitIndex = Array.IndexOf(FruitChild, target);
            CanClick = false;

            // A fruit counts as good when its marking sequence shows child 0.
            if (FruitChild[FruitIndex].transform.GetChild(0).transform.GetChild(0).GetComponent<ObjectSequence>()
                    .CurrentChildIndex == 0)
            {
                sManager.Play(goodFXClip);
                // Shrinks the whole fruit position to zero; DoStart sets its scale back next
                // round.
                FruitChild[FruitIndex].transform.parent.transform.DOScale(0, 0.3f).SetEase(Ease.InBack);
                FruitChild[FruitIndex].GetComponent<PolygonCollider2D>().enabled = false;
                FruitsFoundIndex++;
                // Clicks open again right after a good hit and close only when the round is
                // complete.
                CanClick = true;
                if (FruitsFoundIndex >= maxGoodFruits)
                {
                    Asked++;
                    CanClick = false;
                    Debug.Log("END LEVEL!");

                    if (Asked >= ToAsk)
                    {
                        Invoke("DoEndGame", 1f);
                    }else
                    {
                        StartCoroutine(UndisplayFruits());
                    }
                }
            }
            else
            {
                FruitChild[FruitIndex].GetComponent<PolygonCollider2D>().enabled = false;
                sManager.Play(badFXClip);
                Debug.Log("Bad!");

                if (lifeHUD.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    die(MainGameScript.END_STATE_BAD);
                    // Returning here leaves CanClick false once the game has ended.
                    return;
                }

                CanClick = true;
            }
        }
    }

    private IEnumerator UndisplayFruits()
    {
        yield return new WaitForSeconds(0.5f);

        for (var i = 0; i < Fruits.Length; i++)
        {
            Fruits[i].transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InBack);
            yield return new WaitForSeconds(0.1f);
        }

        // Removing the event components makes the next DoStart's GetOrAddComponent add fresh ones,
        // so old subscriptions do not fire a second time.
        foreach (var f in FruitChild) Destroy(f.GetComponent<MouseEventSystem>());


        Invoke("DoStart", 1f);
    }

    private void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die(MainGameScript.END_STATE_GOOD);
    }
}
