/*
 * Runs a timed matching game: each round puts five pairs of images on a left and a right row of
 * players, and the player selects two players whose images share a name prefix. A match stops the
 * timer, passes a ball through both players into the enemy goal and scores. A wrong pair costs a
 * life. When the timer bar fills, the enemies pass a ball into the player's goal, a life is lost
 * and the timer restarts. Five player goals end the first round and start a faster second one
 * through doReset; five goals in the second round win. canClick blocks input while a ball is
 * moving.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using EduUtils.Common;
using UnityEngine.UI;

public class FootballGame : MainGameScript
{
    // Sound clips
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public AudioClip[] sounds;
    
    // Hearts
    public LifeHUD lifeHUD;
    
    /// <summary>
    /// Ordered like allPlayer (left players, then right players), since a button's index picks the
    /// player whose sound is replayed.
    /// </summary>
    public GameObject[] relistenBtns;

    
    // Players
    public FootballPlayer[] playerLeft;
    public FootballPlayer[] playerRight;
    /// <summary>
    /// Left players followed by right players, built in Start.
    /// </summary>
    private FootballPlayer[] allPlayer;
    
    //Enemies
    public FootballPlayer[] enemyLeft;
    public FootballPlayer[] enemyRight;
    private FootballPlayer[] allEnemy;
    
    // Bar
    public ScalingBar bar;

    // Balls
    public GameObject ballPrefab;

    public Transform ballTargetAtPlayer;
    public Transform ballTargetAtEnemy;
    public Transform ballSpawnPlayer;
    public Transform ballSpawnEnemy;
    
    // Goal objects
    public ObjectSequence playerScore;
    public ObjectSequence enemyScore;

    
    // White Overlay
    public SpriteRenderer overlay;
    
    // Randomizer
    private Randomizer imageRandom;

    // Timer that calls the enemy
    private Tween currentTimer;
    private bool canClick;
    /// <summary>
    /// First player of a pending pair, or null when nothing is selected.
    /// </summary>
    private FootballPlayer currentSelected;
    /// <summary>
    /// Seconds for the bar to fill: 20 in the first round, set to 15 by doReset.
    /// increaseScorePlayer reads the value 20 as still being in the first round.
    /// </summary>
    private float timerDuration = 20f;

    // Sound Manager
    private SoundManager sManager;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;
    private SoundClip ClickFXClip;
    private SoundClip[] soundFXClips;

    private AudibleSound soundToSay = null;
    
    // Calculates ball travel time
    private TimeCalculator tCalc = new TimeCalculator(1f, 0.1f);

    /// <summary>
    /// False while SaySound plays a clip, so a relisten can't start another before it ends.
    /// </summary>
    private bool canPlaySound = true;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        ClickFXClip = sManager.addSound(ClickFX, "SFX");
        soundFXClips = new SoundClip[sounds.Length];

        for (int i = 0; i < sounds.Length; i++)
            soundFXClips[i] = sManager.addSound(sounds[i], "SFX");

        foreach (var relistenBtn in relistenBtns)
            relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenBtnsClicked;

        allPlayer = ArrayUtils.Concat(playerLeft, playerRight);
        allEnemy = ArrayUtils.Concat(enemyLeft, enemyRight);
        
        // Indices come from the icon children of the first left player; putQ uses each drawn index
        // and the next one as a pair, so every player's icon sequence must share that child order.
        imageRandom = Randomizer.CreateRandomizer<ParRule>(playerLeft[0].icon.children, false);
        putAvatars();
     
        putQ();
        startTimer();
        
        foreach (var player in allPlayer)
        {
            // The event target is the objectHolder, whose parent must carry the FootballPlayer
            // that doImageClick looks up.
            player.objectHolder.AddComponent<MouseEventSystem>().MouseEvent += (target, type) =>
            {
                doImageClick(target, type);
            };
        }
    }

    private void RelistenBtnsClicked(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICKED || !canClick || !canPlaySound)
            return;
        int index = System.Array.IndexOf(relistenBtns, target);
        
        // Replays the sound whose index equals the player's current icon child, so the sounds must
        // follow the order of the icon children.
        StartCoroutine(SaySound(allPlayer[index].icon.CurrentChildIndex));
    }

    IEnumerator SaySound(int soundIndex)
    {
        canPlaySound = false;
        this.soundToSay = sManager.Play(soundFXClips[soundIndex]);
        // Waits the clip's length before allowing another relisten.
        yield return new WaitForSeconds(this.soundToSay.Length);
        this.soundToSay = null;
        canPlaySound = true;
    }
    
    void doImageClick(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.CLICKED || !canClick)
            return;
        GameObject ball;

        FootballPlayer parentObject = target.transform.parent.gameObject.GetComponent<FootballPlayer>();

        // Handle initial click
        if (currentSelected == null)
        {
            sManager.Play(ClickFXClip);
            currentSelected = parentObject;
            parentObject.Select(true);
            return;
        }
            

        // Handle 2. click
        // Deselect if same game object
        if (currentSelected == parentObject)
        {
            sManager.Play(ClickFXClip);
            parentObject.Select(false);
            currentSelected = null;
            return;
        }

        // If they do have the same image
        if (parentObject.icon.CurrentChild.name.Split('_')[0] ==
            currentSelected.icon.CurrentChild.name.Split('_')[0])
        {
            // Good Hit
            canClick = false;
            // This branch runs when the name parts before the first '_' agree, e.g. "dog_1" and
            // "dog_2".
            sManager.Play(GoodFXClip);
            Debug.Log("good click!");
            
            // Kill timer
            currentTimer.Kill();

            ball = Instantiate(ballPrefab);
            ball.transform.position = ballSpawnPlayer.position;

            // Determine which is the left selected
            Transform pLeft = currentSelected.transform.position.x < target.transform.position.x
                ? currentSelected.transform
                : target.transform;
                Transform pRight = currentSelected.transform.position.x < target.transform.position.x
                ? target.transform
                : currentSelected.transform;

            // Each leg gets its own travel time from its endpoints. The three tweens are chained
            // by delays equal to the earlier legs' times, so the ball visits the leftmost selected
            // player, then the other one, then the enemy goal.
            float moveTimeToPLeft = tCalc.calcTime(ball.transform.position, pLeft.position);
            float moveTimeToPRight = tCalc.calcTime(pLeft.position, pRight.position);
            float moveTimeToEnemy = tCalc.calcTime(pRight.position, ballTargetAtEnemy.position);
            
            // Hiding both holders takes the matched pair out of play until doReset turns them back
            // on.
            currentSelected.objectHolder.SetActive(false);
            parentObject.objectHolder.SetActive(false);
            
            
            ball.transform.DOMove(pLeft.position, moveTimeToPLeft).SetEase(Ease.Linear);
            ball.transform.DOMove(pRight.position, moveTimeToPRight).SetEase(Ease.Linear).SetDelay(moveTimeToPLeft);
            // Move the ball towards the enemy side
            ball.transform.DOMove(ballTargetAtEnemy.position, moveTimeToEnemy).SetEase(Ease.Linear).SetDelay(moveTimeToPLeft + moveTimeToPRight).OnComplete(() =>
            {
                Destroy(ball);
                // Input stays off for the whole flight and comes back only when the ball reaches
                // the goal.
                canClick = true;   
                increaseScorePlayer();
            });
            

            currentSelected = null;
            
        }
        else
        {
            // Bad click
            sManager.Play(BadFXClip);
            Debug.Log("bad click, take life!");
            currentSelected.Select(false);
            currentSelected = null;
            // A wrong pair costs a life but leaves the timer running; at zero lives the timer is
            // killed so no enemy attack follows the end.
            if (lifeHUD.decreaseLifes() <= 0)
            {
                currentTimer.Kill();
                canClick = false;
                Debug.Log("END GAME BAD!");
                die(MainGameScript.END_STATE_BAD);
            } 
        }
        
    }

    /// <summary>
    /// Each goal advances the score sequence; the fifth ends the round, matching the five pairs
    /// putQ deals.
    /// </summary>
    void increaseScorePlayer()
    {
        playerScore.CurrentChildIndex++;
        if (playerScore.CurrentChildIndex >= 5)
        {
            
            // timerDuration still at 20 means this was the first round, so the screen fades to
            // black and doReset starts the faster second round; otherwise the game is won.
            if (timerDuration == 20f)
            {            
                overlay.DOColor(Color.black, 0.7f).OnComplete(doReset);
            }
            else
            {
                currentTimer.Kill();
                canClick = false;
                Debug.Log("end game good");
                die(MainGameScript.END_STATE_GOOD);
            }

            return;
        }

        // Below five goals, the next enemy countdown starts from an empty bar.
        startTimer();

    }

    /// <summary>
    /// Clears both scores, shortens the timer to 15 s, shows and deselects every player and deals
    /// new pairs. It then fades the overlay back to clear over 0.7 s after a 0.2 s delay, and only
    /// then starts the timer.
    /// </summary>
    void doReset()
    {
        playerScore.setCurrentChildIndex(0);
        enemyScore.setCurrentChildIndex(0);
        timerDuration = 15f;

        foreach (FootballPlayer player in allPlayer)
        {
            player.objectHolder.SetActive(true);
            player.Select(false);
        }
        putQ();

        overlay.DOColor(new Color(0, 0, 0, 0), 0.7f).OnComplete(startTimer).SetDelay(0.2f);

    }
    /// <summary>
    /// Charges a life for an enemy goal; the enemy score advances only while lives remain.
    /// </summary>
    void increaseScoreEnemy()
    {
        Debug.Log("Take life!");
        sManager.Play(BadFXClip);
        if (lifeHUD.decreaseLifes() <= 0)
        {
            canClick = false;
            Debug.Log("END GAME BAD!");
            die(MainGameScript.END_STATE_BAD);
            return;
        }
        
        enemyScore.CurrentChildIndex++;
        
    }

    void putAvatars()
    {
        // Players take avatar children from a Randomizer built with 2 and 11 and enemies from one
        // built with 12 and 14, so each avatars sequence needs children at those indices.
        Randomizer femaleRand = new Randomizer(2, 11, false);
        foreach (FootballPlayer player in allPlayer)
        {
            player.avatars.setCurrentChildIndex(femaleRand.getRandom(false));
        }

        Randomizer maleRand = new Randomizer(12, 14, true);
        foreach (FootballPlayer enemy in allEnemy)
        {
            enemy.avatars.setCurrentChildIndex(maleRand.getRandom(false));
        }
    }

    /// <summary>
    /// Tweens the bar from 0 to 100 over timerDuration through the getter and setter below. The
    /// tween is kept in currentTimer so a match or the game's end can kill it before timerDone
    /// runs.
    /// </summary>
    void startTimer()
    {
        bar.precentage = 0;
        currentTimer = DOTween.To(getPrecentage, setPrecentage, 100, timerDuration).SetEase(Ease.Linear).OnComplete(()=>
        {
            timerDone();  
        });
    }

    /// <summary>
    /// Picks one random right enemy and one random left enemy as passers; input stays off until the
    /// ball lands in the player's goal.
    /// </summary>
    void timerDone()
    {
        // Display two enemies
        Randomizer pRight = new Randomizer(enemyRight, false);
        Randomizer pLeft = new Randomizer(enemyLeft, false);
        
        canClick = false;
        GameObject ball = Instantiate(ballPrefab);
        ball.transform.position = ballSpawnEnemy.position;

        Transform targetRight = enemyRight[pRight.getRandom(false)].transform;
        Transform targetLeft = enemyLeft[pLeft.getRandom(false)].transform;
        
        // The ball goes to the right enemy, then the left one, then the player goal.
        float moveTimeToEnemyRight = tCalc.calcTime(ball.transform.position, targetRight.position);
        float moveTimeToEnemyLeft = tCalc.calcTime(targetRight.position, targetLeft.position);
        float moveTimeToPlayer = tCalc.calcTime(targetLeft.position, ballTargetAtPlayer.position);
            
        ball.transform.DOMove(targetRight.position, moveTimeToEnemyRight).SetEase(Ease.Linear);
        ball.transform.DOMove(targetLeft.position, moveTimeToEnemyLeft).SetEase(Ease.Linear).SetDelay(moveTimeToEnemyRight); 
        ball.transform.DOMove(ballTargetAtPlayer.position, moveTimeToPlayer).SetEase(Ease.Linear).SetDelay(moveTimeToEnemyRight + moveTimeToEnemyLeft).OnComplete(() =>
        {
            Destroy(ball);
            canClick = true;
            
            increaseScoreEnemy();
            // The timer restarts after every enemy goal that leaves a life, so the opponents keep
            // scoring until the player makes a match.
            if (!gameIsDead)
                startTimer();     
        
        });
    }
    float getPrecentage()
    {
       return bar.precentage; 
    }

    void setPrecentage(float value)
    {
        bar.precentage = value;
    }

    /// <summary>
    /// Deals five pairs: each drawn child index goes on a random left player and the next index on
    /// a random right player, so every pair spans both rows. For example, a draw of 4 puts child 4
    /// on the left and child 5 on the right.
    /// </summary>
    void putQ()
    {
        Randomizer rRight = new Randomizer(playerRight, false);
        Randomizer rLeft = new Randomizer(playerLeft, false);

        for (int i = 0; i < 5; i++)
        {
            int oneChild = imageRandom.getRandom(false);
            int otherChild = oneChild + 1;
            
            playerLeft[rLeft.getRandom(false)].icon.setCurrentChildIndex(oneChild);
            playerRight[rRight.getRandom(false)].icon.setCurrentChildIndex(otherChild);
        }

        // putQ re-enables input itself, so doReset's new deal is clickable while the overlay is
        // still fading back.
        canClick = true;
    }
}
