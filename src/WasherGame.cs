/*
 * Runs a sorting quiz: each round shows one item, plays its prompt clip, and slides in three
 * baskets, each with a matching answer button. Clicking a basket plays a clip for that basket's
 * role and blocks clicks until the clip ends. Clicking the button at the correct basket's index
 * washes the item, while a wrong button costs a life and is disabled. DoStart sets up each round
 * and BasketsDisplay opens clicks. A correct answer runs StartWashingMachine, whose particle
 * effect calls DoNext when done to start the next round or end the game, and two wrong buttons
 * send the baskets away through BasketsUndisplay.
 */
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class WasherGame : EduUtils.Interface.MainGameScript
{
    /// <summary>
    /// Clips come in blocks of four per item: the prompt at 4 × item index, then the clips for the
    /// correct basket, the second basket and the remaining basket.
    /// </summary>
    public AudioClip[] Clips;
    public AudioClip GoodFX, BadFX;
    public LifeHUD lifeHUD;

    public ParticleSystemCleaner WasherFX;
    public ObjectSequence LeftObjects;
    public Transform washTarget;
    public GameObject RelistenBtn;

    public ObjectSequence BasketObjects;
    public ObjectSequence[] Baskets;
    public GameObject[] Buttons;

    private Randomizer leftObRandom;
    private Randomizer BasketRandom;
    private Randomizer GoodBasketRandom;
    private List<int> UsedLeftObjectsIndex = new List<int>();
    private int leftObIndex;
    private int basketIndex;
    /// <summary>
    /// Shared by Baskets and Buttons: Buttons[goodBasketIndex] is the correct answer for the basket
    /// at Baskets[goodBasketIndex].
    /// </summary>
    public int goodBasketIndex;
    /// <summary>
    /// Counts the wrong buttons pressed in the current round; DoStart resets it.
    /// </summary>
    private int badClicksIndex;
    public bool canClick;
    private int goodSoundIndex;

    [ReadOnly]
    public int Asked = 0;
    public int ToAsk;

    //UI stuff
    private Vector3[] BasketsInitPositions;
    SoundManager sManager;
    SoundClip GoodFXClip, BadFXClip;
    SoundClip[] ClipsFX;
    /// <summary>
    /// The basket whose clip is goodSoundIndex + 2; DoStart sets it to the basket after
    /// goodBasketIndex, wrapping from 2 to 0.
    /// </summary>
    private int secondTarget;
    public float jPower,jDuration;
    

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        ClipsFX = new SoundClip[Clips.Length];
        for (int i = 0; i < Clips.Length; i++)
        {
            ClipsFX[i] = sManager.addSound(Clips[i], "SFX");
        }

        // An item washed is never asked again, so ToAsk must stay at or below 10 or DoStart spins
        // forever.
        leftObRandom = new Randomizer(0, 9);
        BasketRandom = new Randomizer(0, Baskets.Length - 1);
        // The switch in DoStart covers only 0 to 2, so the round logic is built around three
        // baskets.
        GoodBasketRandom = new Randomizer(0, 2);
        RelistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickToRelisten;
        foreach (var obj in Buttons)
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonClickEvent;
        foreach (var obj in Baskets)
            obj.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += TheBasketWasClicked;
        BasketsInitPositions = new Vector3[Baskets.Length];
        // Starting positions that baskets return to after a correct answer.
        for (int i = 0; i < Baskets.Length; i++)
            BasketsInitPositions[i] = Baskets[i].transform.position;
        DoStart();
    }
    private void ClickToRelisten(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(canClick)
                if (!sManager.IsPlaying(ClipsFX[goodSoundIndex]))
                {
                    sManager.Play(ClipsFX[goodSoundIndex]);
                }
        }
    }
    void DoStart()
    {
        do
        {
            leftObIndex = leftObRandom.getRandom();
        } while (UsedLeftObjectsIndex.Contains(leftObIndex));
        UsedLeftObjectsIndex.Add(leftObIndex);
        LeftObjects.setCurrentChildIndex(leftObIndex);
        // Maps each item to the start of its four-clip block, so goodSoundIndex = 4 × leftObIndex.
        // For example, item 3 gives 12, so its basket clips are 13, 14 and 15.
        switch (leftObIndex)
        {
            case 0:
                goodSoundIndex = 0;
                break;
            case 1:
                goodSoundIndex = 4;
                break;
            case 2:
                goodSoundIndex = 8;
                break;
            case 3:
                goodSoundIndex = 12;
                break;
            case 4:
                goodSoundIndex = 16;
                break;
            case 5:
                goodSoundIndex = 20;
                break;
            case 6:
                goodSoundIndex = 24;
                break;
            case 7:
                goodSoundIndex = 28;
                break;
            case 8:
                goodSoundIndex = 32;
                break;
            case 9:
                goodSoundIndex = 36;
                break;
        }
        goodBasketIndex = GoodBasketRandom.getRandom();
        // secondTarget is (goodBasketIndex + 1) mod 3. For example, correct basket 2 makes basket
        // 0 the second target and leaves basket 1 for the third clip.
        switch(goodBasketIndex)
        {
            case 0:
                secondTarget = 1;
                break;
            case 1:
                secondTarget = 2;
                break;
            case 2:
                secondTarget = 0;
                break;
        }
        // Re-enables the buttons disabled by wrong answers in the previous round.
        for(int i = 0;i<Buttons.Length;i++)
        {
            Buttons[i].GetComponent<CircleCollider2D>().enabled = true;
        }
        badClicksIndex = 0;
        // The prompt plays only after the item has scaled in over 0.5 seconds.
        LeftObjects.transform.DOScale(1.0f, 0.5f)
            .OnComplete(() =>
            {
                sManager.Play(ClipsFX[goodSoundIndex]);
            });

        StartCoroutine(BasketsDisplay());

    }
    private void ButtonClickEvent(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(canClick)
            {
                // canClick is cleared only on a correct answer or when lives run out; a wrong
                // button leaves clicks open so the remaining buttons can still be tried.
                int i = Array.IndexOf(Buttons, target);
                if(i == goodBasketIndex)
                {
                    canClick = false;
                    Debug.Log("Good!");
                    sManager.Play(GoodFXClip);
                    StartCoroutine(StartWashingMachine(target, i));
                    // Asked is counted here, before the washing animation, so DoNext's check
                    // already includes this round.
                    Asked += 1;
                }
                else
                {
                    sManager.Play(BadFXClip);
                    if (lifeHUD.decreaseLifes() <= 0)
                    { 
                        canClick = false;
                        Debug.Log("END GAME BAD!");
                        die(END_STATE_BAD);
                    }
                    else
                    {
                        badClicksIndex += 1;
                        // A wrong button is disabled so it cannot cost a second life. After two
                        // misses the baskets leave and a new item is drawn without counting
                        // towards Asked; the missed item may be asked again later.
                        Buttons[i].GetComponent<CircleCollider2D>().enabled = false;
                        Debug.Log("Bad!");
                        if (badClicksIndex >= 2)
                        {
                            UsedLeftObjectsIndex.Remove(leftObIndex);
                            StartCoroutine(BasketsUndisplay());
                        }
                    }
                }
            }
        }
    }
    IEnumerator StartWashingMachine(GameObject target,int targetIndex)
    {
        // The wrong baskets return one at a time. The 0.2-second wait also runs for the correct
        // basket's slot, so three baskets take 0.6 seconds.
        yield return new WaitForSeconds(0.5f);
        for(int i = 0;i<Baskets.Length;i++)
        {
            if (i != goodBasketIndex)
                Baskets[i].transform.DOMove(BasketsInitPositions[i], 1f).SetEase(Ease.InOutBack);
            yield return new WaitForSeconds(0.2f);
        }
        LeftObjects.transform.DOScale(0f, 0.5f);
        for(int i = 0;i<3;i++)
        {
            // Spawns a copy of the item 0.3 above the correct basket once a second, three times.
            // Each copy jumps to washTarget using jPower and jDuration and is destroyed when its
            // jump completes.
            ObjectSequence thisObject = Instantiate(BasketObjects, new Vector3(Baskets[targetIndex].transform.position.x, Baskets[targetIndex].transform.position.y + 0.3f), Quaternion.identity);
            thisObject.setCurrentChildIndex(leftObIndex);
            thisObject.transform.DOJump(washTarget.position, jPower, 1, jDuration).OnComplete(() => { Destroy(thisObject.gameObject);}) ;
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(0.5f);
        Baskets[goodBasketIndex].transform.DOMove(BasketsInitPositions[goodBasketIndex], 1f).SetEase(Ease.InOutBack);
        // The next step waits for the effect's ParticleSystemDone event rather than a timer, so
        // the effect's own duration sets the pause before DoNext.
        ParticleSystemCleaner fx = Instantiate(WasherFX, washTarget.position, Quaternion.identity);
        fx.ParticleSystemDone += DoNext;
    }
    private void DoNext(ParticleSystemEvent target)
    {
        // Asked was already incremented by the correct click, so reaching ToAsk here ends the game
        // after the last wash.
        if (Asked >= ToAsk)
        {
            canClick = false;
            Debug.Log("END GAME GOOD!");
            die(END_STATE_GOOD);
        }
        else
            Invoke("DoStart", 0.5f);
    }
    private void TheBasketWasClicked(ObjectSequence target,MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(canClick)
            {
                int i = Array.IndexOf(Baskets, target);
                canClick = false;
                // canClick is shared with the buttons, so they are blocked too while the chosen
                // clip plays.
                float delay=0;
                if (i == goodBasketIndex)
                {
                    sManager.Play(ClipsFX[goodSoundIndex + 1]);
                    delay = ClipsFX[goodSoundIndex + 1].Clip.length;
                }
                else
                {
                    // A basket that is neither correct nor secondTarget gets the fourth clip of
                    // the block, goodSoundIndex + 3.
                    if(i == secondTarget)
                    {
                        sManager.Play(ClipsFX[goodSoundIndex + 2]);
                        delay = ClipsFX[goodSoundIndex + 2].Clip.length;
                    }
                    else
                    {
                        sManager.Play(ClipsFX[goodSoundIndex + 3]);
                        delay = ClipsFX[goodSoundIndex + 3].Clip.length;
                    }
                }
                StartCoroutine(WaitForSound(delay));
            }
        }
    }
    IEnumerator WaitForSound(float delay)
    {
        // The delay is the clip's length in seconds, so clicks reopen when the clip ends.
        yield return new WaitForSeconds(delay);
        canClick = true;
    }
    IEnumerator BasketsDisplay()
    {
        yield return new WaitForSeconds(0.5f);
        for(int i = 0;i<Baskets.Length;i++)
        {
            // Each basket shows a randomly drawn child, independent of which basket is correct.
            basketIndex = BasketRandom.getRandom();
            Baskets[i].setCurrentChildIndex(basketIndex);
            Baskets[i].transform.DOMoveX(7.44f, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.15f);
        }
        // With three baskets, clicks open 0.95 seconds after DoStart: 0.5 seconds plus three
        // 0.15-second steps.
        canClick = true;
    }
    IEnumerator BasketsUndisplay()
    {
        // Clicks close at once so no button or basket responds while the baskets leave.
        canClick = false;
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Baskets.Length; i++)
        {
            Baskets[i].transform.DOMoveX(12.0f, 0.5f).SetEase(Ease.InOutBack);
            yield return new WaitForSeconds(0.15f);
        }
        yield return new WaitForSeconds(1.0f);
        // The item removed from UsedLeftObjectsIndex can be drawn again by this very call.
        DoStart();
    }
}
