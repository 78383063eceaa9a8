/*
 * Runs a drag-to-clean mini game for one of two characters picked at random, using the wash items
 * strictly in order. Each item is picked by a click and then follows the mouse in Update. Item 0
 * is applied by clicking the mouth, which tweens it through the two mouth end points and shows the
 * toothpaste. Later items count strokes that alternate past the left and right end points. Each
 * finished item tweens home, is dimmed and advances washItemIndex; after the last one a particle
 * effect plays and its done event ends the game. canClick and washItemMovable block input while
 * tweens run.
 */
using UnityEngine;
using EduUtils.GameUtil;
using DG.Tweening;
using UnityEngine.SceneManagement;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Interface;

public class WashUnicornOrRoboleu : MainGameScript
{
    public AudioClip brushFx;
    public AudioClip goodFX;
    public AudioClip clickFX;


    public ParticleSystemCleaner goodEffectPrefab;
    public ObjectSequence character;
    public GameObject[] washItems;
    public SpriteRenderer[] washItemRenderers;
    /// <summary>
    /// Strokes needed per item; this also sets the alpha step to 1 / brushesNeededToClean, so the
    /// default 5 changes alpha by 0.2 per stroke.
    /// </summary>
    public int brushesNeededToClean = 5;
    public MultiDimensionalGameObjectArray[] dirtSpots;
    public MultiDimensionalGameObjectArray[] mouthEndPoints;
    public GameObject[] mouths;
    public SpriteRenderer[] toothpastes;
    public ParticleSystem[] toothpasteBubbles;
    public GameObject waterParticles;
    public bool canClick = false;
    /// <summary>
    /// Which end point the next stroke must cross: true needs a move left of end point 0, false a
    /// move right of end point 1.
    /// </summary>
    private bool needToBrushLeft = true;

    private int charIndex;
    private int washItemIndex;
    /// <summary>
    /// True while the picked item follows the mouse; Update and MouthClicked ignore the item
    /// otherwise.
    /// </summary>
    private bool washItemMovable = false;
    private Vector3 mousePos;
    private Vector3[] washItemOriginalPositions;
    private int brushNumber = 0;

    //Audio
    private SoundManager sManager;
    private SoundClip brushFXClip;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        brushFXClip = sManager.addSound(brushFx, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        washItemOriginalPositions = new Vector3[washItems.Length];
        for (int i = 0; i < washItems.Length; i++)
        {
            washItems[i].AddComponent<MouseEventSystem>().MouseEvent += WashItemClicked;
            washItemOriginalPositions[i] = washItems[i].transform.position;
        }
        // A value above 0.5 picks character 0, anything else picks 1; this charIndex selects the
        // toothpaste, mouth, dirt spots and end points for the whole game.
        charIndex = Random.value > 0.5f ? 0 : 1;

        character.setCurrentChildIndex(charIndex);
        // The toothpaste stays hidden until item 0 reaches the mouth.
        toothpastes[charIndex].gameObject.SetActive(false);

        mouths[charIndex].AddComponent<MouseEventSystem>().MouseEvent += MouthClicked;

        canClick = true;
    }

    private void MouthClicked(GameObject target, MouseEventType type)
    {
        // The mouth only reacts once an item has been picked up.
        if (!washItemMovable) return;
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                canClick = false;
                washItemMovable = false;
                sManager.Play(clickFXClip);
                // Unsubscribing makes the mouth sequence run only once; item 0 can only advance
                // through it, because strokes count only from index 1.
                mouths[charIndex].GetComponent<MouseEventSystem>().MouseEvent -= MouthClicked;
                // Chains three tweens: to end point 0 in 0.2 s, across to end point 1 in 1 s, then
                // home in 0.5 s, with input off until the last one completes.
                washItems[washItemIndex].transform.DOMove(mouthEndPoints[charIndex][0].transform.position, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
               {
                   sManager.Play(goodFXClip);
                   toothpastes[charIndex].gameObject.SetActive(true);
                   washItems[washItemIndex].transform.DOMove(mouthEndPoints[charIndex][1].transform.position, 1f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        washItems[washItemIndex].transform.DOMove(washItemOriginalPositions[washItemIndex], 0.5f).SetEase(Ease.Linear).OnComplete(() =>
   {
       // A used item moves to the Foreground2 layer at alpha 0.4, and the next item is set to
       // opaque white.
       washItemRenderers[washItemIndex].sortingLayerName = "Foreground2";
       washItemRenderers[washItemIndex].color = new Color(washItemRenderers[washItemIndex].color.r, washItemRenderers[washItemIndex].color.g, washItemRenderers[washItemIndex].color.b, 0.4f);
       washItemIndex++;
       washItemRenderers[washItemIndex].color = Color.white;
       // Bubbles appear when item 1 becomes current, and ManageToothPasteBubbles then raises their
       // alpha with each stroke.
       if (washItemIndex == 1)
       {
           toothpasteBubbles[charIndex].gameObject.SetActive(true);
       }

       brushNumber = 0;
       canClick = true;
   });
                    });
               });

            }
        }
    }

    private void WashItemClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                // Clicks on any item other than the current one are ignored.
                if (System.Array.IndexOf(washItems, target) != washItemIndex) return;
                sManager.Play(clickFXClip);
                // The picked item loses its handler and collider so it cannot be picked again, and
                // it is put on the Foreground3 sorting layer, or Foreground6 for item 2.
                washItems[washItemIndex].GetComponent<MouseEventSystem>().MouseEvent -= WashItemClicked;
                washItems[washItemIndex].GetComponent<PolygonCollider2D>().enabled = false;
                washItemRenderers[washItemIndex].sortingLayerName = "Foreground3";
                washItemMovable = true;

                if (washItemIndex == 2)
                {
                    washItemRenderers[washItemIndex].sortingLayerName = "Foreground6";
                }
            }

        }
    }

    void Update()
    {
        if (!canClick) return;
        if (washItemMovable)
        {
            // The item follows the mouse in world space, with z forced to 0.
            mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0f;
            washItems[washItemIndex].transform.position = mousePos;

            // Strokes count only for items from index 1, and only within 1.5 units of end point
            // 0's height; with end point 0 at y = 2, any y from 0.5 to 3.5 counts.
            if (washItemIndex >= 1 && washItems[washItemIndex].transform.position.y >= mouthEndPoints[charIndex][0].transform.position.y - 1.5f && washItems[washItemIndex].transform.position.y <= mouthEndPoints[charIndex][0].transform.position.y + 1.5f)
            {

                // Only a crossing to the side that is due counts, and it toggles needToBrushLeft,
                // so staying on one side counts once.
                if (needToBrushLeft)
                {
                    if (washItems[washItemIndex].transform.position.x <= mouthEndPoints[charIndex][0].transform.position.x)
                    {
                        // Water is shown from the first stroke of item 2 and hidden when that item
                        // is done.
                        if (washItemIndex == 2 && !waterParticles.activeSelf)
                        {
                            waterParticles.SetActive(true);
                        }
                        sManager.Play(brushFXClip);
                        brushNumber++;
                        needToBrushLeft = false;
                        ManageToothPasteBubbles();

                    }
                }
                else
                {
                    if (washItems[washItemIndex].transform.position.x >= mouthEndPoints[charIndex][1].transform.position.x)
                    {
                        if (washItemIndex == 2 && !waterParticles.activeSelf)
                        {
                            waterParticles.SetActive(true);
                        }
                        sManager.Play(brushFXClip);
                        brushNumber++;
                        needToBrushLeft = true;
                        ManageToothPasteBubbles();

                    }
                }
                // With the default 5, the fifth stroke finishes the item; for item 1 it also hides
                // all of the character's dirt spots.
                if (brushNumber >= brushesNeededToClean)
                {
                    washItemMovable = false;
                    if (washItemIndex == 1)
                    {
                        sManager.Play(goodFXClip);
                        for (int j = 0; j < dirtSpots[charIndex].elements.Length; j++)
                        {
                            dirtSpots[charIndex][j].SetActive(false);
                        }
                    }
                    else if (washItemIndex == 2 && waterParticles.activeSelf)
                    {
                        waterParticles.SetActive(false);
                    }
                    washItems[washItemIndex].transform.DOMove(washItemOriginalPositions[washItemIndex], 0.5f).SetEase(Ease.Linear).OnComplete(() =>
   {
       washItemRenderers[washItemIndex].sortingLayerName = "Foreground2";
       washItemRenderers[washItemIndex].color = new Color(washItemRenderers[washItemIndex].color.r, washItemRenderers[washItemIndex].color.g, washItemRenderers[washItemIndex].color.b, 0.4f);
       washItemIndex++;
       // Past the last item, the good effect is spawned and the game ends only when the effect
       // reports it is done.
       if (washItemIndex >= washItems.Length)
       {
           sManager.Play(goodFXClip);
           ParticleSystemCleaner particles = GameObject.Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity);
           particles.ParticleSystemDone += GoodEffectDone;

       }
       else
       {
           washItemRenderers[washItemIndex].color = Color.white;
           brushNumber = 0;
           needToBrushLeft = true;
           // Item 2 starts with the right-hand stroke instead of the left.
           if (washItemIndex == 2)
           {
               needToBrushLeft = false;
           }
       }
   });
                }
            }
        }
    }

    /// <summary>
    /// Handler for the spawned effect's done event, which ends the game with the good state.
    /// </summary>
    void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(MainGameScript.END_STATE_GOOD);
    }

    void ManageToothPasteBubbles()
    {
        // Strokes on item 1 fade the toothpaste by one step and make the bubbles more opaque by
        // the same step; strokes on item 2 fade the bubbles again.
        if (washItemIndex == 1)
        {
            toothpastes[charIndex].color = new Color(toothpastes[charIndex].color.r, toothpastes[charIndex].color.g, toothpastes[charIndex].color.b, toothpastes[charIndex].color.a - (1f / brushesNeededToClean));
            // Assigning startColor through this MainModule value writes straight to the particle
            // system.
            var main = toothpasteBubbles[charIndex].main;
            main.startColor = new Color(toothpasteBubbles[charIndex].main.startColor.color.r, toothpasteBubbles[charIndex].main.startColor.color.g, toothpasteBubbles[charIndex].main.startColor.color.b, toothpasteBubbles[charIndex].main.startColor.color.a + (1f / brushesNeededToClean));
        }
        else if (washItemIndex == 2)
        {
            var main = toothpasteBubbles[charIndex].main;
            main.startColor = new Color(toothpasteBubbles[charIndex].main.startColor.color.r, toothpasteBubbles[charIndex].main.startColor.color.g, toothpasteBubbles[charIndex].main.startColor.color.b, toothpasteBubbles[charIndex].main.startColor.color.a - (1f / brushesNeededToClean));
        }

    }
}
