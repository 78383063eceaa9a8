/*
 * Registers the three effect sounds, then waits for the selector's LevelSelcted event before
 * showing anything. Each board is a fresh copy of a levels prefab, starting at
 * selector.selectedLevel. Every finished board loads the next index until levelsToSolve boards are
 * done, and then the game ends well. For example, a start at 1 with levelsToSolve 3 plays indexes
 * 1, 2 and 3, so levels must reach index 3.
 */
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using UnityEngine;
using UnityEngine.Events;

public class MemoryGameLevelManager : MainGameScript
{
    public AudioClip BadFx;
    public AudioClip GoodFX;
    public AudioClip clickFX;

    public GradiDificultySelector selector;
    public MemoryGame[] levels;
    public int levelsToSolve = 3;
    private int currentLevelIndex = 0;
    private int completedLevels = 0;
    private MemoryGame currentLevel;

    private SoundManager sManager;
    private SoundClip badFXClip;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        badFXClip = sManager.addSound(BadFx);
        goodFXClip = sManager.addSound(GoodFX);
        clickFXClip = sManager.addSound(clickFX);
        
        selector.LevelSelcted += Selector_LevelSelcted;
    }

    private void Selector_LevelSelcted()
    {
        currentLevelIndex = selector.selectedLevel;
        renderLevel();
    }

    private void renderLevel()
    {
        // Only one board exists at a time: the previous copy is destroyed before the next is
        // created.
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);
        currentLevel.LevelDone += LevelComplete;
        currentLevel.DoSound += DoSound;
    }

    /// <summary>
    /// Maps the codes MemoryGame sends: 0 is the bad sound, 1 the good sound and 2 the click sound.
    /// Any other value plays nothing.
    /// </summary>
    private void DoSound(int soundIndex)
    {
        if (soundIndex == 0)
        {
            sManager.Play(badFXClip);
        }
        if (soundIndex == 1)
        {
            sManager.Play(goodFXClip);
        }
        if (soundIndex == 2)
        {
            sManager.Play(clickFXClip);
        }
    }

    private void LevelComplete()
    {
        completedLevels++;
        if (completedLevels == levelsToSolve)
        {
            Debug.Log("end game good!");
            die(MainGameScript.END_STATE_GOOD);
        }
        else
        {
            currentLevelIndex++;
            renderLevel();
        }
    }
}
