using System;
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws random values from an inclusive range, or over an array's indices, among those its rule
    /// does not block. The default rule gives each value once until the pool is refilled.
    /// </summary>
    public class Randomizer
    {
        private readonly int min;
        private readonly int max;
        private readonly bool refill;
        private int last;

        /// <summary>
        /// Blocks each value drawn; it decides which values are left.
        /// </summary>
        public IRandomizerRule<int> randomRule { get; private set; }

        /// <summary>
        /// Draws from min to max, both included. With refill the pool fills again (the rule is
        /// Reset) when nothing is left; without it getRandom throws then.
        /// </summary>
        public Randomizer(int min, int max, bool refill = true)
        {
            this.min = min;
            this.max = max;
            this.refill = refill;
            // Out of the range: nothing handed out yet.
            last = min - 1;
            randomRule = new RandomizerRules.EachOnce(min, max);
        }

        /// <summary>
        /// Draws indices of items.
        /// </summary>
        public Randomizer(Array items, bool refill = true) : this(0, items.Length - 1, refill)
        {
        }

        /// <summary>
        /// Draws indices of items under a TRule, built with the range's min and max.
        /// </summary>
        public static Randomizer CreateRandomizer<TRule>(Array items, bool refill = true) where TRule : IRandomizerRule<int>
        {
            Randomizer randomizer = new Randomizer(items, refill);
            randomizer.randomRule = (IRandomizerRule<int>)Activator.CreateInstance(typeof(TRule), randomizer.min, randomizer.max);
            return randomizer;
        }

        /// <summary>
        /// Draws one of the values the rule does not block, and blocks it. With repeatAfterRefill
        /// false, the first value drawn right after a refill is never the value handed out last
        /// (unless it is the only one left).
        /// </summary>
        public int getRandom(bool repeatAfterRefill = true)
        {
            List<int> left = valuesLeft();
            if (left.Count == 0)
            {
                if (!refill)
                {
                    throw new InvalidOperationException("The randomizer has no values left.");
                }
                randomRule.Reset();
                left = valuesLeft();
                if (!repeatAfterRefill && left.Count > 1)
                {
                    left.Remove(last);
                }
            }
            last = left[UnityEngine.Random.Range(0, left.Count)];
            randomRule.addBlock(last);
            return last;
        }

        private List<int> valuesLeft()
        {
            List<int> left = new List<int>();
            if (randomRule.hasNumbersLeft())
            {
                for (int value = min; value <= max; value++)
                {
                    if (!randomRule.IsBlocked(value))
                    {
                        left.Add(value);
                    }
                }
            }
            return left;
        }
    }
}
