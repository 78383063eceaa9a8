/*
 * Runs a letter-recognition quiz: each round shows a fruit, plays its name, and offers two letter
 * pills, one holding the fruit's first letter and the other a different letter. DoStart sets up
 * the round, and ObjDisplay slides the answer buttons in before it enables clicks.
 * CheckFruitLetter judges the click, and PutQ then either flies the correct pill into the toucan
 * and advances Asked, or takes a life and starts a new round. Buttons, Pills and LetterSequence
 * are used as parallel arrays, so one index names the same answer in all three, and canClick gates
 * every click handler between phases.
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
using UnityEngine.UI;

public class TucanFruitRecognition : EduUtils.Interface.MainGameScript
{
    public AudioClip GoodFX, BadFX;
    public AudioClip[] FruitsFX;
    public AudioClip[] LettersFX;
    public LifeHUD lifeHud;

    public ObjectSequence FruitSequence;
    public ObjectSequence[] LetterSequence;
    public GameObject[] Buttons;
    public ObjectSequence[] Pills;
    /// <summary>
    /// Chooses the child shown by each pill sequence, drawn independently of which pill is correct.
    /// </summary>
    Randomizer pillRandom;

    public GameObject RelistenBtn;
    public ObjectSequence TucanHead;
    
    private Randomizer FruitRandom;
    private Randomizer BadLetterRandom;
    private int fruitIndex;
    private int BadLetterIndex;
    /// <summary>
    /// goodPillIndex is the answer's slot, 0 or 1, across Buttons, Pills and LetterSequence;
    /// GoodLetterIndex is the child index of the correct letter inside that slot's LetterSequence.
    /// </summary>
    private int GoodLetterIndex,goodPillIndex;
    public bool canClick;
    private Vector3[] ButtonInitPositions;
    /// <summary>
    /// Fruits already shown in this game; entries are never removed, so a fruit answered wrongly is
    /// not shown again either.
    /// </summary>
    private List<int> UsedFruits = new List<int>();
    [ReadOnly]
    public int Asked = 0;
    public int ToAsk;
    SoundManager sManager;
    SoundClip goodFXClip, badFXClip;
    SoundClip[] FruitsFXClips;
    SoundClip[] LettersFXClips;
    private bool isCorect;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset() ;
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(GoodFX,"SFX");
        badFXClip = sManager.addSound(BadFX, "SFX");
        FruitsFXClips = new SoundClip[FruitsFX.Length];
        for(int i = 0; i < FruitsFXClips.Length; i++)
        {
            FruitsFXClips[i] = sManager.addSound(FruitsFX[i], "SFX");
        }
        LettersFXClips = new SoundClip[LettersFX.Length];
        for(int i = 0; i < LettersFXClips.Length; i++)
        {
            LettersFXClips[i] = sManager.addSound(LettersFX[i], "SFX");
        }
        // Because UsedFruits only grows, the total number of rounds, right or wrong, must stay
        // within the number of fruits FruitRandom can return, or DoStart's draw loop never ends.
        FruitRandom = new Randomizer(0, 13);
        BadLetterRandom = new Randomizer(0, 7);
        pillRandom = new Randomizer(0, 1);

        foreach (var obj in Buttons)
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += CheckFruitLetter;
        ButtonInitPositions = new Vector3[Buttons.Length];
        for (int i = 0; i < Buttons.Length; i++)
            ButtonInitPositions[i] = Buttons[i].transform.parent.transform.position;
        RelistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickToRelisten;
        foreach (var p in Pills)
        {
            p.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += DoPillLetterRelisten;
        }
        DoStart();
    }
    private void DoPillLetterRelisten(ObjectSequence target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(canClick)
            {
                // The pill's index selects the matching letter sequence, and that sequence's
                // current child index selects the clip, so LettersFX must follow the letter
                // sequences' child order.
                int k = Array.IndexOf(Pills, target);
                int i = LetterSequence[k].CurrentChildIndex;
                if(!sManager.IsPlaying(LettersFXClips[i]))
                    sManager.Play(LettersFXClips[i]);
            }
        }
    }
    private void ClickToRelisten(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(canClick)
                if(!sManager.IsPlaying(FruitsFXClips[fruitIndex]))
                    sManager.Play(FruitsFXClips[fruitIndex]);
        }
    }
    void DoStart()
    {
        // Redraws until a fruit not yet shown comes up.
        do
        {
            fruitIndex = FruitRandom.getRandom();
        } while (UsedFruits.Contains(fruitIndex));
        UsedFruits.Add(fruitIndex);
        FruitSequence.setCurrentChildIndex(fruitIndex);
        sManager.Play(FruitsFXClips[fruitIndex]);
        // The answer letter is the lowercased first character of the fruit child's name. For
        // example, a child named Banana gives "b", and the loop below picks the first letter child
        // whose name starts with b or B.
        string fruitLetter = FruitSequence.CurrentChild.gameObject.name.ToLower()[0].ToString();
        // Random.Range with int arguments excludes its upper bound, so the result is 0 or 1.
        goodPillIndex = UnityEngine.Random.Range(0, 2);
        for (int j = 0; j < LetterSequence[goodPillIndex].transform.childCount; j++)
        {
            if (LetterSequence[goodPillIndex].transform.GetChild(j).gameObject.name[0].ToString().ToLower().Equals(fruitLetter))
            {
                LetterSequence[goodPillIndex].setCurrentChildIndex(j);
                GoodLetterIndex = j;
                break;
            }
        }
        // The pill that is not correct gets the distractor letter.
        switch (goodPillIndex)
        {
            case 0:
                SetBadLetter(1);
                break;
            case 1:
                SetBadLetter(0);
                break;
        }
        // Buttons is indexed by the pill loop, so it must be at least as long as Pills. Parent
        // scales are reset at once because PutQ shrinks the correct button's parent to zero.
        for(int i=0;i<Pills.Length;i++)
        {
            Pills[i].setCurrentChildIndex(pillRandom.getRandom());
            Buttons[i].transform.parent.transform.DOScale(1.0f, 0.0f);
        }
        TucanHead.setCurrentChildIndex(0);
        // Brings the fruit back to y 0; PutQ sends it up to y 10 at the end of each round.
        FruitSequence.transform.parent.transform.DOMoveY(0, 1.0f);
        StartCoroutine(ObjDisplay());
    }
    void SetBadLetter(int index)
    {
        // The distractor is compared with the correct letter by child index, so it is a different
        // letter only if both letter sequences list their letters in the same order.
        do
        {
            BadLetterIndex = BadLetterRandom.getRandom();
        } while (BadLetterIndex == GoodLetterIndex);
        LetterSequence[index].setCurrentChildIndex(BadLetterIndex);
    }
    IEnumerator ObjDisplay()
    {
        // Buttons slide in 0.2 seconds apart, so with two buttons clicks open 1.4 seconds after
        // DoStart, while the last 0.5-second slide is still running.
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].transform.parent.transform.DOMoveX(6.0f, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
        }
        canClick = true;
    }
    void CheckFruitLetter(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // canClick is cleared before the answer is judged, so a second click cannot answer
                // the same round twice.
                int i = Array.IndexOf(Buttons, target);
                canClick = false;
                if (i == goodPillIndex)
                {
                    Debug.Log("Good!");
                    isCorect = true;
                    PutQ();
                }
                else
                {
                    isCorect = false;
                    // The wrong button slides off to x 13 first, and only then does PutQ take the
                    // life.
                    Buttons[i].transform.parent.transform.DOMoveX(13.0f, 1.0f).SetDelay(0.2f).SetEase(Ease.InOutBack).OnComplete(PutQ);
                    Debug.Log("Bad!");
                }
            }
            
        }
    }
    void PutQ()
    {
        if(isCorect)
        {
            // The correct button shrinks at once while its parent shrinks and flies to the toucan
            // head; the round moves on only when that flight completes.
            Buttons[goodPillIndex].transform.DOScale(0f, 0.1f);
            Buttons[goodPillIndex].transform.parent.transform.DOScale(0.0f, 1.3f).SetDelay(0.15f);
            Buttons[goodPillIndex].transform.parent.transform.DOMove(TucanHead.transform.position, 1.0f).SetDelay(0.15f).OnComplete(() =>
            {
                FruitSequence.transform.parent.transform.DOMoveY(10.0f, 0.5f);
                TucanHead.setCurrentChildIndex(1);
                sManager.Play(goodFXClip);
                for (int i = 0; i < Buttons.Length; i++)
                {
                    // Full positions are restored because the flight changed both x and y. After a
                    // wrong answer only x changes, and ObjDisplay's DOMoveX overwrites it.
                    Buttons[i].transform.parent.transform.position = ButtonInitPositions[i];

                    Buttons[i].transform.DOScale(1f, 0f);
                }
                // Only correct answers count toward ToAsk.
                Asked += 1;
                if (Asked >= ToAsk)
                {
                    Invoke("DoEndGame", 0.5f);
                }
                else
                {
                    Invoke("DoStart", 1.0f);
                }
            });
        }
        else
        {
            sManager.Play(badFXClip);
            // The return value is treated as the lives left; at zero or below the game ends, and
            // the correct answer is not slid away.
            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                die(END_STATE_BAD);
            }
            else
            {
                // The fruit leaves after 0.9 seconds and the correct button slides out after 1.0
                // second, so the right answer stays visible briefly before DoStart draws a new
                // fruit.
                FruitSequence.transform.parent.transform.DOMoveY(10.0f, 1.0f).SetDelay(0.9f);
                Buttons[goodPillIndex].transform.parent.transform.DOMoveX(13.0f, 1.0f).SetDelay(1.0f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    DoStart();
                });
            }
        }
    }
    private void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die(END_STATE_GOOD);
    }
}
