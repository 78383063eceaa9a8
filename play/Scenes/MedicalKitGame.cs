using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Eight slots in two rows, each a sequence of useful (14 clickable items named good_N, voiced by
    /// voice_N) and useless (12 clickable items bad_N); the kit they fly into, the screen that fades
    /// between rounds, and three lives.
    /// </summary>
    public static class MedicalKitGameScene
    {
        public static void Build()
        {
            var game = Obj("game").AddComponent<MedicalKitGame>();
            game.lifeHud = Lives(3);
            game.ToAsk = 2;
            game.GoodFX = Clip("good");
            game.BadFx = Clip("bad");
            game.VoicesFX = Clips("voice", 14, 1.5f);
            game.Kit = Sprite("kit", null, 0, -4);
            game.ScalingScreen = Sprite("screen");
            game.ObSequence = new ObjectSequence[8];
            for (int i = 0; i < 8; i++)
            {
                Transform slot = Obj("slot_" + i, null, -4.5f + 3 * (i % 4), 1.5f - 3 * (i / 4)).transform;
                ClickableSequence("useful", slot, 0, 0, Names("good", 14));
                ClickableSequence("useless", slot, 0, 0, Names("bad", 12));
                game.ObSequence[i] = slot.gameObject.AddComponent<ObjectSequence>();
            }
        }
    }
}
