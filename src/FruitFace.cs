/*
 * Runs a matching game in which Start picks a random face, plays its sound and attaches click
 * handlers to the items, their click-back targets, the knife and the reload and relisten buttons.
 * Clicking an item picks it up, and Update then drags it with the mouse. Clicking a face part
 * whose object name equals the held item's name counts a match, and any other part costs a life.
 * Holding the knife and clicking an item that has FruitCanBeSplit swaps that item for its two
 * halves. The game ends badly when lives run out, and well once the match count reaches the face's
 * part count and the spawned particle effect reports it is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class FruitFace : MainGameScript
{
    public AudioClip badFx;
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip[] sounds;

    public LifeHUD lifeHud;
    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject relistenBtn;
    public ObjectSequence faces;
    public GameObject[] items;
    public GameObject[] itemsClickBack;
    public GameObject knife;
    public GameObject reloadButton;

    /// <summary>
    /// Every input handler checks this flag. It is cleared while a correct match fades in and when
    /// the game ends.
    /// </summary>
    public bool canClick;

    /// <summary>
    /// The item currently following the mouse, or null. While it is held, its ItemClicked handler
    /// is removed and it sits on layer 2, Unity's built-in Ignore Raycast layer.
    /// </summary>
    private GameObject selectedItem;
    private bool knifeSelected;
    private Vector3 mousePos;
    /// <summary>
    /// Parallel to items: each position is found through Array.IndexOf on items, and itemsClickBack
    /// uses the same indexing.
    /// </summary>
    private Vector3[] itemsInitialPositions;
    /// <summary>
    /// Face parts that already took a wrong click during the current hold. Further clicks on them
    /// are ignored until a new pick or a match replaces the list.
    /// </summary>
    private List<GameObject> alreadyClicked;
    private Vector3 knifeOriginalPosition;

    /// <summary>
    /// Count of correct matches. It is compared with the current face's child count to detect the
    /// win.
    /// </summary>
    private int faceItemsClicked;
    private int soundIndex;

    private SoundManager sManager;
    private SoundClip badFXClip;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    private SoundClip[] soundFXClips;
    private AudibleSound faceSound;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        badFXClip = sManager.addSound(badFx);
        goodFXClip = sManager.addSound(goodFX);
        clickFXClip = sManager.addSound(clickFX);
        soundFXClips = new SoundClip[sounds.Length];
        for (var index = 0; index < sounds.Length; index++)
            soundFXClips[index] =
                sManager.addSound(sounds[index]);
        // Uses GetOrAddComponent so the handler is attached even when the button already has a
        // MouseEventSystem.
        relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;
        alreadyClicked = new List<GameObject>();


        // The face index also picks the sound, shifted down by one and clamped at zero. For
        // example, face 0 and face 1 both use sound 0, and face 3 uses sound 2.
        var facesRandom = UnityEngine.Random.Range(0, faces.children.Length);
        faces.setCurrentChildIndex(facesRandom);
        soundIndex = facesRandom - 1;
        if (soundIndex < 0)
        {
            soundIndex = 0;
        }

        // The 0.1 s delay lets Start methods that choose a face part's shown child, such as
        // FaceItemController's random pick, run before the shown children are read.
        Invoke("AddMouseClickEventToFaceItems", 0.1f);
        itemsInitialPositions = new Vector3[items.Length];
        for (var i = 0; i < items.Length; i++)
        {
            itemsInitialPositions[i] = items[i].transform.position;
            items[i].GetOrAddComponent<MouseEventSystem>().MouseEvent += ItemClicked;
        }

        foreach (var item in itemsClickBack)
            item.AddComponent<MouseEventSystem>().MouseEvent += ItemClickBackClicked;

        knife.GetOrAddComponent<MouseEventSystem>().MouseEvent += KnifeClicked;
        knifeOriginalPosition = knife.transform.position;

        reloadButton.AddComponent<MouseEventSystem>().MouseEvent += ReloadButtonClicked;


        StartCoroutine(SaySound());

        canClick = true;
    }

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK || !canClick || !canPlaySound) return;
        // Relisten is ignored while a SaySound run still holds canPlaySound false.
        StartCoroutine(SaySound());
    }

    private bool canPlaySound = true;

    /// <summary>
    /// Blocks replays for the clip's full length by waiting faceSound.Length seconds before setting
    /// canPlaySound back to true.
    /// </summary>
    private IEnumerator SaySound()
    {
        canPlaySound = false;
        faceSound = sManager.Play(soundFXClips[soundIndex]);
        yield return new WaitForSeconds(faceSound.Length);
        faceSound = null;
        canPlaySound = true;
    }


    private void ItemClickBackClicked(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK || !canClick) return;
        MoveBackItem();
    }

    private void ReloadButtonClicked(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK || !canClick) return;
        // Drops any held item before the fruit objects are reset.
        MoveBackItem();
        // Assumes items 0 to 7 are the cut halves and every later item is a whole fruit; this
        // restores the uncut state, so items must have more than 8 entries.
        for (var i = 0; i <= 7; i++)
            if (items[i].activeSelf)
                items[i].SetActive(false);
        for (var i = 8; i < items.Length; i++)
            if (!items[i].activeSelf)
                items[i].SetActive(true);
    }

    /// <summary>
    /// Attaches FaceItemClicked to the child that each part of the chosen face currently shows.
    /// Matching later compares these objects' names with the held item's name.
    /// </summary>
    private void AddMouseClickEventToFaceItems()
    {
        foreach (Transform facePart in faces.CurrentChild.transform)
            facePart.gameObject.GetComponent<ObjectSequence>().CurrentChild.AddComponent<MouseEventSystem>()
                .MouseEvent += FaceItemClicked;
    }

    /// <summary>
    /// Drops any held item first, then hands the mouse to the knife. The handler is removed so the
    /// knife cannot be clicked again while held. ItemClicked puts the knife back and adds the
    /// handler again.
    /// </summary>
    private void KnifeClicked(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK || !canClick) return;
        MoveBackItem();
        knife.GetComponent<MouseEventSystem>().MouseEvent -= KnifeClicked;
        sManager.Play(clickFXClip);
        knifeSelected = true;
        knife.layer = 2;
        knife.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
    }

    /// <summary>
    /// Clears selectedItem at once so Update stops dragging, then tweens the item home over 0.2 s.
    /// Its click handler and layer come back only when the tween completes, so the item cannot be
    /// picked up again while it is moving.
    /// </summary>
    private void MoveBackItem()
    {
        if (selectedItem == null) return;
        var deselectedItem = selectedItem;
        selectedItem = null;
        var indexItem = Array.IndexOf(items, deselectedItem);
        itemsClickBack[indexItem].SetActive(false);
        deselectedItem.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";

        deselectedItem.transform.DOMove(itemsInitialPositions[indexItem], .2f)
            .SetEase(Ease.Linear).OnComplete(() =>
            {
                deselectedItem.GetComponent<MouseEventSystem>().MouseEvent += ItemClicked;
                deselectedItem.layer = 0;
            });
    }


    /// <summary>
    /// Does nothing unless an item is held. A correct match snaps the item straight home without a
    /// tween, and it removes this handler from the target, so each face part counts once.
    /// </summary>
    private void FaceItemClicked(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK || !canClick || alreadyClicked.Contains(target)) return;

        if (selectedItem == null)
            return;
        if (selectedItem.name == target.name)
        {
            canClick = false;
            target.GetComponent<MouseEventSystem>().MouseEvent -= FaceItemClicked;
            alreadyClicked = new List<GameObject>();
            Debug.Log("GOOD CLICK");
            sManager.Play(goodFXClip);
            var indexItem = Array.IndexOf(items, selectedItem);
            itemsClickBack[indexItem].SetActive(false);
            selectedItem.transform.position = itemsInitialPositions[indexItem];
            selectedItem.GetComponent<MouseEventSystem>().MouseEvent += ItemClicked;
            selectedItem.layer = 0;
            selectedItem.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
            selectedItem = null;
            faceItemsClicked++;

            // Fades the matched part to full opacity, then decides the outcome. For example, a
            // face with 4 parts ends on the 4th match and spawns the effect; earlier matches only
            // reopen input.
            target.GetComponent<SpriteRenderer>().DOFade(1, .1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (faceItemsClicked >= faces.CurrentChild.transform.childCount)
                {
                    Debug.Log("END GAME GOOD");
                    var goodEffect =
                        Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity);
                    goodEffect.ParticleSystemDone += GoodEffectDone;
                }
                else
                {
                    alreadyClicked = new List<GameObject>();
                    canClick = true;
                }
            });
        }
        else
        {
            Debug.Log("BAD CLICK");
            sManager.Play(badFXClip);
            // decreaseLifes returns the lives left, and zero or fewer ends the game.
            var nLifes = lifeHud.decreaseLifes();
            if (nLifes <= 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD!");
                die(MainGameScript.END_STATE_BAD);
            }
            else
            {
                // Records the wrong part so clicking it again during this hold costs no extra
                // life, then sends the item home.
                alreadyClicked.Add(target);
                MoveBackItem();
            }
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        die(MainGameScript.END_STATE_GOOD);
    }


    /// <summary>
    /// While the knife is held, any item click uses the knife up. Only an item with FruitCanBeSplit
    /// is cut, which activates its halves and hides the whole fruit. The knife tweens home over 0.3
    /// s and becomes clickable again when the tween completes.
    /// </summary>
    private void ItemClicked(GameObject target, MouseEventType type)
    {
        if (type != MouseEventType.MOUSE_CLICK || !canClick) return;

        if (knifeSelected)
        {
            sManager.Play(clickFXClip);

            var fruitScript = target.GetComponent<FruitCanBeSplit>();
            if (fruitScript != null)
            {
                fruitScript.upperHalf.SetActive(true);
                fruitScript.bottomHalf.SetActive(true);
                target.SetActive(false);
            }

            knifeSelected = false;
            knife.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
            knife.transform.DOMove(knifeOriginalPosition, .3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                knife.GetComponent<MouseEventSystem>().MouseEvent += KnifeClicked;
                knife.layer = 0;
            });
        }
        else
        {
            // Without the knife, the click picks up the target. If another item is already held,
            // it is swapped out.
            var indexItem = Array.IndexOf(items, target);
            if (selectedItem == null)
            {
                alreadyClicked = new List<GameObject>();
                target.GetComponent<MouseEventSystem>().MouseEvent -= ItemClicked;
                target.layer = 2;
                target.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                sManager.Play(clickFXClip);
                selectedItem = target;
                itemsClickBack[indexItem].SetActive(true);
            }
            else
            {
                // Swap case: the new item is taken at once, while the old item tweens home. The
                // old item regains its handler and layer only when that tween completes.
                sManager.Play(clickFXClip);
                alreadyClicked = new List<GameObject>();
                var deselectedItem = selectedItem;

                selectedItem.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";

                var deselectedIndex = Array.IndexOf(items, selectedItem);
                itemsClickBack[deselectedIndex].SetActive(false);

                target.GetComponent<MouseEventSystem>().MouseEvent -= ItemClicked;
                selectedItem = target;
                target.layer = 2;
                target.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                itemsClickBack[indexItem].SetActive(true);

                deselectedItem.transform.DOMove(itemsInitialPositions[deselectedIndex], .2f)
                    .SetEase(Ease.Linear).OnComplete(() =>
                    {
                        deselectedItem.GetComponent<MouseEventSystem>().MouseEvent += ItemClicked;
                        deselectedItem.layer = 0;
                        deselectedItem.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                    });
            }
        }
    }

    private void Update()
    {
        // Sets z to 0 after ScreenToWorldPoint, because that point takes the camera's z and the
        // dragged object must stay on the 2D plane.
        if (selectedItem != null)
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            selectedItem.transform.position = mousePos;
        }

        if (knifeSelected)
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
            knife.transform.position = mousePos;
        }
    }
}
