/*
 * Runs a turn-based hockey game over a list of level prefabs. Input is captured in Update and used
 * in FixedUpdate, which moves a shot through shotState: 0 waits for the puck to stop, 1 aims with
 * the arrow, 2 sets power with the bar, and then the puck is launched. A puck entering enemyGate
 * advances to the next level. After three shots without a goal, doEnemyScore animates an enemy
 * carrying the puck into playerGate, takes a life and replays the level.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using UnityEngine;

public class HokeyGame : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;

    public GameObject[] levels;
    public HokeyPuck puck;
    public int levelIndex;
    public Transform enemyShootPosition;
    public GameObject playerGate;
    public GameObject enemyGate;
    public ObjectSequence enemyScore;
    public ObjectSequence playerScore;
    public float maxForce = 500f;

    private int shotState;
    /// <summary>
    /// Counts launches in the current level; at 3 the enemy takes its turn.
    /// </summary>
    private int shotCounter;
    private bool shouldShoot;
    private bool hasLevel;
    private bool canClick = true;
    private GameObject currentLevel;
    private Vector3 puckInitPosition;
    private bool enemyIsShooting;
    private TimeCalculator enemyTCalc = new TimeCalculator(1.0f, 0.25f);
    private SoundManager sManager;
    private SoundClip ClickFXClip;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        ClickFXClip = sManager.addSound(ClickFX, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");

        puckInitPosition = puck.transform.position;
        renderLevel();
        puck.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += puckEnteredGate;
    }

    void puckEnteredGate(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Goals that happen while the enemy moves the puck are not counted for the player, nor
        // is the same goal twice while the next level loads.
        if (other.transform.parent.gameObject == enemyGate && !enemyIsShooting && shotState != -1)
        {
            canClick = false;
            shotState = -1;
            playerScore.CurrentChildIndex++;
            sManager.Play(GoodFXClip);

            Debug.Log("end level good!");

            // levelIndex is raised before the delay, so renderLevel loads the next level, or ends
            // the game if none is left.
            levelIndex++;

            StartCoroutine(goNextLevel());
        }
    }

    IEnumerator goNextLevel()
    {
        yield return new WaitForSeconds(0.7f);
        renderLevel();
    }

    /// <summary>
    /// The puck is made dynamic again after the enemy's kinematic turn, and calling StopArrow then
    /// StopBar leaves the arrow tween paused and no bar tween running.
    /// </summary>
    void renderLevel()
    {
        if (levelIndex >= levels.Length)
        {
            Debug.Log("end game good!");
            die(MainGameScript.END_STATE_GOOD);
            return;
        }

        if (currentLevel != null)
        {
            Destroy(currentLevel);
        }

        puck.body.velocity = Vector2.zero;
        puck.StopArrow();
        puck.StopBar();
        puck.transform.position = puckInitPosition;
        puck.body.bodyType = RigidbodyType2D.Dynamic;

        // Each level is an instantiated copy, so the Destroy above removes only the copy.
        currentLevel = Instantiate(levels[levelIndex]);
        currentLevel.SetActive(true);

        enemyIsShooting = false;

        canClick = true;
        
        hasLevel = true;
        shotState = 0;
        shotCounter = 0;
    }

    void Update()
    {
        if (!hasLevel)
            return;

        // Either button counts; the press is stored in shouldShoot because button-down state lasts
        // only for one frame, and FixedUpdate may not run on that frame.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            if (canClick)
            {
                sManager.Play(ClickFXClip);
                shouldShoot = true;
            }
        }
    }

    private void FixedUpdate()
    {
        if (!hasLevel)
            return;

        // Moves to the next phase only when the puck is at rest; for example, after the third
        // launch shotCounter is 3, so the enemy's turn starts once instead of a new aim.
        if (shotState == 0 && puck.body.velocity == Vector2.zero)
        {
            if (shotCounter >= 3)
            {
                if (!enemyIsShooting)
                {
                    enemyIsShooting = true;
                    canClick = false;
                    StartCoroutine(doEnemyScore());
                }
            }
            else
            {
                puck.StartShoot();
                shotState++;
                canClick = true;
            }
        }

        if (shouldShoot)
        {
            shouldShoot = false;

            bool shoot = false;

            switch (shotState)
            {

                case 1:
                    puck.StopArrow();
                    shoot = true;
                    break;

                case 2:
                    puck.StopBar();
                    shoot = true;
                    break;
            }

            if (shoot)
            {
                // Steps 1 to 2 and 2 to 0; reaching 0 launches the puck with force scaled by the
                // bar, for example 500 at 40 percent gives 200.
                shotState = shotState + 1 < 3 ? shotState + 1 : 0;

                if (shotState == 0)
                {
                    puck.body.bodyType = RigidbodyType2D.Dynamic;
                    Geom.launchObj(puck.body, puck.transform.position, puck.direction.transform.position, (this.maxForce * (puck.bar.precentage / 100.0f)));
                    shotCounter++;
                    canClick = false;
                }
            }
        }
    }

    IEnumerator doEnemyScore()
    {
        // Picks the enemy from the level's ObjectSequence children, at random when there are
        // several; a kinematic puck lets the tweens move it without physics.
        ObjectSequence[] pieces = currentLevel.GetComponentsInChildren<ObjectSequence>();
        puck.body.bodyType = RigidbodyType2D.Kinematic;
        GameObject enemy;

        if (pieces.Length == 1)
        {
            enemy = pieces[0].gameObject;
        }
        else
        {
            Randomizer eRandom = new Randomizer(pieces);
            enemy = pieces[eRandom.getRandom()].gameObject;
        }

        enemy.transform.LookAt2D(puck.enemyPosition);

        float t2 = enemyTCalc.calcTime(enemy.transform.position, puck.enemyPosition.position);
        enemy.transform.DOMove(puck.enemyPosition.position, t2).SetEase(Ease.Linear);
        yield return new WaitForSeconds(t2);

        enemy.transform.LookAt2D(playerGate.transform);
        // Parenting the enemy to the puck makes it follow the puck's tween to enemyShootPosition,
        // and it is returned to the level before the 0.2 s shot into playerGate.
        enemy.transform.parent = puck.transform;

        float t3 = enemyTCalc.calcTime(puck.transform.position, enemyShootPosition.position);
        puck.transform.DOMove(enemyShootPosition.position, t3).SetEase(Ease.Linear);
        yield return new WaitForSeconds(t3);

        enemy.transform.parent = currentLevel.transform;

        puck.transform.DOMove(playerGate.transform.position, 0.2f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.3f);

        enemyScore.CurrentChildIndex++;

        Debug.Log("enemy scored! take life!");
        sManager.Play(BadFXClip);

        if (lifeHud.decreaseLifes() <= 0)
        {
            Debug.Log("END GAME BAD!");
            die(MainGameScript.END_STATE_BAD);
            yield break;
        }

        // levelIndex is unchanged, so the same level is replayed with a new shot count.
        renderLevel();
    }
}
