/*
 * Shows two level buttons. A click on the first or second sets the LevelSequence child and max (7
 * for button 0, 11 for button 1), and the other button fades out. Then a tween chain runs: the
 * chosen button slides to local x 0, this object moves to world x 20 after 0.5 s, and
 * ScalingScreen squashes vertically. Finally the puzzle is activated and the screen is hidden.
 */
using System;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class PuzzleLevelManager : MonoBehaviour
{
    public ObjectSequence LevelSequence;
    public GameObject[] Buttons;

    [HideInInspector]
    public int LevelIndex;

    public int max;
    public bool canClick;
    public PuzzleBuilderGame puzzle;
    public GameObject ScalingScreen;

    private void Start()
    {
        foreach (var button in Buttons)
        {
            var mouseEvent = button.GetOrAddComponent<MouseEventSystem>();
            mouseEvent.MouseEvent += ChooseLevel;
        }
    }

    private void ChooseLevel(GameObject target, MouseEventType type)
    {
        // The first accepted click clears canClick, so only one level can be chosen until DoActive
        // sets it again.
        if (type != MouseEventType.MOUSE_CLICK || !canClick) return;

        // Array.IndexOf returns the button's position. Any index other than 0 or 1, including -1,
        // reaches the default case after canClick was already cleared.
        var index = Array.IndexOf(Buttons, target);
        canClick = false;
        switch (index)
        {
            case 0:
                CreateLevel(0);
                break;
            case 1:
                CreateLevel(1);
                break;
            default:
                return;
        }
    }

    private void CreateLevel(int index)
    {
        LevelIndex = index;
        LevelSequence.setCurrentChildIndex(LevelIndex);
        if (index == 0)
        {
            max = 7;
            // Each step starts in the OnComplete of the previous tween, so the puzzle appears only
            // after all three animations finish.
            Buttons[index].transform.DOLocalMoveX(0, .5f).OnComplete(() =>
            {
                transform.DOMoveX(20, 1f).SetEase(Ease.InOutBack).SetDelay(.5f).OnComplete(() =>
                    {
                        ScalingScreen.transform.DOScaleY(0, .5f).OnComplete(() =>
                        {
                            puzzle.gameObject.SetActive(true);
                            ScalingScreen.SetActive(false);
                        });
                    }
                );
            });
            // Fades out the second button, which was not chosen.
            Buttons[index + 1].GetComponent<SpriteRenderer>().DOFade(0, .2f);
        }
        else
        {
            max = 11;
            Buttons[index].transform.DOLocalMoveX(0, .5f).OnComplete(() =>
            {
                transform.DOMoveX(20, 1f).SetEase(Ease.InOutBack).SetDelay(.5f).OnComplete(() =>
                    {
                        ScalingScreen.transform.DOScaleY(0, .5f).OnComplete(() =>
                        {
                            puzzle.gameObject.SetActive(true);
                            ScalingScreen.SetActive(false);
                        });
                    }
                );
            });
            // Fades out the first button, which was not chosen.
            Buttons[index - 1].GetComponent<SpriteRenderer>().DOFade(0, .2f);
        }
    }

    public void DoActive()
    {
        canClick = true;
    }
}
