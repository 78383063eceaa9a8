/*
 * Plays the memory game's level manager: from level_2 it solves three levels up to the win, then
 * reloads at level_0 to check that two unmatched cards play the bad sound once and stay clickable.
 * SolveLevel plays each level by calling Turn, which clicks a card and reads its pair name from
 * the picture its face sequence shows; the seen map built from those reads is what lets later
 * turns pick matching cards.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Games.Tests
{
    [Collection("engine")]
    public class MemoryGameTests
    {
        [Fact]
        public void PairsClearThreeLevelsToTheWinAndAMismatchTurnsBack()
        {
            Game.Load("MemoryGameLevelManager");
            Game.Click("level_2");
            Game.Wait(1.5f);
            // After level_2 is chosen and the 1.5 s wait, the level buttons are no longer
            // clickable.
            Assert.DoesNotContain("level_0", Game.Clickable());
            for (int level = 0; level < 3; level++)
            {
                Assert.False(Game.Ended(1));
                SolveLevel();
            }
            Assert.True(Game.Ended(1));

            // Two cards that don't pair turn back with the bad sound and stay.
            for (int tries = 0; tries == 0 || (Game.Count("sound: bad") == 0 && tries < 30); tries++)
            {
                // tries == 0 forces one pass; the reload repeats, up to 30 times, while card_0 and
                // card_1 turn out to be a pair and give no bad sound.
                Game.Load("MemoryGameLevelManager");
                Game.Click("level_0");
                Game.Wait(1.5f);
                Turn("card_0");
                Turn("card_1");
                Game.Wait(1);
            }
            Assert.Equal(1, Game.Count("sound: bad"));
            Assert.Contains("card_1", Game.Clickable());
        }

        /// <summary>
        /// Turns cards as a player with a perfect memory would, until the level is empty.
        /// </summary>
        private static void SolveLevel()
        {
            var seen = new Dictionary<string, string>();
            // Unity's overloaded null check makes level equal null once it is destroyed, which
            // ends the loop, as does an empty clickable list.
            UnityEngine.GameObject level = Game.Find("card_0").transform.parent.gameObject;
            for (List<string> cards; level != null && (cards = Game.Clickable()).Count > 0;)
            {
                // A known pair is two remembered, still clickable cards with the same pair name;
                // when one exists, both of its cards are turned.
                var pair = seen.Where(s => cards.Contains(s.Key)).GroupBy(s => s.Value).FirstOrDefault(g => g.Count() == 2);
                string first = pair?.First().Key ?? cards.First(c => !seen.ContainsKey(c));
                seen[first] = Turn(first);
                // With no known pair, the second card is a remembered match for the first, or else
                // another unseen card.
                string second = pair?.Last().Key
                    ?? seen.Where(s => s.Key != first && cards.Contains(s.Key) && s.Value == seen[first]).Select(s => s.Key).FirstOrDefault()
                    ?? cards.First(c => !seen.ContainsKey(c));
                seen[second] = Turn(second);
                Game.Wait(1);
            }
        }

        /// <summary>
        /// Clicks a card and reads the pair its picture belongs to (the name before '_').
        /// </summary>
        private static string Turn(string card)
        {
            Game.Click(card);
            Game.Wait(0.5f);
            // A picture named like apple_2 reads as apple.
            return Game.Shown(card + "/face/picture").Split('_')[0];
        }
    }
}
