/*
 * Lets the player pick one of several level sprites once: the press stores the sprite's index in
 * selectedLevel, fades the others out and slides the chosen one to x = 0, then LevelSelcted fires
 * and the selector hides itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using EduUtils.Events;

public class GradiDificultySelector : MonoBehaviour
{
    public GameObject[] Levels;

    public event UnityAction LevelSelcted;

    public int selectedLevel = -1;
    bool canClick = true;

    void Start()
    {
        foreach (GameObject level in Levels)
        {
            level.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doSelectLevel;
        }
    }

    void doSelectLevel(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MOUSE_DOWN && canClick)
        {
            // canClick is never set back, so only the first press counts, and selectedLevel stays
            // -1 until that press.
            canClick = false;

            selectedLevel = System.Array.IndexOf(Levels, target);

            foreach (GameObject item in Levels)
            {
                if (item != target)
                {
                    item.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 0.3f).SetEase(Ease.Linear);
                }
            }

            target.transform.DOMoveX(0, 0.5f).SetEase(Ease.Linear).OnComplete(LevelSelectDone).SetDelay(0.3f);
        }
    }

    void LevelSelectDone()
    {
        Invoke("delayedDone", 0.5f);
    }

    void delayedDone()
    {
        if (LevelSelcted != null)
            LevelSelcted();

        gameObject.SetActive(false);
    }
}
