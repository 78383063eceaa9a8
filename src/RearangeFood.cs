/*
 * Runs a matching game where the player pairs a food with a level object, picking either one
 * first. Start gives each food group random variants, registers the sounds and click handlers, and
 * shuffles where the foods stand. Selecting an object shows its first child as a marker, and
 * selecting a food plays its sound. Once both are held, CheckLevelMatchFood tests whether the
 * food's name contains the level's name. A match slides the food into that level's next free slot
 * and blocks clicks until the slide ends, while a miss costs a life; filling every slot wins and
 * losing all lives loses.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using EduUtils.Common;
using Random = System.Random;

[Serializable]
public class MultiDimensionalSoundArray : MultiDimensionalArray<AudioClip>
{
    public MultiDimensionalSoundArray(int size) : base(size)
    {

    }
}

public class RearangeFood : MainGameScript
{
    public AudioClip BadFx;
    public AudioClip GoodFX;
    public AudioClip clickFX;
    public MultiDimensionalSoundArray[] sounds;
    public LifeHUD lifeHud;
    public ParticleSystemCleaner goodEffectPrefab;
    public GameObject[] levels;
    public MultiDimensionalGameObjectArray[] foods;
    public MultiDimensionalGameObjectArray[] levelFoodSpaces;

    public bool canClick;

    GameObject levelSelected;
    GameObject foodSelected;
    /// <summary>
    /// For each level, the number of foods already placed there, which is also the index of its
    /// next free slot in levelFoodSpaces.
    /// </summary>
    int[] levelEmptySpaceTracker;
    SoundManager sManager;
    SoundClip BadFXClip;
    SoundClip GoodFXClip;
    SoundClip clickFXClip;
    SoundClip[][] soundFXClips;

    AudibleSound soundPlaying;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        
        BadFXClip = sManager.addSound(BadFx, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        // Mirrors sounds into a jagged SoundClip array of the same shape, so SaySound can index it
        // with a food's two sequence indexes.
        soundFXClips = new SoundClip[sounds.Length][];
        for (int i = 0; i < sounds.Length; i++)
        {
            soundFXClips[i] = new SoundClip[sounds[i].Length];
            for (int j = 0; j < soundFXClips[i].Length; j++)
            {
                soundFXClips[i][j] = sManager.addSound(sounds[i][j], "SFX");
            }
        }

        levelEmptySpaceTracker = new int[levels.Length];
        for(int i = 0; i < levelEmptySpaceTracker.Length; i++)
        {
            levelEmptySpaceTracker[i] = 0;
        }

        foreach (GameObject level in levels)
        {
            level.AddComponent<MouseEventSystem>().MouseEvent += LevelClicked;
        }

        List<GameObject> otherFoods = new List<GameObject>();
        //Load and add events for all foods
        for (int i = 0; i < foods.Length; i++)
        {
            // Builds one randomizer per food group from the variants under the first food's nested
            // sequence, and each food in the group takes its variant from getRandom. That nested
            // current child is the object that gets selected, marked and matched by name.
            Randomizer rnd = new Randomizer(foods[i][0].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().children);

            for(int j = 0; j < foods[i].elements.Length; j++)
            {
                otherFoods.Add(foods[i][j]);

                foods[i][j].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(rnd.getRandom());

                foods[i][j].AddComponent<MouseEventSystem>().MouseEvent += FoodClicked;
            }
        }
        // Shuffles positions, not the list, with Fisher–Yates. With 3 foods, n becomes 2 and food
        // 2 swaps places with a random one of 0 to 2, then food 1 swaps with 0 or 1. Every food
        // ends at some food's former spot, so groups are mixed.
        Random rng = new Random();
        int n = otherFoods.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            Vector3 position = otherFoods[k].transform.position;
            otherFoods[k].transform.position = otherFoods[n].transform.position;
            otherFoods[n].transform.position = position;
        }

        canClick = true;
    }

    void SaySound(ObjectSequence targetSequence, ObjectSequence childSequence)
    {
        int targetIndex = targetSequence.CurrentChildIndex;
        int childIndex = childSequence.CurrentChildIndex;

        if(soundPlaying != null && soundPlaying.isPlaying)
        {
            soundPlaying.Stop();
        }

        // A food whose outer sequence shows child 1 and whose nested sequence shows child 2 plays
        // soundFXClips[1][2]; stopping the earlier voice first keeps two sounds from overlapping.
        soundPlaying = sManager.Play(soundFXClips[targetIndex][childIndex]);
    }

    void FoodClicked(GameObject target, MouseEventType type)
    {
        // Clicks are ignored while canClick is false, which covers the slide of a matched food and
        // the end of the game.
        if(type == MouseEventType.SELECT && canClick)
        {
            sManager.Play(clickFXClip);

            if (foodSelected == null)
            {
                ObjectSequence targetSequence = target.GetComponent<ObjectSequence>();
                ObjectSequence childSequence = targetSequence.CurrentChild.GetComponent<ObjectSequence>();
                foodSelected = childSequence.CurrentChild;
                foodSelected.transform.GetChild(0).gameObject.SetActive(true);

                SaySound(targetSequence, childSequence);

                if (levelSelected != null)
                {
                    CheckLevelMatchFood();
                }
            }
            else if (foodSelected == target.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>().CurrentChild)
            {
                foodSelected.transform.GetChild(0).gameObject.SetActive(false);
                foodSelected = null;
            }
            else if (levelSelected == null)
            {
                foodSelected.transform.GetChild(0).gameObject.SetActive(false);

                ObjectSequence targetSequence = target.GetComponent<ObjectSequence>();
                ObjectSequence childSequence = targetSequence.CurrentChild.GetComponent<ObjectSequence>();
                foodSelected = childSequence.CurrentChild;

                SaySound(targetSequence, childSequence);

                foodSelected.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                CheckLevelMatchFood();
            }
        }
    }

    void LevelClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.SELECT && canClick)
        {
            sManager.Play(clickFXClip);

            // A level behaves like a food. The first click selects it and raises it and its marker
            // child to Foreground2, a second click on it deselects it, and a click on another
            // level moves the selection; every select checks the pair if a food is held.
            if (levelSelected == null)
            {
                levelSelected = target;
                levelSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                levelSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                levelSelected.transform.GetChild(0).gameObject.SetActive(true);

                if (foodSelected != null)
                {
                    CheckLevelMatchFood();
                }
            }
            else if (levelSelected == target)
            {
                levelSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                levelSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                levelSelected.transform.GetChild(0).gameObject.SetActive(false);
                levelSelected = null;
            }
            else
            {
                levelSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                levelSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
                levelSelected.transform.GetChild(0).gameObject.SetActive(false);

                levelSelected = target;
                levelSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                levelSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "Foreground2";
                levelSelected.transform.GetChild(0).gameObject.SetActive(true);

                if (foodSelected != null)
                {
                    CheckLevelMatchFood();
                }
            }
        }
    }

    void CheckLevelMatchFood()
    {
        //disable sprite arrow
        levelSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground1";
        levelSelected.transform.GetChild(0).gameObject.SetActive(false);
        foodSelected.transform.GetChild(0).gameObject.SetActive(false);

        //if = put at location and disable click
        if(foodSelected.name.Contains(levelSelected.name))
        {
            canClick = false;
            Debug.Log("Good match");

            sManager.Play(GoodFXClip);

            // The food's root is taken as the variant's grandparent, and removing FoodClicked
            // there makes the placed food unclickable.
            GameObject target = foodSelected.transform.parent.parent.gameObject;

            target.GetComponent<MouseEventSystem>().MouseEvent -= FoodClicked;

            int levelIndex = Array.IndexOf(levels, levelSelected);

            {
                foodSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground4";
                // Foreground4 keeps the moving food above the others during the 0.5-second slide,
                // and it settles on Foreground3 afterward.
                target.transform.DOMove(levelFoodSpaces[levelIndex][levelEmptySpaceTracker[levelIndex]].transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // canClick stayed false during the tween, so foodSelected and levelSelected
                    // still name this pair when the callback runs.
                    foodSelected.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground3";

                    levelSelected = null;
                    foodSelected = null;
                    // Counting after the move keeps the slot index fixed while the tween runs. The
                    // third food placed on a level goes to slot 2 and leaves the tracker at 3.
                    levelEmptySpaceTracker[levelIndex]++;

                    //check if game is won
                    if (GameEnd() == true)
                    {
                        ParticleSystemCleaner pSystem = Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity);
                        pSystem.ParticleSystemDone += GoodEffectDone;
                        return;
                    }
                    // On a win canClick stays false, so no clicks are accepted while the effect
                    // plays.
                    canClick = true;
                });
            }
        }
        //else lose life
        else
        {
            Debug.Log("Bad match");

            sManager.Play(BadFXClip);

            int life = lifeHud.decreaseLifes();
            if(life <= 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD!");
                die(MainGameScript.END_STATE_BAD);
                return;
            }
            // A miss clears both selections. On the last life they are left set, and only canClick
            // blocks further input.
            levelSelected = null;
            foodSelected = null;
        }
    }

    bool GameEnd()
    {
        // The game is done only when every level's tracker has reached its slot count; a level
        // with zero slots counts as full from the start.
        bool isFinish = true;
        for(int i = 0; i < levelFoodSpaces.Length; i++)
        {
            if(levelEmptySpaceTracker[i] < levelFoodSpaces[i].elements.Length)
            {
                isFinish = false;
                break;
            }
        }

        return isFinish;
    }

    /// <summary>
    /// Called when the win effect reports done, so die runs after the effect rather than at the
    /// final placement.
    /// </summary>
    void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(MainGameScript.END_STATE_GOOD);
    }
}
