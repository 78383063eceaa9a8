/*
 * Moves a sprite endlessly between random points inside the min/max rectangle. Each leg turns the
 * transform toward a new target, flips the sprite for some angles and tweens there linearly. The
 * tween's completion callback then starts the next leg, so the motion keeps going until the
 * transform's tween is killed.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class ButterflyController : MonoBehaviour
{
    public float minX  = -10;
    public float maxX = 10;
    public float minY = -5;
    public float maxY = 5;

    public float timeCalcSpeed = 0.5f;

    Transform thisTransform;
    SpriteRenderer thisSpriteRenderer;

    TimeCalculator timeCalc;

    private void Awake()
    {
        thisTransform = transform;

        thisSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        timeCalc = new TimeCalculator(1, timeCalcSpeed);

        StartMoving();
    }

    private void StartMoving()
    {
        Vector3 target = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);

        thisTransform.LookAt2D(target);

        // eulerAngles.z lies in [0, 360). Angles from 90 up to, but not including, 270 set flipY:
        // a z of 180 flips the sprite, while 45 or 300 do not.
        if ((thisTransform.rotation.eulerAngles.z >= 0 && thisTransform.rotation.eulerAngles.z < 90)
            || (thisTransform.rotation.eulerAngles.z >= 270 && thisTransform.rotation.eulerAngles.z < 360))
        {
            if(thisSpriteRenderer.flipY == true)
            {
                thisSpriteRenderer.flipY = false;
            }
        }
        else
        {
            if (thisSpriteRenderer.flipY == false)
            {
                thisSpriteRenderer.flipY = true;
            }
        }

        float targetTime = timeCalc.calcTime(thisTransform.position, target);
        thisTransform.DOMove(target, targetTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            StartMoving();
        });
    }

    
}
