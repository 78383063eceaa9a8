/*
 * Runs a race in which the player steers an ambulance up and down while an existing tween with the
 * id "trace" drives the course. Update copies that tween's progress onto a bar and turns held
 * clicks on the arrow objects into mover steps. Each trigger the ambulance enters costs a life
 * after a delay and removes the obstacle. The game ends bad when lives run out, or good once
 * DoEndGame drives the ambulance to the hospital.
 */
using DG.Tweening;
using EduUtils.Characters;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class AmbulanceRaceGame : MainGameScript
{
    public AudioClip BadFx;
    public AudioClip GoodFX;
    public LifeHUD lifeHud;
    public ParticleSystemCleaner PoofExplosion, WatherFX;
    public GameObject[] Arrows;
    public GameObject Ambulance;
    public ArrowKeyMover Mover;
    public ScalingBar Barr;
    private Tween mainTween;
    public float delay;
    public Transform Hospital;
    private SoundManager sManager;
    private SoundClip BadFXClip;
    private SoundClip GoodFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        Ambulance.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ObstacleTriggerEntered;
        // At least one tween must be registered under the id "trace" before Start runs; the first
        // match found is used.
        mainTween = DOTween.TweensById("trace")[0];
    }

    private void ObstacleTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        StartCoroutine(DoObstacleEffect(other));
    }

    private System.Collections.IEnumerator DoObstacleEffect(Collider2D other)
    {
        yield return new WaitForSeconds(delay);
        sManager.Play(BadFXClip);
        // The life check comes first, so the final hit ends the game without spawning an effect or
        // destroying the obstacle.
        if (lifeHud.decreaseLifes() <= 0)
        {
            Debug.Log("END GAME BAD!");
            die(MainGameScript.END_STATE_BAD);
            yield break;
        }
        // Obstacles named "wather" get the water effect, and any other name gets the poof.
        if (other.gameObject.name == "wather")
            Instantiate(WatherFX, other.transform.position, Quaternion.identity);
        else
        Instantiate(PoofExplosion, other.transform.position, Quaternion.identity);
        Destroy(other.gameObject);
    }

    public void DoEndGame()
    {
        sManager.Play(GoodFXClip);
        Mover.canMove = false;
        // Moves the ambulance over 2 seconds to a point 1.5 left of and 1.7 below the hospital,
        // then calls End half a second later; Invoke uses the method name, so End must keep its
        // name.
        Ambulance.transform.DOMove(
                new Vector3(Hospital.transform.position.x - 1.5f, Hospital.transform.position.y - 1.7f, 0), 2)
            .OnComplete(delegate { Invoke("End", 0.5f); });
    }

    private void End()
    {
        Debug.Log("END GAME GOOD!");
        die(MainGameScript.END_STATE_GOOD);
    }

    private void Update()
    {
        // Once past 99.5 percent, the bar snaps to 100 and stops reading the tween, so it ends
        // exactly full.
        if (Barr.precentage <= 99.5f)
        {
            Barr.precentage = mainTween.ElapsedPercentage(true) * 100;
        }
        else
        {
            Barr.precentage = 100;
        }

        if (Input.GetMouseButton(0))
        {
            // A raycast with zero direction returns the collider under the cursor; while the
            // button is held, the mover takes a step every frame.
            var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider == null) return;
            if (hit.collider.gameObject.name == "up_arrow")
            {
                Mover.moveUp();
            }

            if (hit.collider.gameObject.name == "down_arrow")
            {
                Mover.moveDown();
            }
        }
    }
}
