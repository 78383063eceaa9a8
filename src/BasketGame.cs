/*
 * Runs a listening quiz: each round plays a target word sound and shows three balls, of which only
 * one carries the matching image, then waits for a click on a ball's check button. PutQ builds a
 * round and starts BallsDisplay, which raises the balls and enables clicking. DoCheck judges the
 * answer and animates the jump. Afterwards it either calls PutQ again, ends the game after ToAsk
 * correct answers, or, after two wrong answers, sinks the balls through BallsDisplay with isOK set
 * so a new round begins. canClick gates every click handler while animations run.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Visual;
using DG.Tweening;


public class BasketGame : MainGameScript
{
    public LifeHUD lifeHUD;
    /// <summary>
    /// Index of the current target; it selects both the prompt clip and the image child set on the
    /// correct ball, so ImageClips and the image children must share one order.
    /// </summary>
    public int GoodSoundIndex = 0;

    Randomizer SoundRandom;
    public GameObject RelistenBtn;

    public AudioClip[] ImageClips;
    public AudioClip[] BottomImageClips;
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public ObjectSequence[] BottomImageSequence;


    public GameObject[] CheckButtons;
    public GameObject CheangerWall;
    public GameObject CosFront;

    public float moveDuration;
    public float jumpDuration;
    public float jumpPower;

    /// <summary>
    /// Slot of the ball showing the target image; DoCheck handles slots 0 to 2.
    /// </summary>
    private int GoodImageIndex;

    private Randomizer GoodImageRandom;

    Randomizer BadImageRandom;
    int BadImageIndex;

    /// <summary>
    /// Parent positions captured once in Start; every round puts the balls back here before
    /// animating them.
    /// </summary>
    Vector3[] BallsInitPositions;

    private SoundManager sManager;
    SoundClip[] ImageClipsFX;
    SoundClip[] BottomImageClipsFX;
    SoundClip GoodFXClip;
    SoundClip BadFXClip;

    /// <summary>
    /// Wrong answers in the current round; the second one ends the round without a point.
    /// </summary>
    int BadClicksIndex = 0;
    public bool canClick = false;
    /// <summary>
    /// Set when the round is finished; tells BallsDisplay to sink the balls and start a new round
    /// instead of raising them.
    /// </summary>
    bool isOK = false;
    [ReadOnly]
    public int Asked;
    public int ToAsk;
    float xLanding;
    float xBadLanding;

    struct AllIndex
    {
        public int goodIndex;
    }

    /// <summary>
    /// Targets already asked in this session; PutQ redraws until it finds one not in this list, so
    /// no target repeats. List.Contains compares the struct by field value.
    /// </summary>
    System.Collections.Generic.List<AllIndex> UsedImages = new System.Collections.Generic.List<AllIndex>();
    /// <summary>
    /// Decoy images placed in the current round, cleared by PutQ, so the two decoy balls never show
    /// the same image.
    /// </summary>
    System.Collections.Generic.List<int> UsedBadImages = new System.Collections.Generic.List<int>();

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        ImageClipsFX = new SoundClip[ImageClips.Length];
        BottomImageClipsFX = new SoundClip[BottomImageClips.Length];

        // Both clip arrays are filled in this one loop, so BottomImageClips needs at least as many
        // entries as ImageClips.
        for (int i = 0; i < ImageClips.Length; i++)
        {
            ImageClipsFX[i] = sManager.addSound(ImageClips[i], "SFX");
            BottomImageClipsFX[i] = sManager.addSound(BottomImageClips[i], "SFX");
        }
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");

        SoundRandom = new Randomizer(0, 17, true);
        GoodImageRandom = new Randomizer(0, BottomImageSequence.Length - 1, true);
        BadImageRandom = new Randomizer(0, 17, true);

        foreach (ObjectSequence seq in BottomImageSequence)
        {
            seq.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += ClickTheBall;
        }

        foreach (GameObject obj in CheckButtons)
        {
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoCheck;
        }


        BallsInitPositions = new Vector3[BottomImageSequence.Length];
        for (int i = 0; i < BallsInitPositions.Length; i++)
        {
            BallsInitPositions[i] = BottomImageSequence[i].transform.parent.transform.position;
        }

        // Entering the wall trigger lifts CosFront to Foreground3; PutQ and the end of a
        // wrong-ball jump put it back on Foreground1.
        CheangerWall.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ChangeLayer;
        RelistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += SoundRelisten;

        PutQ();
    }

    void SoundRelisten(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICKED && canClick)
        {
            // Skips the replay while the prompt is still playing, so repeated clicks don't stack
            // it.
            if(!sManager.IsPlaying(ImageClipsFX[GoodSoundIndex]))
            {
                sManager.Play(ImageClipsFX[GoodSoundIndex]);
            }
        }
    }

    void ChangeLayer(ColliderEventSystem eventTarget, Collider2D other)
    {
        CosFront.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground3";
    }

    /// <summary>
    /// Resets per-round state, picks an unused target and plays it, puts it on a random slot, fills
    /// the other slots with distinct decoys, then starts BallsDisplay.
    /// </summary>
    void PutQ()
    {
        UsedBadImages.Clear();
        isOK = false;
        BadClicksIndex = 0;
        CosFront.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";

        AllIndex rnd = new AllIndex();
        do
        {
            GoodSoundIndex = SoundRandom.getRandom(false);
            rnd.goodIndex = GoodSoundIndex;
        } while (UsedImages.Contains(rnd));

        UsedImages.Add(rnd);

        sManager.Play(ImageClipsFX[GoodSoundIndex]);

        GoodImageIndex = GoodImageRandom.getRandom(false);

        // The correct ball's image child index equals the sound index; this is how image and sound
        // are paired.
        BottomImageSequence[GoodImageIndex].setCurrentChildIndex(GoodSoundIndex);
        Debug.Log("Good Image: " + BottomImageSequence[GoodImageIndex].CurrentChild.name);

        for (int i = 0; i < BottomImageSequence.Length; i++)
        {
            CheckButtons[i].gameObject.SetActive(true);
            // Undoes at once (zero duration) the 0.6 scale left by a previous jump.
            BottomImageSequence[i].transform.parent.transform.DOScale(1f, 0f);
            BottomImageSequence[i].transform.parent.transform.position = BallsInitPositions[i];

            if (i != GoodImageIndex)
            {
                do
                {
                    BadImageIndex = BadImageRandom.getRandom(false);
                } while (UsedBadImages.Contains(BadImageIndex) || BadImageIndex == GoodSoundIndex);

                // Decoys differ from each other and from the target; e.g. with target 5 and decoy
                // 3 already used, draws of 5 or 3 are rejected.
                UsedBadImages.Add(BadImageIndex);
                BottomImageSequence[i].setCurrentChildIndex(BadImageIndex);
            }


            SpriteRenderer[] renderers = BottomImageSequence[i].transform.parent.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer s in renderers)
            {
                // Foreground2 is the resting layer; a wrong-answer jump moves that ball to
                // Foreground1.
                s.sortingLayerName = "Foreground2";
            }
        }

        StartCoroutine(BallsDisplay());

    }

    /// <summary>
    /// Waits 0.5 s, then tweens each ball in turn, 0.2 s apart: up to y -3.33 to show a round, or
    /// down to -7.71 to clear it when isOK is set.
    /// </summary>
    System.Collections.IEnumerator BallsDisplay()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < BottomImageSequence.Length; i++)
        {
            if (!isOK)
            {
                BottomImageSequence[i].transform.parent.transform.DOMoveY(-3.33f, this.moveDuration).SetEase(Ease.OutBack);
            }
            else
            {
                BottomImageSequence[i].transform.parent.transform.DOMoveY(-7.71f, this.moveDuration).SetEase(Ease.InOutBack);
            }


            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.2f);

        // Clearing leads straight into a new round; PutQ resets isOK and starts a second
        // BallsDisplay that raises the new balls.
        if (isOK)
            PutQ();

        // Clicking is enabled right after this coroutine's last wait, even when PutQ has just
        // started another display.
        canClick = true;
    }

    void DoCheck(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICKED && canClick)
        {
            // The clicked button's position in CheckButtons is the slot it answers for.
            int index = System.Array.IndexOf(CheckButtons, target);

            if (index == GoodImageIndex)
            {
                canClick = false;

                // Landing x mirrors the slot: slot 0 lands at 2.1, slot 2 at -2.1 and the middle
                // at 0. Only slots 0 to 2 are handled; any other index returns here.
                switch (index)
                {
                    case 0:
                        xLanding = 2.1f;
                        break;
                    case 1:
                        xLanding = 0f;
                        break;
                    case 2:
                        xLanding = -2.1f;
                        break;

                    default:
                        return;

                }

                isOK = true;
                Debug.Log("Good!");
                sManager.Play(GoodFXClip);

                CheckButtons[index].gameObject.SetActive(false);

                // The other balls drop first; the chosen ball shrinks and jumps after a delay of
                // moveDuration.
                for (int i = 0; i < BottomImageSequence.Length; i++)
                {
                    if (i != index)
                    {
                        BottomImageSequence[i].transform.parent.transform.DOMoveY(-7.71f, this.moveDuration).SetEase(Ease.InOutBack);
                    }
                }

                BottomImageSequence[index].transform.parent.transform.DOScale(0.6f, this.moveDuration).SetDelay(moveDuration);
                BottomImageSequence[index].transform.parent.transform.DOJump(new Vector3(xLanding, -7.71f, 0f), jumpPower, 0, jumpDuration).SetDelay(moveDuration).OnComplete(() =>
                {

                    for (int i = 0; i < BottomImageSequence.Length; i++)
                    {
                        BottomImageSequence[i].transform.parent.transform.position = BallsInitPositions[i];
                    }

                    // Only a correct answer counts toward ToAsk; a round lost to two wrong answers
                    // does not.
                    Asked++;
                    if (Asked >= ToAsk)
                    {
                        // Invoke finds DoEndGame by name after 0.5 s, so renaming that method
                        // stops the good ending.
                        Invoke("DoEndGame", 0.5f);
                    }
                    else
                    {
                        PutQ();
                    }

                });
            }
            else
            {
                canClick = false;
                BadClicksIndex++;

                // A wrong ball flies off toward the side away from its slot: slot 0 goes to x 9,
                // slot 2 to -9 and the middle to -7 or 7. Random.Range(0, 2) with ints yields 0 or
                // 1.
                switch (index)
                {
                    case 0:
                        xBadLanding = 9;
                        break;
                    case 1:
                        float rand = Random.Range(0, 2);
                        xBadLanding = (rand == 0) ? -7 : 7;
                        break;
                    case 2:
                        xBadLanding = -9;
                        break;
                    default:
                        return;
                }
                // Drops the wrong ball from Foreground2 to Foreground1 for its flight.
                SpriteRenderer[] renderers = BottomImageSequence[index].transform.parent.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer s in renderers)
                {
                    s.sortingLayerName = "Foreground1";
                }

                CheckButtons[index].gameObject.SetActive(false);
                BottomImageSequence[index].transform.parent.transform.DOScale(0.6f, this.moveDuration).SetDelay(0.3f);
                // Jumps lower than a correct ball: with jumpPower 4 the power is 4 / 2 + 1 = 3.
                BottomImageSequence[index].transform.parent.transform.DOJump(new Vector3(xBadLanding, -7.71f, 0f), (jumpPower / 2) + 1, 0, jumpDuration).SetDelay(0.3f).OnComplete(() =>
                {
                    CosFront.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                    // After the second wrong answer the round is abandoned: isOK makes
                    // BallsDisplay sink the other balls and start a new round.
                    if (BadClicksIndex >= 2)
                    {
                        canClick = false;
                        BadClicksIndex = 0;

                        isOK = true;
                        StartCoroutine(BallsDisplay());
                    }
                    else
                    {
                        canClick = true;
                    }

                });

                sManager.Play(BadFXClip);
                // A life is taken as soon as the answer is judged, without waiting for the jump;
                // when none are left the game ends at once.
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    Debug.Log("END GAME BAD!");
                    die(MainGameScript.END_STATE_BAD);
                }
                else
                {
                    Debug.Log("Bad!");
                }


            }



        }
    }

    void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die(MainGameScript.END_STATE_GOOD);
        canClick = false;
    }

    /// <summary>
    /// Lets the player hear each ball's word: plays the clip at the ball's current image child
    /// index unless it is already playing.
    /// </summary>
    void ClickTheBall(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICKED && canClick)
        {

            int index = System.Array.IndexOf(BottomImageSequence, target);
            int currIndex = BottomImageSequence[index].CurrentChildIndex;
            if (!sManager.IsPlaying(BottomImageClipsFX[currIndex]))
            {
                sManager.Play(BottomImageClipsFX[currIndex]);
            }
        }
    }
}
