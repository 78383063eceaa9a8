using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// A frame above the screen with seven pictures, each spoken by four of the 28 clips (the word,
    /// then word_little for the good drawer, word_big and word_many for the others); three drawers
    /// in a row that open one unit down, a round button under each, relisten and three lives.
    /// </summary>
    public static class DiminutiveIdentifyingScene
    {
        private static readonly string[] Pictures = { "dog", "cat", "duck", "pig", "fish", "bird", "horse" };

        public static void Build()
        {
            var game = Obj("game").AddComponent<DiminutiveIdentifying>();
            game.GoodFX = Clip("good");
            game.BadFX = Clip("bad");
            game.ClickFX = Clip("click", 0.2f);
            game.Clips = WordClips(Pictures, "little", "big", "many");
            game.lifeHUD = Lives(3);
            game.ToAsk = 3;
            game.Cadru = Obj("frame", null, 0, 7.6f).transform;
            game.ImagesSequence = Sequence("picture", game.Cadru, 0, 0, Pictures);
            game.RelistenButton = Button("relisten", null, -7, 3);
            game.yIndex = 1;
            game.Pigeonholes = new GameObject[3];
            game.Buttons = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                game.Pigeonholes[i] = Button("drawer_" + i, null, 4 * i - 4, -1.5f, 3, 1.5f);
                game.Buttons[i] = RoundButton("button_" + i, null, 4 * i - 4, -4.2f);
            }
        }
    }
}
