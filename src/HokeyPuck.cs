/*
 * Drives the puck's aiming aids: StartShoot shows the arrow and plays its tween, StopArrow freezes
 * the arrow and loops bar.precentage from 0 to 100 and back every 2 s, and StopBar kills that loop
 * so the reached percentage is kept for the launch.
 */
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine;

public class HokeyPuck : MonoBehaviour
{
    public GameObject arrow;
    public GameObject direction;
    public ScalingBar bar;
    public Rigidbody2D body;
    public Transform enemyPosition;
    
    void Start()
    {

    }

    public void StartShoot()
    {
        arrow.SetActive(true);
        DOTween.Play("arrow_tween");
        bar.transform.parent.gameObject.SetActive(false);
    }

    public void StopArrow()
    {
        bar.transform.parent.gameObject.SetActive(true);
        DOTween.Pause("arrow_tween");
        bar.precentage = 0;

        DOTween.To(getProc, setProc, 100, 2)
            .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo)
            .SetId("bar_tween");
    }

    public void StopBar()
    {
        DOTween.Kill("bar_tween");
        bar.transform.parent.gameObject.SetActive(false);
        arrow.SetActive(false);
    }

    float getProc()
    {
        return bar.precentage;
    }

    void setProc(float value)
    {
        bar.precentage = value;
    }
}
