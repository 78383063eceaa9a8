/*
 * Runs a bubble-catching game. Holding the mouse grows a bubble that follows the cursor, and
 * releasing the button, or letting its scale pass 1, pops it. A pop catches the flies whose
 * colliders touch the bubble collider, but only if there are at least two and all share the name
 * part before the first underscore. Each caught fly adds 1/fliesNeededToWin to the progress bar
 * and is replaced by a new fly at a spawn point, so the number of flies stays level. A full bar
 * stops the remaining flies' tweens and ends in the good state.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.GameUtil;
using Random = UnityEngine.Random;
using System;
using EduUtils.Sound;

public class CatchButterflies : MainGameScript
{
    public int fliesNeededToWin = 30;
    public AudioClip GoodFX;
    public ParticleSystemCleaner spoofEffectPrefab;
    public GameObject bubble;
    public CircleCollider2D bubbleCollider2D;
    public CircleCollider2D[] startingFlies;
    public GameObject[] flyPrefabs;
    public float minNewFlyX  = -9;
    public float maxNewFlyX = 9;
    public float minNewFlyY = -5;
    public float maxNewFlyY = 5;

    public Transform progressBar;

    public Transform[] spawnPoints;

    /// <summary>
    /// True while a bubble may follow the cursor and grow; BubblePop clears it, and Update sets it
    /// again on the next mouse press.
    /// </summary>
    public bool canClick;

    float bubbleIncreaseAmount;

    Vector3 mousePos;

    List<CircleCollider2D> flies;

    float progressBarIncreaseAmount;

    bool isEndGame;

    Randomizer rndSpawnPoint;

    SoundManager sManager;
    SoundClip GoodFXClip;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        GoodFXClip = sManager.addSound(GoodFX, "SFX");

        rndSpawnPoint = new Randomizer(spawnPoints, true);

        bubble.transform.localScale = Vector3.zero;

        // With fliesNeededToWin at 30, each caught fly adds about 0.0333 to the bar's x scale; the
        // float cast prevents integer division, which would give 0.
        progressBarIncreaseAmount = 1 / (float)fliesNeededToWin;

        flies = new List<CircleCollider2D>();

        for(int i = 0; i < startingFlies.Length; i++)
        {
            flies.Add(startingFlies[i]);
        }

        PutQ();
    }

    void PutQ()
    {
        canClick = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(isEndGame == true)
        {
            return;
        }

        // Holding the button after a pop does nothing, because GetMouseButtonDown is true only on
        // the frame of a new press. That press then falls through and starts growing the bubble in
        // the same frame.
        if(canClick == false)
        {
            if(Input.GetMouseButtonDown(0))
            {
                canClick = true;
            }
            else
            {
                return;
            }
            
        }
        else if(Input.GetMouseButtonUp(0))
        {
            BubblePop();
            return;
        }
        

        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;

        bubble.transform.position = mousePos;

        if(Input.GetMouseButton(0))
        {
            // The bubble grows 0.5 per second of holding, so from zero it reaches full size in
            // about two seconds and then pops by itself.
            bubbleIncreaseAmount = bubble.transform.localScale.x + (Time.deltaTime * 0.5f);

            if(bubbleIncreaseAmount > 1)
            {
                BubblePop();
                return;
            }

            bubble.transform.localScale = new Vector3(bubbleIncreaseAmount, bubbleIncreaseAmount, bubbleIncreaseAmount);
        }
    }

    void BubblePop()
    {
        canClick = false;

        Instantiate(spoofEffectPrefab, bubble.transform.position, Quaternion.identity);

        GetFliesInBubble();

        bubble.transform.localScale = Vector3.zero;
    }

    void GetFliesInBubble()
    {
        List<CircleCollider2D> fliesInBubble = new List<CircleCollider2D>();

        foreach (CircleCollider2D fly in flies)
        {
            if(fly.IsTouching(bubbleCollider2D) == true)
            {
                fliesInBubble.Add(fly);                
            }
        }

        // One fly or none is never caught. For example, A_1 and A_2 both give A and match, while
        // A_1 with B_3 stops the catch.
        if(fliesInBubble.Count >= 2)
        {
            bool canPop = true;

            string firstFlyName = fliesInBubble[0].name.Split('_')[0];

            for(int i = 1; i < fliesInBubble.Count; i++)
            {
                if(fliesInBubble[i].name.Split('_')[0] != firstFlyName)
                {
                    canPop = false;
                    break;
                }
            }

            if (canPop == true)
            {
                sManager.Play(GoodFXClip);

                int size = fliesInBubble.Count;

                float newScaleX = progressBar.localScale.x + (progressBarIncreaseAmount * size);
                // Clamped to 1 so a big final catch can't overfill the bar, and so the exact
                // comparison with 1 below is able to end the game; a sum of float fractions may fall
                // just short of 1, so anything within half a fly of it counts as full.
                if(newScaleX > 1 - progressBarIncreaseAmount / 2)
                {
                    newScaleX = 1;
                }


                progressBar.localScale = new Vector3(newScaleX, 1, 1);
                
                // Flies leave the list here so the win check and the refill below work on the
                // remaining ones; Destroy itself takes effect at the end of the frame.
                foreach(CircleCollider2D fly in fliesInBubble)
                {
                    flies.Remove(fly);
                    Destroy(fly.gameObject);
                }

                if(newScaleX == 1)
                {
                    isEndGame = true;
                    Debug.Log("END GAME GOOD");

                    foreach (CircleCollider2D fly in flies)
                    {
                        // DOKill without completing skips OnComplete callbacks, so a mover that
                        // restarts its tween on completion stops for good.
                        fly.transform.DOKill(false);
                    }

                    die(MainGameScript.END_STATE_GOOD);
                    return;
                }

                for(int i = 0; i < size; i++)
                {
                    // The int overload of Random.Range excludes the maximum, so only flyPrefabs[0]
                    // or flyPrefabs[1] are spawned.
                    GameObject newFly = Instantiate(flyPrefabs[UnityEngine.Random.Range(0, 2)],
                        spawnPoints[rndSpawnPoint.getRandom(false)].position, Quaternion.identity);

                    flies.Add(newFly.GetComponent<CircleCollider2D>());
                }
            }
        }
    }
}
