/*
 * Seeds Unity's random state with many values and draws through getRandom. ParRule should give
 * distinct even indices, the default rule each value of a range once per pass, and SemiRandom no
 * value twice in a row. Each case also checks what happens when the pool runs out, with and
 * without refill.
 */
using System;
using System.Linq;
using EduUtils.GameUtil;
using Xunit;

namespace Games.Tests
{
    /// <summary>
    /// The draw rules the games rest on, over several seeds.
    /// </summary>
    [Collection("engine")]
    public class RandomizerTests
    {
        /// <summary>
        /// Draws count values in a row, all with the same repeatAfterRefill flag.
        /// </summary>
        private static int[] draw(Randomizer randomizer, int count, bool repeatAfterRefill = true)
        {
            return Enumerable.Range(0, count).Select(_ => randomizer.getRandom(repeatAfterRefill)).ToArray();
        }

        [Theory]
        [InlineData(10, true, -1)]
        [InlineData(10, false, 4)]
        [InlineData(9, false, -1)]
        public void ParRuleGivesEachPairOnce(int length, bool refill, int blocked)
        {
            // Length 10 with no block gives 5 draws, and 4 when index 4 is blocked. Length 9 gives
            // 4 through integer division.
            int pairs = length / 2 - (blocked >= 0 ? 1 : 0);
            for (int seed = 0; seed < 20; seed++)
            {
                UnityEngine.Random.InitState(seed);
                Randomizer randomizer = Randomizer.CreateRandomizer<ParRule>(new object[length], refill);
                if (blocked >= 0)
                {
                    randomizer.randomRule.addBlock(blocked);
                }
                int[] values = draw(randomizer, pairs, false);
                Assert.Equal(values.Last(), randomizer.randomRule.getLastBlock());
                Assert.Equal(pairs, values.Distinct().Count());
                Assert.All(values, v => Assert.True(v % 2 == 0 && v != blocked && v < length));
                if (refill)
                {
                    // Once the pool is used up, refill lets the next draw go on with an even
                    // value. Without refill, that draw throws.
                    Assert.Equal(0, randomizer.getRandom() % 2);
                }
                else
                {
                    Assert.Throws<InvalidOperationException>(() => randomizer.getRandom());
                }
            }
        }

        [Fact]
        public void DefaultRuleGivesEachValueOnceUntilRefill()
        {
            for (int seed = 0; seed < 20; seed++)
            {
                UnityEngine.Random.InitState(seed);
                // The ordered checks show that the range 3 to 6 counts both ends, four values in
                // all.
                Randomizer randomizer = new Randomizer(3, 6);
                int[] first = draw(randomizer, 4);
                int[] second = draw(randomizer, 4, false);
                Assert.Equal(new[] { 3, 4, 5, 6 }, first.OrderBy(v => v));
                Assert.Equal(new[] { 3, 4, 5, 6 }, second.OrderBy(v => v));
                // The first draw after the refill must differ from the last one before it, so no
                // value repeats across the pass boundary.
                Assert.NotEqual(first.Last(), second.First());

                // With three slots and index 1 blocked, only 0 and 2 can come before the pool is
                // empty.
                Randomizer noRefill = new Randomizer(new object[3], false);
                noRefill.randomRule.addBlock(1);
                Assert.Equal(new[] { 0, 2 }, draw(noRefill, 2).OrderBy(v => v));
                Assert.Throws<InvalidOperationException>(() => noRefill.getRandom());
            }
            // A one-value range keeps giving 5 even without refill, where the object-array pools
            // above throw.
            Assert.Equal(new[] { 5, 5, 5 }, draw(new Randomizer(5, 5), 3, false));
        }

        [Fact]
        public void SemiRandomNeverRepeatsInARow()
        {
            UnityEngine.Random.InitState(1);
            int[] values = draw(Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(new object[3], false), 300);
            Assert.Equal(new[] { 0, 1, 2 }, values.Distinct().OrderBy(v => v));
            Assert.All(values.Zip(values.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
            // With a single slot, SemiRandom returns 0 each time instead of failing to avoid a
            // repeat.
            Assert.Equal(new[] { 0, 0, 0 }, draw(Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(new object[1], false), 3));
        }
    }
}
