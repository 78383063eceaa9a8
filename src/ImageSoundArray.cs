/*
 * Holds an inspector-assigned array of audio clips and has no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Inputs;
using EduUtils.GameUtil;

public class ImageSoundArray : MonoBehaviour
{
    public AudioClip[] ImageDiminutiveClips;

    
}
