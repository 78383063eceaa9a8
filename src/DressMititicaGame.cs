/*
 * Runs a matching game: the player picks a clothing item and a colour swatch, in either order, and
 * the pair is correct when the swatch's child index equals the index of the random letter on that
 * item. A correct pair recolours the item, and a wrong pair costs a life. After three correct
 * pairs the letters are cleared and PutNewQ adds two items, then after two more it adds one final
 * item, whose match ends the game as good. The two Selected flags gate DoCheck, and the last*
 * fields track the outline and the faded swatch to undo.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class DressMititicaGame : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;

    /// <summary>
    /// Indices 0 to 2 form the first set, 3 to 6 are used by PutNewQ's second set, and 7 and 8 are
    /// the final alternatives; ClotheOutline's children are chosen by the same indices.
    /// </summary>
    public ObjectSequence[] Clothes;
    public ObjectSequence LetterSequence;
    public ObjectSequence[] ColorsSequence;
    public ObjectSequence ClotheOutline;

    private ObjectSequence Letter;
    private Randomizer LetterRandom;
    private Randomizer ClotheRandom;
    /// <summary>
    /// Holds the partner of each second-set item already chosen, so 3 and 4, or 5 and 6, are not
    /// shown together.
    /// </summary>
    private List<int> AvoidClothes = new List<int>();
    private List<ObjectSequence> AddedLetters = new List<ObjectSequence>();
    private int LetterIndex;
    private Vector3 Pos;
    public bool canClick = true;
    private int rndClotheIndex;
    private SoundManager sManager;
    private SoundClip ClickFXClip;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;
    /// <summary>
    /// solved marks that the second set has been placed; lastSolved marks that a final item is
    /// showing, so its match ends the game.
    /// </summary>
    private bool solved;
    private bool lastSolved;
    private int lastIndex = -1;
    private bool ColorSelected;
    private bool ClotheSelected;
    /// <summary>
    /// Number of correct pairs, counted in firstSetIndex, that completes the current set: 3 for the
    /// first set, then 2.
    /// </summary>
    private int maxClothesIndex = 3;
    private int targetIndex;
    private int colorIndex;
    private int lastTargetIndex;
    private ObjectSequence lastClothe;
    private bool outlineShown;
    private ObjectSequence clothe;
    private int firstSetIndex = 0;

    private void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();
        ClickFXClip = sManager.addSound(ClickFX, "SFX");
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");

        ClotheRandom = new Randomizer(3, 6, true);

        foreach (ObjectSequence go in ColorsSequence)
        {
            go.gameObject.GetOrAddComponent<EduUtils.Events.SequenceMouseEvent>().MouseEvent += DoColorCheck;
        }

        foreach (ObjectSequence go in Clothes)
        {
            go.gameObject.GetOrAddComponent<EduUtils.Events.SequenceMouseEvent>().MouseEvent += ClickedClothe;
        }

        LetterRandom = new Randomizer(0, 4, true);

        // Item 1 has no case in the switch, so it reuses the Pos computed for item 0.
        for (int i = 0; i < 3; i++)
        {
            Clothes[i].gameObject.SetActive(true);

            switch (i)
            {
                case 0:
                    Pos = new Vector3(Clothes[i].CurrentChild.transform.localPosition.x + 0.4f, 0, 0);
                    break;

                case 2:
                    Pos = new Vector3(Clothes[i].CurrentChild.transform.localPosition.x - 0.65f, 0, 0);
                    break;
            }

            SetLetterPosition(i, Pos);
        }
    }

    /// <summary>
    /// On its first call it activates two second-set items; on any later call it activates final
    /// item 7 or 8, because Random.Range(0, 2) returns 0 or 1.
    /// </summary>
    private void PutNewQ()
    {
        if (!solved)
        {
            solved = true;

            for (int i = 0; i < 2; i++)
            {
                // Redraws while the index is the partner of an item already used; for example,
                // once 3 is picked, 4 is in AvoidClothes and is skipped.
                do
                {
                    rndClotheIndex = ClotheRandom.getRandom();
                } while (AvoidClothes.Contains(rndClotheIndex));

                Clothes[rndClotheIndex].gameObject.SetActive(true);

                switch (rndClotheIndex)
                {
                    // Indices 3 and 5 move the letter 0.35 down from the child's local position,
                    // and 4 and 6 move it 0.45 down.
                    case 3:
                    case 5:
                        AvoidClothes.Add(rndClotheIndex + 1);

                        Pos = new Vector3(Clothes[rndClotheIndex].CurrentChild.transform.localPosition.x, Clothes[rndClotheIndex].CurrentChild.transform.localPosition.y - 0.35f, 0);
                        break;

                    case 4:
                    case 6:
                        AvoidClothes.Add(rndClotheIndex - 1);

                        Pos = new Vector3(Clothes[rndClotheIndex].CurrentChild.transform.localPosition.x, Clothes[rndClotheIndex].CurrentChild.transform.localPosition.y - 0.45f, 0);
                        break;
                }

                SetLetterPosition(rndClotheIndex, Pos);
            }
        }
        else
        {
            int randomLevel = UnityEngine.Random.Range(0, 2);
            lastSolved = true;

            if (randomLevel == 0)
            {
                Clothes[7].gameObject.SetActive(true);
                SetLetterPosition(7, Vector3.zero);
            }
            else
            {
                Clothes[8].gameObject.SetActive(true);
                SetLetterPosition(8, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// The letter is parented to the item's current child so it moves with it, and pos is applied
    /// after parenting, so it is read in that child's local space.
    /// </summary>
    private void SetLetterPosition(int index, Vector3 pos)
    {
        Letter = Instantiate(LetterSequence, Clothes[index].CurrentChild.transform.localPosition, Quaternion.identity);
        Letter.transform.parent = Clothes[index].CurrentChild.transform;
        LetterIndex = LetterRandom.getRandom();
        Letter.setCurrentChildIndex(LetterIndex);
        Letter.transform.localPosition = pos;
        AddedLetters.Add(Letter);
    }

    private void DoColorCheck(ObjectSequence target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MOUSE_DOWN && canClick)
        {
            colorIndex = System.Array.IndexOf(ColorsSequence, target);
            ColorTransform(colorIndex);
            sManager.Play(ClickFXClip);

            ColorSelected = true;

            if (ClotheSelected)
            {
                DoCheck();
            }

            lastTargetIndex = colorIndex;
        }
    }

    /// <summary>
    /// lastTargetIndex starts at 0, so the first pick of any other swatch also fades swatch 0 back
    /// to full alpha.
    /// </summary>
    private void ColorTransform(int targetIndex)
    {
        ColorsSequence[targetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0.8f, 0.2f);

        if (targetIndex != lastTargetIndex)
            ColorsSequence[lastTargetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1.0f, 0.2f);

        lastTargetIndex = targetIndex;
    }

    private void ClickedClothe(ObjectSequence target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.MOUSE_DOWN && canClick)
        {
            targetIndex = System.Array.IndexOf(Clothes, target);
            ClothesTransform();
            sManager.Play(ClickFXClip);

            ClotheSelected = true;

            if (ColorSelected)
            {
                DoCheck();
            }
        }
    }

    /// <summary>
    /// A new outline is made only when the item differs from the last pick; pressing the same item
    /// again keeps the existing outline.
    /// </summary>
    private void ClothesTransform()
    {
        if (targetIndex != lastIndex)
        {
            clothe = Instantiate(ClotheOutline, Clothes[targetIndex].transform.position, Quaternion.identity);
            clothe.setCurrentChildIndex(targetIndex);
        }

        // outlineShown is true only while an outline from an earlier pick still exists.
        if (outlineShown && targetIndex != lastIndex)
            Destroy(lastClothe.gameObject);

        lastClothe = clothe;
        lastIndex = targetIndex;

        outlineShown = true;
    }

    private void DoCheck()
    {
        // The letter is read from the first child of the item's current child, where
        // SetLetterPosition parented it.
        uint LetterIndex = Clothes[targetIndex].CurrentChild.transform.GetChild(0).GetComponent<ObjectSequence>().CurrentChildIndex;
        int ColorIndex = ColorsSequence[colorIndex].CurrentChildIndex;

        // Children after 0 are the painted variants, so colour 2 shows child 3 (see setCurrentChildIndex below).
        if (LetterIndex == ColorIndex)
        {
            sManager.Play(GoodFXClip);

            Debug.Log("Good!");

            firstSetIndex++;

            Clothes[targetIndex].GetComponent<PolygonCollider2D>().enabled = false;
            ColorsSequence[lastTargetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1.0f, 0.2f);

            Destroy(lastClothe.gameObject);
            Clothes[targetIndex].setCurrentChildIndex(ColorIndex + 1);

            outlineShown = false;

            // On the final item, input is blocked and the game ends after 0.5 s; otherwise the
            // pick flags are reset for the next pair.
            if (lastSolved)
            {
                canClick = false;
                Invoke("DoEndGame", 0.5f);
            }
            else
            {
                ColorSelected = false;

                ClotheSelected = false;

                // For example, the third match with maxClothesIndex 3 destroys all letters, lowers
                // the target to 2 and runs PutNewQ 0.5 s later; recoloured items stay shown.
                if (firstSetIndex >= maxClothesIndex)
                {
                    foreach (ObjectSequence go in AddedLetters)
                    {
                        Destroy(go.gameObject);
                    }

                    AddedLetters.Clear();

                    maxClothesIndex = 2;
                    firstSetIndex = 0;
                    Debug.Log("End first set");

                    Invoke("PutNewQ", 0.5f);
                }
            }
        }
        else
        {
            sManager.Play(BadFXClip);

            // decreaseLifes returns the lives left; at zero or fewer the game ends before the
            // selection is cleared.
            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                die(MainGameScript.END_STATE_BAD);
                return;
            }

            Debug.Log("Bad!");
            ColorsSequence[lastTargetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1.0f, 0.2f);

            Destroy(lastClothe.gameObject);

            // Setting lastIndex to -1 makes the next press of the same item create a new outline,
            // since this one was destroyed.
            lastIndex = -1;
            outlineShown = false;
            ColorSelected = false;
            ClotheSelected = false;
        }
    }

    private void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die(MainGameScript.END_STATE_GOOD);
    }
}
