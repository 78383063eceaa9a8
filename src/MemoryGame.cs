/*
 * Runs one memory board: Start gives each pair of cards an even image index and the odd index just
 * after it, shuffles these onto the elements and attaches click handlers. doClick turns cards over
 * and records at most two selections. Update compares the two once both flip animations end, then
 * removes a match or flips a miss back. When every card object under this transform is gone,
 * LevelDone fires once. DoSound reports 0 for a miss, 1 for a match and 2 for a click.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.GameUtil;
using UnityEngine;
using Pair = System.Collections.Generic.KeyValuePair<int, int>;

public class MemoryGame : MonoBehaviour
{
    public MemoryGameElement[] elements;
    public MemoryGameElement firstSelected;
    public MemoryGameElement secondSelected;
    private Randomizer imageRandom;
    private bool ended;
    private bool isFlipingBack;
    public event UnityEngine.Events.UnityAction LevelDone;
    public event UnityEngine.Events.UnityAction<int> DoSound;

    private void Start()
    {
        // ParRule blocks odd values, so each draw yields an even image index, and its odd partner
        // is stored right after it. For example, a draw of 4 fills values[i] = 4 and values[i + 1]
        // = 5.
        imageRandom = Randomizer.CreateRandomizer<ParRule>(elements[0].images.children);

        int[] values = new int[elements.Length];
        for (int i = 0; i < values.Length; i += 2)
        {
            values[i] = imageRandom.getRandom();
            values[i + 1] = imageRandom.randomRule.getLastBlock() + 1;
        }

        Debug.Log(EduUtils.Common.ArrayUtils.ArrayToString(values));
        // The result of getRandom is used as an index into values. The rule is reset when it runs
        // out, so more elements than values can still be filled.
        Randomizer valueRandom = new Randomizer(values);
        foreach (MemoryGameElement item in elements)
        {
            item.gameObject.AddComponent<MemoryGameElementEvent>().MouseEvent += doClick;
            item.imageIndex = values[valueRandom.getRandom()];
            if (!valueRandom.randomRule.hasNumbersLeft())
            {
                valueRandom.randomRule.Reset();
            }
        }
    }

    private void doClick(MemoryGameElement target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MOUSE_CLICK && target.canChange)
        {
            // While two cards are selected, only a click on one of them is allowed through, which
            // turns that card back over.
            if (firstSelected != null && secondSelected != null && secondSelected != target && firstSelected != target)
            {
                return;
            }

            if (DoSound != null)
            {
                DoSound(2);
            }

            target.turnedOver = !target.turnedOver;
            target.changeState();
            if (target.turnedOver)
            {
                if (firstSelected == null)
                {
                    firstSelected = target;
                }
                else
                {
                    secondSelected = target;
                }
            }
            else
            {
                if (target == firstSelected)
                {
                    firstSelected = null;
                }
                else
                {
                    secondSelected = null;
                }
            }
        }
    }

    private void Update()
    {
        if (isFlipingBack)
        {
            return;
        }
        if (firstSelected != null && secondSelected != null)
        {
            // canChange is false during a flip, so the comparison waits until both cards have
            // finished turning.
            if (firstSelected.canChange && secondSelected.canChange)
            {
                bool win = false;
                // Cards match when one index is even and the other is the next odd index. For
                // example, 4 and 5 match either way round, while 4 and 7 or two odd indexes do
                // not.
                if (firstSelected.imageIndex % 2 + secondSelected.imageIndex % 2 != 0)
                {
                    if (firstSelected.imageIndex % 2 == 0)
                    {
                        win = firstSelected.imageIndex == secondSelected.imageIndex - 1;
                    }
                    else
                    {
                        win = firstSelected.imageIndex == secondSelected.imageIndex + 1;
                    }
                }
                if (win)
                {
                    if (DoSound != null)
                    {
                        DoSound(1);
                    }
                    StartCoroutine(doDestroy(firstSelected, secondSelected));
                    firstSelected = null;
                    secondSelected = null;
                }
                else
                {
                    // isFlipingBack stops Update from comparing the same pair again every frame
                    // until doFlipBack finishes.
                    isFlipingBack = true;
                    if (DoSound != null)
                    {
                        DoSound(0);
                    }
                    StartCoroutine(doFlipBack());
                }
            }
        }
        // Matched cards are destroyed, so zero children means the board is cleared. ended makes
        // LevelDone fire only once.
        if (gameObject.transform.childCount == 0 && !ended)
        {
            ended = true;
            if (LevelDone != null)
            {
                LevelDone();
            }
            Debug.Log("end level good");
        }
    }

    private IEnumerator doFlipBack()
    {
        yield return new WaitForSeconds(.3f);
        if (firstSelected != null && secondSelected != null)
        {
            firstSelected.turnedOver = false;
            secondSelected.turnedOver = false;
            firstSelected = null;
            secondSelected = null;
        }
        isFlipingBack = false;
    }

    private IEnumerator doDestroy(MemoryGameElement first, MemoryGameElement second)
    {
        first.transform
            .DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear);
        second.transform
            .DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear);
        first.canChange = false;
        second.canChange = false;
        yield return new WaitForSeconds(.5f);
        Destroy(first.gameObject);
        Destroy(second.gameObject);
    }
}
