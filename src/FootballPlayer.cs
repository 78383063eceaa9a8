/*
 * Holds one player's avatar sequence, clickable holder, icon sequence and sndButton; Select tints
 * the holder's sprite green when selected and white otherwise.
 */
using EduUtils.Visual;
using UnityEngine;

public class FootballPlayer : MonoBehaviour
{
    // Avatars that can be displayed
    public ObjectSequence avatars;

    public GameObject objectHolder;

    public ObjectSequence icon;

    public GameObject sndButton;

    public void Select(bool state)
    {
        Color selectedColor = new Color(56/255f, 212/255f, 56/255f);
        
        objectHolder.GetComponent<SpriteRenderer>().color = state ? selectedColor : Color.white;
        
    }
    
}
