/*
 * A randomizer rule that allows only even values not yet taken. It counts half of the range as
 * available and remembers the value recorded by the latest addBlock so callers can read it back.
 */
using System.Collections.Generic;
using EduUtils.GameUtil;

public class ParRule : IRandomizerRule<int>
{
    private int nrLeft;
    private int initialNrLeft;
    private List<int> asked = new List<int>();
    private int lastBlock;

    public ParRule(int min, int max)
    {
        // For example, min 0 and max 7 give (8) / 2 = 4 even values.
        nrLeft = (max - min + 1) / 2;
        initialNrLeft = nrLeft;
    }

    public void addBlock(int arg)
    {
        // A duplicate is ignored, so neither nrLeft nor lastBlock changes.
        if (asked.Contains(arg)) return;
        asked.Add(arg);
        nrLeft--;
        lastBlock = arg;
    }

    public int getLastBlock()
    {
        return lastBlock;
    }

    public int getNumbersLeft()
    {
        return nrLeft;
    }

    public bool hasNumbersLeft()
    {
        return nrLeft > 0;
    }

    public bool IsBlocked(int arg)
    {
        return asked.Contains(arg) || arg % 2 != 0;
    }

    public void removeBlock(int arg)
    {
        if (arg % 2 == 0)
        {
            asked.Remove(arg);
            nrLeft++;
        }
    }

    public void Reset()
    {
        // Clears taken values and restores the count, but lastBlock keeps its value.
        asked = new List<int>();
        nrLeft = initialNrLeft;
    }
}
