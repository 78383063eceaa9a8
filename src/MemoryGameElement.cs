/*
 * A card that flips by squashing its X scale to zero, swapping normalObject and backObject at the
 * midpoint, then scaling back. Every frame it syncs images with imageIndex and starts a flip
 * whenever turnedOver changes.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public class MemoryGameElement : MonoBehaviour
{
    public bool turnedOver;
    private bool lastTurnedOver;
    public int imageIndex;
    public GameObject normalObject;
    public GameObject backObject;
    public bool canChange = true;
    public ObjectSequence images;

    public void changeState()
    {
        if (turnedOver != lastTurnedOver)
        {
            lastTurnedOver = turnedOver;
            canChange = false;
            transform.DOScaleX(0, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                normalObject.SetActive(!turnedOver);
                backObject.SetActive(turnedOver);
            });
            transform.DOScaleX(1, 0.2f).SetEase(Ease.Linear).SetDelay(.2f).OnComplete(() => { canChange = true; }
            );
        }
    }

    private void Update()
    {
        if (turnedOver != lastTurnedOver)
        {
            changeState();
        }
        if (images.CurrentChildIndex != imageIndex)
        {
            images.setCurrentChildIndex(imageIndex);
        }
    }
}
