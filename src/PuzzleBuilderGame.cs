/*
 * Runs a puzzle in which a figure appears at a random rotation, and the player must turn it
 * upright with the rotate button and then click the matching slot in the current level. Start
 * gathers the clickable slot objects from the level's child sequences and subscribes them, and
 * DoStart picks an unused figure for each turn. A correct match flies the figure into its slot and
 * reveals the slot's sprite. When every slot is filled the game ends good; wrong clicks cost lives
 * and end it bad at zero.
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
public class PuzzleBuilderGame : MainGameScript
{
    public AudioClip BadFx;
    public AudioClip GoodFX;
    public AudioClip clickFX;
    public LifeHUD lifeHud;

    public ObjectSequence FiguresSequence;
    public PuzzleLevelManager Manager;
    private Randomizer FigureRandom;
    private int FigureIndex;

    /// <summary>
    /// Figures already shown; DoStart keeps drawing until it gets one not in this list.
    /// </summary>
    private List<int> UsedFigureIndex = new List<int>();
    /// <summary>
    /// Indexes into PuzzleObjects of slots already filled; the rotate button leaves their colliders
    /// disabled.
    /// </summary>
    private List<int> ClickedFigures = new List<int>();

    private GameObject[] PuzzleObjects;

    private ObjectSequence[] PuzzleChildFigures;
    public GameObject RotateButton;

    private Transform rotObject;
    public bool canClick;
    private SoundManager sManager;
    private SoundClip BadFXClip;
    private SoundClip GoodFXClip;
    private SoundClip clickFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        FigureRandom = new Randomizer(0, Manager.max);
        // Each ObjectSequence under the current level is one slot, and its current child is the
        // clickable object, so PuzzleChildFigures and PuzzleObjects share indexes.
        PuzzleChildFigures = Manager.LevelSequence.CurrentChild.transform.GetComponentsInChildren<ObjectSequence>();
        PuzzleObjects = new GameObject[PuzzleChildFigures.Length];
        for (var i = 0; i < PuzzleObjects.Length; i++) PuzzleObjects[i] = PuzzleChildFigures[i].CurrentChild.gameObject;

        foreach (var g in PuzzleObjects) g.GetOrAddComponent<MouseEventSystem>().MouseEvent += PuzzlePieceHasClicked;

        RotateButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoFigureRotation;
        // Picks the figure set for this level, so FiguresSequence's current child becomes the
        // figure container for the whole game.
        FiguresSequence.setCurrentChildIndex(Manager.LevelIndex);
        DoStart();
    }

    private void DoStart()
    {
        do
        {
            FigureIndex = FigureRandom.getRandom(false);
        } while (UsedFigureIndex.Contains(FigureIndex));

        UsedFigureIndex.Add(FigureIndex);
        FiguresSequence.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(FigureIndex);
        var tmpRotation = FiguresSequence.CurrentChild.transform.eulerAngles;
        var phases = new[] { -180f, -90f, 90f, 0f };
        // With int arguments, Random.Range excludes the upper bound, so this picks index 0, 1 or 2
        // and the figure starts at -180, -90 or 90 degrees, never upright.
        var value = UnityEngine.Random.Range(0, phases.Length - 1);
        tmpRotation.z = phases[value];
        FiguresSequence.CurrentChild.transform.eulerAngles = tmpRotation;
        // Fades in the chosen figure's sprite, which sits two sequences down, and turns clicks on
        // once the fade finishes.
        FiguresSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>()
            .CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.4f)
            .OnComplete(delegate { canClick = true; });
        // The rotate button turns this container, the same transform whose z rotation
        // PuzzlePieceHasClicked checks.
        rotObject = FiguresSequence.CurrentChild.transform;
    }

    private void DoFigureRotation(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // Clicks stay blocked during the short button bounce and come back when it finishes.
            canClick = false;
            sManager.Play(clickFXClip);
            target.transform.DOScale(1.1f, 0.1f).SetEase(Ease.OutBack).OnComplete(delegate
            {
                target.transform.DOScale(1f, 0.05f).SetEase(Ease.OutBack).OnComplete(delegate { canClick = true; });
            });
            var tmpRotation = rotObject.transform.eulerAngles;
            tmpRotation.z += 90;
            tmpRotation.z = Geom.normalRotation(tmpRotation.z);
            rotObject.transform.eulerAngles = tmpRotation;
            // Each rotation re-enables the colliders of unfilled slots, including those disabled
            // by a wrong click, so a wrong slot costs at most one life per orientation.
            for (var i = 0; i < PuzzleObjects.Length; i++)
                if (!ClickedFigures.Contains(i))
                    PuzzleObjects[i].GetComponent<PolygonCollider2D>().enabled = true;
        }
    }

    private void PuzzlePieceHasClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            var targetIndex = System.Array.IndexOf(PuzzleObjects, target);
            // A slot matches when its sequence index equals the figure's index within the figure
            // sequence.
            var targetSequenceIndex = PuzzleChildFigures[targetIndex].CurrentChildIndex;
            var currentFigureIndex =
                FiguresSequence.CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex;
            var currentFigureRotation = FiguresSequence.CurrentChild.transform.eulerAngles.z;

            // The z rotation must read exactly 0, so even the correct slot is rejected until the
            // figure has been turned upright.
            if (targetSequenceIndex == currentFigureIndex && currentFigureRotation == 0)
            {
                Debug.Log("Good!");
                canClick = false;
                ClickedFigures.Add(targetIndex);
                var MovingFigure = FiguresSequence.CurrentChild.GetComponent<ObjectSequence>();
                MovingFigure.CurrentChild.transform.DOScale(1, 0.5f);
                PuzzleObjects[targetIndex].GetComponent<PolygonCollider2D>().enabled = false;
                // The figure flies to the slot's object. On arrival it is hidden at once and the
                // slot's sprite becomes fully opaque, so the piece appears in place.
                MovingFigure.CurrentChild.transform.DOMove(
                    PuzzleChildFigures[targetIndex].CurrentChild.transform.position,
                    0.5f).OnComplete(delegate
                {
                    sManager.Play(GoodFXClip);
                    MovingFigure.CurrentChild.transform.DOScale(0, 0);
                    PuzzleChildFigures[targetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0);
                    // Ends good when every slot is filled, otherwise shows the next figure;
                    // canClick stays false until DoStart's fade ends.
                    if (ClickedFigures.Count >= PuzzleChildFigures.Length)
                        Invoke("DoEndGame", 0.5f);
                    else
                        Invoke("DoStart", 0.6f);
                });
            }
            else
            {
                sManager.Play(BadFXClip);
                PuzzleObjects[targetIndex].GetComponent<PolygonCollider2D>().enabled = false;
                Debug.Log("Bad!");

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
        Debug.Log("END GAME GOOD!");
        die(MainGameScript.END_STATE_GOOD);
    }
}
