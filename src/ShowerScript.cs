/*
 * Runs a reaction game in which characters take turns scratching, and the player must click a
 * character while it scratches to give it a shower. ShowerGame picks a free character every three
 * seconds through makeOneScratch and calls ShowerCharacter.scratch, which clears canScratch for
 * the length of the scratch animation. A click inside that window calls shower, while a click on
 * an idle character costs a life, at most once per scratch round. ShowerCharacter's coroutine
 * plays the shampoo and water sequence and then raises ShowerDone, which ShowerGame counts until
 * toShower is reached.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class ShowerCharacter : MonoBehaviour
{
    public ObjectSequence character;
    Animator anim;
    public bool isShowering;
    public GameObject showerHeadPrefab, shampooPrefab, waterDropPrefab, effectPrefab;
    bool dropletTouched;

    public event UnityAction ShowerDone;
    void Start()
    {
        // The Animator is cached from whichever child the sequence shows at Start, so scratch
        // keeps driving that Animator even if the sequence's child changes later.
        anim = character.CurrentChild.GetComponent<Animator>();
    }
    /// <summary>
    /// False only while a scratch animation is running; ShowerGame treats that window as the moment
    /// a click counts as correct.
    /// </summary>
    public bool canScratch = true;
    private void scratchDone()
    {
        canScratch = true;
    }
    public void scratch()
    {
        if (!isShowering)
        {
            if (canScratch)
            {
                canScratch = false;

                anim.Play("scrach", 0);
                
                // The flag comes back after the animation length: 3.05 seconds when the sequence
                // shows child 1, and 2.0 seconds for any other child. Invoke looks the method up
                // by name, so renaming scratchDone breaks this call.
                Invoke("scratchDone", character.CurrentChildIndex == 1 ? 3.05f : 2.0f);
            }
        }
    }
    public void shower()
    {
        isShowering = true;
        StartCoroutine(doShower());
    }
    /// <summary>
    /// After the droplet lands, the fixed waits add up to 7 seconds (0.7 + 0.5 + 2 + 0.3 + 0.5 + 3)
    /// before isShowering is cleared. That comes on top of the first 0.5 seconds and however long
    /// the droplet takes to fall.
    /// </summary>
    IEnumerator doShower()
    {
        GameObject shampoo = Instantiate(shampooPrefab);
        shampoo.transform.position = new Vector3(gameObject.transform.position.x, 7.1f, 0);
        Rigidbody2D droplet = shampoo.GetComponentInChildren<Rigidbody2D>();
        // The droplet stays hidden while the bottle descends for 0.5 seconds, and it gets physics
        // only after the bottle arrives, so it falls from the lowered position.
        droplet.gameObject.SetActive(false);
        shampoo.transform.DOMoveY(5.54f, 0.5f).SetEase(Ease.Linear);
        // The listener is attached and the flag cleared before the droplet is activated, so no
        // contact is missed and none is left over from an earlier shower.
        droplet.gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += dropletTouch;
        dropletTouched = false;
        yield return new WaitForSeconds(0.5f);
        droplet.gameObject.SetActive(true);
        droplet.simulated = true;
        // Polls once per frame; dropletTouch ignores which collider was hit, so any contact ends
        // the wait.
        while (!dropletTouched)
        {
            yield return new WaitForEndOfFrame();
        }
        Destroy(droplet.gameObject);
        shampoo.transform.DOMoveY(7.1f, 0.5f).SetEase(Ease.Linear);
        GameObject effect = Instantiate(effectPrefab, gameObject.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.7f);
        Destroy(shampoo);
        GameObject showerHead = Instantiate(showerHeadPrefab);
        showerHead.transform.position = new Vector3(gameObject.transform.position.x,6.73f,0);
        showerHead.transform.DOMoveY(5.34f, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);
        ParticleSystem waterEffect = showerHead.GetComponentInChildren<ParticleSystem>();
        waterEffect.Play();
        yield return new WaitForSeconds(2f);
        // The splash effect created at the first contact is removed 3.2 seconds after it appeared.
        Destroy(effect);
        yield return new WaitForSeconds(0.3f);
        Destroy(waterEffect.gameObject);
        showerHead.transform.DOMoveY(6.73f, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);
        Destroy(showerHead);
        // During this pause the character still counts as showering, so clicks and new scratches
        // skip it until ShowerDone fires.
        yield return new WaitForSeconds(3f);
        isShowering = false;
        ShowerDone?.Invoke();
    }

    private void dropletTouch(ColliderEventSystem eventTarget, Collider2D other)
    {
        dropletTouched = true;
    }
}
public class ShowerCharacterEvent : GenericMouseEvent<ShowerCharacter> { }

public class ShowerGame : EduUtils.Interface.MainGameScript
{
    public AudioClip GoodFX, BadFX;
    public LifeHUD lifeHud;
    public ShowerCharacter[] characters;
    Randomizer characterRandom;
    /// <summary>
    /// Characters that already cost a life in the current scratch round; makeOneScratch replaces
    /// the list each time a scratch starts.
    /// </summary>
    List<ShowerCharacter> badClick = new List<ShowerCharacter>();
    int showered;
    SoundManager sManager;
    SoundClip goodFXClip, badFXClip;
    public int toShower = 20;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(GoodFX, "SFX");
        badFXClip = sManager.addSound(BadFX, "SFX");
        // Starts the scratch cycle with one attempt right away and then one every 3 seconds, until
        // showerDone cancels it.
        InvokeRepeating("makeOneScratch", 0.0f, 3.0f);
        characterRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(characters);
        foreach (var c in characters)
        {
            c.gameObject.AddComponent<ShowerCharacterEvent>().MouseEvent += doCharClick;
            c.ShowerDone += showerDone;
        }
    }
    private void showerDone()
    {
        showered++;
        // showered keeps counting after the target is met, because showers already running still
        // finish, so the gameIsDead check keeps die from being called again.
        if (showered >= toShower)
            if (!gameIsDead)
            {
                CancelInvoke("makeOneScratch");
                Debug.Log("end game good!");
                die(END_STATE_GOOD);
            }
    }
    private void doCharClick(ShowerCharacter target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (!gameIsDead)
            {
                if (!target.isShowering)
                {
                    // A character that is not showering and has canScratch false is mid-scratch,
                    // which is the correct moment to click; clicks on showering characters do
                    // nothing.
                    if (!target.canScratch)
                    {
                        sManager.Play(goodFXClip);
                        Debug.Log("good click!");
                        target.shower();
                    }
                    else
                    {
                        // Repeated clicks on the same idle character are ignored until
                        // makeOneScratch resets badClick, so each character costs at most one life
                        // per round.
                        if (!badClick.Contains(target))
                        {
                            badClick.Add(target);
                            sManager.Play(badFXClip);
                            Debug.Log("bad click!");
                            if (lifeHud.decreaseLifes() <= 0)
                            {
                                Debug.Log("END GAME BAD!");
                                die(END_STATE_BAD);
                            }
                        }
                    }
                }
            }
        }
    }
    private void makeOneScratch()
    {
        // The scan comes first so the retry loop below runs only when some character is both able
        // to scratch and not showering; otherwise that loop could never end.
        bool hasOneAvailable = false;
        foreach (var c in characters)
        {
            if (c.canScratch)
                if(!c.isShowering)
                {
                    hasOneAvailable = true;
                    break;
                }
        }
        if (hasOneAvailable)
        {
            bool scratched = false;
            int rdm = -1;
            while (!scratched)
            {
                // The drawn value indexes characters directly, because the randomizer was built
                // from that array.
                rdm = characterRandom.getRandom(false);
                if (characters[rdm].canScratch)
                {
                    if(!characters[rdm].isShowering)
                    {
                        characters[rdm].scratch();
                        scratched = true;
                        badClick = new List<ShowerCharacter>();
                    }
                }
            }
        }
    }
}
