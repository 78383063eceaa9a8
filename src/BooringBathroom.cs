/*
 * Runs a find-the-items round: one object from levels is picked at random and activated, and every
 * child of it gets a click handler. Clicks are sorted by the child's name. A child whose name
 * starts with "good" costs a life, once per child. Any other child is hidden and counted, and when
 * that count reaches neededClicks the round ends in the good state. Running out of lives ends it
 * in the bad state.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;

public class BooringBathroom : MainGameScript
{
    public AudioClip BadFx;
    public AudioClip GoodFX;
    public LifeHUD lifeHud;
    public ParticleSystemCleaner goodClickEffect;
    public GameObject[] levels;

    int neededClicks;
    int goodClickCount;

    SoundManager sManager;
    SoundClip BadFXClip;
    SoundClip GoodFXClip;

    List<GameObject> badClicks = new List<GameObject>();

    /// <summary>
    /// Static, so the pick outlives this instance, and the next round's Start can hand it to the
    /// randomizer's rule before choosing again.
    /// </summary>
    private static int lastLevelIndex = -1;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");

        Randomizer rnd = new Randomizer(levels);

        if(lastLevelIndex != -1)
        {
            rnd.randomRule.addBlock(lastLevelIndex);
        }
        lastLevelIndex = rnd.getRandom();

        levels[lastLevelIndex].SetActive(true);

        // For example, a level with 10 children needs 6 hiding clicks.
        neededClicks = levels[lastLevelIndex].transform.childCount - 4; //4 bad items

        //add event system and click
        foreach (Transform obj in levels[lastLevelIndex].transform)
        {
            obj.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doItemClick;
        }
    }

    void doItemClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.SELECT)
        {
            if(target.name.StartsWith("good"))
            {
                //add counter for bad guy
                if (badClicks.Contains(target) == false)
                {
                    badClicks.Add(target);

                    Debug.Log("Bad click!");

                    sManager.Play(BadFXClip);

                    int life = lifeHud.decreaseLifes();
                    if(life <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        die(MainGameScript.END_STATE_BAD);
                        return;
                    }
                }
            }
            else
            {
                sManager.Play(GoodFXClip);

                ParticleSystemCleaner particle = Instantiate(goodClickEffect, target.transform.position, Quaternion.identity);
                // The win test runs when the effect reports done, not at the click, so the last
                // item's effect plays before die is called.
                particle.ParticleSystemDone += checkEndGame;

                target.SetActive(false);

                goodClickCount++;
            }
        }
    }

    void checkEndGame(ParticleSystemEvent target)
    {
        if(goodClickCount == neededClicks)
        {
            Debug.Log("end game good!");
            die(MainGameScript.END_STATE_GOOD);
        }
    }
}
