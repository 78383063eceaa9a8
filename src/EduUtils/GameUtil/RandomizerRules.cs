/*
 * Two rules that track which ints in [min, max] a randomizer may not draw next. Values handed to
 * addBlock become blocked, and IsBlocked and hasNumbersLeft report on them. SemiRandom blocks only
 * the last added value, and never does when min equals max, so it never runs out. EachOnce blocks
 * every added value until Reset, and reports none left once the whole range is blocked. Both keep
 * the last added value for getLastBlock, and Reset leaves it unchanged.
 */
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    public static class RandomizerRules
    {
        /// <summary>
        /// Never gives the same value twice in a row (when the range holds more than one); never
        /// runs out.
        /// </summary>
        public class SemiRandom : IRandomizerRule<int>
        {
            private readonly bool oneValue;
            private bool blocking;
            private int lastBlock;

            public SemiRandom(int min, int max)
            {
                oneValue = min == max;
            }

            public void addBlock(int value)
            {
                lastBlock = value;
                // With min == max, blocking stays off, so the only value is never refused.
                blocking = !oneValue;
            }

            public int getLastBlock()
            {
                return lastBlock;
            }

            public bool hasNumbersLeft()
            {
                return true;
            }

            public bool IsBlocked(int value)
            {
                // Before any addBlock, or after Reset, nothing is blocked.
                return blocking && value == lastBlock;
            }

            public void Reset()
            {
                blocking = false;
            }
        }

        /// <summary>
        /// The default rule: each value of the range once, until Reset.
        /// </summary>
        internal class EachOnce : IRandomizerRule<int>
        {
            private readonly int min;
            private readonly int max;
            private readonly HashSet<int> blocked = new HashSet<int>();
            private int lastBlock;

            public EachOnce(int min, int max)
            {
                this.min = min;
                this.max = max;
            }

            public void addBlock(int value)
            {
                // Adding a value twice keeps one entry. Values outside the range are stored but
                // never affect hasNumbersLeft.
                blocked.Add(value);
                lastBlock = value;
            }

            public int getLastBlock()
            {
                return lastBlock;
            }

            public bool hasNumbersLeft()
            {
                // Scans the range on each call. With min 1, max 3 and both 1 and 3 blocked, it
                // stops at 2 and returns true. An empty range (min > max) returns false.
                for (int value = min; value <= max; value++)
                {
                    if (!blocked.Contains(value))
                    {
                        return true;
                    }
                }
                return false;
            }

            public bool IsBlocked(int value)
            {
                return blocked.Contains(value);
            }

            public void Reset()
            {
                blocked.Clear();
            }
        }
    }
}
