/*
 * Runs a listening quiz over a set of pictures. Each round shows one picture not used before,
 * plays its prompt clip and makes one drawer in Pigeonholes the right one. Opening a drawer slides
 * it out and plays one of three clips, chosen by whether it is the right drawer, secondTarget or
 * another drawer. Choosing the Button with the same index answers the question. Start must run
 * first because it builds ClipsFX, the drawer start positions and the click handlers that PutQ and
 * the handlers rely on. A right answer counts toward ToAsk and leads to the next PutQ, while a
 * wrong one costs a life through lifeHUD.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Inputs;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;

public class DiminutiveIdentifying : MainGameScript
{

    /// <summary>
    /// Prompt and drawer clips grouped four per picture: index 4*n is the prompt for picture n and
    /// 4*n+1 to 4*n+3 are its drawer clips, so picture 6 needs indices up to 27.
    /// </summary>
    public AudioClip[] Clips;
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public LifeHUD lifeHUD;
    public ObjectSequence ImagesSequence;
    private Randomizer ImageRandom;
    int imageIndex;
    public Transform Cadru;
    public GameObject RelistenButton;
    public GameObject[] Buttons;
    /// <summary>
    /// Parallel to Buttons: button i answers for drawer i, and a wrong button i also locks drawer
    /// i.
    /// </summary>
    public GameObject[] Pigeonholes;
    int btnIndex;
    int TargetIndex;
    int goodSoundIndex;
    Randomizer GoodPigeonholeRandom;
    int goodIndex;
    /// <summary>
    /// Gate shared by all three click handlers; it is cleared while a tween runs and set again in
    /// that tween's OnComplete.
    /// </summary>
    public bool canClick;
    public bool pingeonOpened;



    /// <summary>
    /// World positions of the drawers, taken in Start and used to slide every drawer shut after a
    /// right answer.
    /// </summary>
    Vector3[] SertarInitPosition;
    /// <summary>
    /// Wrapper for a used picture index; as a struct it is compared field by field, so
    /// List.Contains finds an equal index already in UsedImages.
    /// </summary>
    public struct Index
    {
        public int index;
    }
    List<Index> UsedImages = new List<Index>();
    /// <summary>
    /// Indices of wrongly chosen buttons in the current question; PigeonholesTransform does not
    /// re-enable their drawers, and PutQ clears the list.
    /// </summary>
    List<int> ExcludedButtons = new List<int>();
    /// <summary>
    /// Index of the drawer currently slid out, or -1 when none is open in this question.
    /// </summary>
    int lastIndex=-1;

    [ReadOnly]
    public int Asked;
    /// <summary>
    /// Number of right answers needed before the game ends with the good state.
    /// </summary>
    public int ToAsk;

    //Audio
    private SoundManager sManager;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;
    private SoundClip ClickFXClip;
    public SoundClip[] ClipsFX;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        ClickFXClip = sManager.addSound(ClickFX, "SFX");
        ClipsFX = new SoundClip[Clips.Length];
        for (int i = 0; i < Clips.Length; i++)
        {
            ClipsFX[i] = sManager.addSound(Clips[i], "SFX");
        }
        // PutQ maps picture values 0 to 6 from this randomizer and drawer values 0 to 2 from the
        // next one.
        ImageRandom = new Randomizer(0, 6,true);
        GoodPigeonholeRandom = new Randomizer(0, 2, true);
        foreach (GameObject t in Buttons)
        {
            t.GetOrAddComponent<MouseEventSystem>().MouseEvent += ButtonHasClicked;
        }
        foreach (GameObject t in Pigeonholes)
        {
            t.GetOrAddComponent<MouseEventSystem>().MouseEvent += PigeonholesHasClicked;
        }
        RelistenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickToRelisten;
        // Start positions are captured before the first PutQ, so later closes return each drawer
        // to the scene's layout.
        SertarInitPosition = new Vector3[Pigeonholes.Length];
        for (int i= 0; i < Pigeonholes.Length; i++)
        {
            SertarInitPosition[i] = Pigeonholes[i].transform.position;
        }

        PutQ();
    }

    void ClickToRelisten(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.MouseDown)
        {
            // Replay is refused until the Cadru tween has finished and while the prompt is still
            // playing, so the prompt never overlaps itself.
            if(canClick && !sManager.IsPlaying(ClipsFX[goodSoundIndex]))
            {
                sManager.Play(ClipsFX[goodSoundIndex]);
            }
        }
    }
    void PutQ()
    {
        Index idx;
        // Draws again until the picture is not in UsedImages, so each picture is asked at most
        // once per game.
        do
        {
            imageIndex = ImageRandom.getRandom(false);
            idx = new Index {index = imageIndex};
        } while (UsedImages.Contains(idx));
        UsedImages.Add(idx);

        ImagesSequence.setCurrentChildIndex(imageIndex);

        // Each picture owns four clips starting at 4 * imageIndex; for example picture 3 gives
        // goodSoundIndex 12, so its drawers play clips 13, 14 or 15.
        switch(imageIndex)
        {
            case 0:
                {
                    goodSoundIndex = 0;
                }
                break;
            case 1:
                {
                    goodSoundIndex = 4;
                }
                break;
            case 2:
                {
                    goodSoundIndex = 8;
                }
                break;
            case 3:
                {
                    goodSoundIndex = 12;
                }
                break;
            case 4:
                {
                    goodSoundIndex = 16;
                }
                break;
            case 5:
                {
                    goodSoundIndex = 20;
                }
                break;
            case 6:
                {
                    goodSoundIndex = 24;
                }
                break;
        }
        // goodIndex picks the right drawer and button; secondTarget is the lowest other index, so
        // 0 gives 1 while 1 and 2 give 0.
        goodIndex = GoodPigeonholeRandom.getRandom(false);
        switch(goodIndex)
        {
            case 0:
                {
                    secondTarget = 1;
                }
                break;
            case 1:
                {
                    secondTarget = 0;
                }
                break;
            case 2:
                {
                    secondTarget = 0;
                }
                break;
        }
        //moving the Cadru 
        Cadru.transform.DOMoveY(2.85f, 1)
                    .SetEase(Ease.OutBounce) 
                    .OnComplete(() =>                                     
                    {
                        // Clicks and the prompt wait until Cadru has landed, so no answer is taken
                        // before the picture is in place.
                        canClick = true;
                        sManager.Play(ClipsFX[goodSoundIndex]);
                    });

        // Colliders disabled by wrong answers in the previous question are switched back on.
        foreach (GameObject b in Buttons)
        {
            
            b.GetComponent<CircleCollider2D>().enabled = true;
        }
        foreach (GameObject p in Pigeonholes)
        {
          
            p.GetComponent<BoxCollider2D>().enabled = true;
        }


        // No drawer is open at the start of a question, because the previous right answer slid all
        // of them home.
        lastIndex = -1;
        ExcludedButtons.Clear();
    }
    void ButtonHasClicked(GameObject target, MouseEventType type)
    {
       if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                // The button's position in Buttons is compared with goodIndex, so button order
                // must match drawer order.
                btnIndex = Array.IndexOf(Buttons, target);
                if (btnIndex == goodIndex)
                {
                    // Clearing canClick blocks further clicks until the next PutQ's Cadru tween
                    // turns them back on.
                    canClick = false;
                    sManager.Play(GoodFXClip);
                    Debug.Log("Good!");
                    Asked++;
                  
                    //closing the Pigeonholes
                    for (int i = 0; i < Pigeonholes.Length; i++)
                    {
                        // Each drawer returns to its Start position, whatever offset it had been
                        // moved by.
                        Pigeonholes[i].transform.DOMove(SertarInitPosition[i], 0.5f);
                    }
                  
                    // Cadru rises to 7.6 before the next question or the end, and PutQ then drops
                    // it back to 2.85.
                    Cadru.transform.DOMoveY(7.6f, 1)
                    .SetEase(Ease.InOutBack) 
                    .OnComplete(() =>                                     
                    {

                        if(Asked >= ToAsk)
                        {
                            // The half-second Invoke delays the good end state after the last
                            // answer.
                            Invoke("DoEndGame", .5f);
                        }
                        else
                        {
                            PutQ();
                        }


                    });

                }
                else
                {
                    // A wrong button disables both itself and its drawer for the rest of this
                    // question; ExcludedButtons keeps them disabled when another drawer is opened.
                    Buttons[btnIndex].GetComponent<CircleCollider2D>().enabled = false;
                    Pigeonholes[btnIndex].GetComponent<BoxCollider2D>().enabled = false;
                    ExcludedButtons.Add(btnIndex);
                    Debug.Log("Bad!");
                    sManager.Play(BadFXClip);
                    // Ends with the bad state when the count returned by decreaseLifes is zero or
                    // below; otherwise the player keeps choosing among the remaining buttons.
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(MainGameScript.END_STATE_BAD);
                    }
                }
            }
        }
       
    }
    void DoEndGame()
    {
       Debug.Log("END GAME GOOD!");
        die(MainGameScript.END_STATE_GOOD);
    }
    void PigeonholesHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                TargetIndex = Array.IndexOf(Pigeonholes, target);
                sManager.Play(ClickFXClip);
                PigeonholesTransform();
                // canClick is cleared after the drawer tween has started; that tween's OnComplete
                // sets it back half a second later, so clicks stay blocked while the drawer moves.
                canClick = false;
                // Offset 1 is the right drawer, 2 is secondTarget and 3 any other drawer; with
                // goodIndex 2 and goodSoundIndex 8, drawer 2 plays 9, drawer 0 plays 10 and drawer
                // 1 plays 11.
                if (TargetIndex == goodIndex)
                {
                    sManager.Play(ClipsFX[goodSoundIndex + 1]);
                }
                else if (TargetIndex == secondTarget)
                {
                    sManager.Play(ClipsFX[goodSoundIndex + 2]);
                }
                else
                {
                    sManager.Play(ClipsFX[goodSoundIndex + 3]);
                }
            }
        }
    }
    int secondTarget;

    Vector3 mPosition;

    void PigeonholesTransform()
    {
        // Slides the clicked drawer out by (-xIndex, -yIndex) from where it stands; closing the
        // previous drawer adds the same offsets back.
        mPosition = new Vector3(Pigeonholes[TargetIndex].transform.position.x - xIndex, Pigeonholes[TargetIndex].transform.position.y - yIndex, 0);
        Pigeonholes[TargetIndex].transform.DOMove(mPosition, 0.5f).OnComplete(() =>
        {
            canClick = true;
        });
            
        // An open drawer cannot be clicked again, so it is never offset twice.
        Pigeonholes[TargetIndex].GetComponent<BoxCollider2D>().enabled = false;
        // Opening a different drawer closes the one opened before and re-enables every drawer that
        // is neither open nor excluded by a wrong answer.
        if (TargetIndex != lastIndex)
        {
            if (lastIndex >= 0)
            {
                mPosition = new Vector3(Pigeonholes[lastIndex].transform.position.x + xIndex, Pigeonholes[lastIndex].transform.position.y + yIndex, 0);
                Pigeonholes[lastIndex].transform.DOMove(mPosition, 0.5f).OnComplete(() =>
                {
                    canClick = true; 
                }); 
            }
            
            for (int i = 0; i < Pigeonholes.Length; i++)
            {
                if (!ExcludedButtons.Contains(i) && i != TargetIndex)
                {
                    Pigeonholes[i].GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }
        lastIndex = TargetIndex;
    }

    public float xIndex;
    public float yIndex;

}
