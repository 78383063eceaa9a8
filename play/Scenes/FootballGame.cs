using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using static Play.Scenes.Kit;

namespace Play.Scenes
{
    /// <summary>
    /// Five left and five right players below, each with an avatar, a picture holder showing one of
    /// twenty pictures (2n and 2n+1 a pair) and a relisten button; two opponents a wing above; the
    /// goals, score boards of 0 to 5, timer bar, overlay, ball prefab, three lives, a sound a picture.
    /// </summary>
    public static class FootballGameScene
    {
        private static readonly string[] Pairs = { "sun", "cat", "fish", "tree", "ball", "dog", "bird", "star", "moon", "frog" };

        public static void Build()
        {
            string[] pictures = Pairs.SelectMany(p => new[] { p + "_0", p + "_1" }).ToArray();
            var game = Obj("game").AddComponent<FootballGame>();
            game.ClickFX = Clip("click", 0.2f);
            game.GoodFX = Clip("good");
            game.BadFX = Clip("bad");
            game.sounds = pictures.Select(p => Clip(p, 1)).ToArray();
            game.lifeHUD = Lives(3);
            game.playerLeft = Team("left", -6, -1.5f, 5, pictures);
            game.playerRight = Team("right", 1.2f, -1.5f, 5, pictures);
            game.relistenBtns = game.playerLeft.Concat(game.playerRight).Select(p => p.sndButton).ToArray();
            game.enemyLeft = Team("enemy_left", -4, 2.5f, 2, null);
            game.enemyRight = Team("enemy_right", 2, 2.5f, 2, null);
            game.bar = Sprite("timer_bar", null, 0, -4.5f).AddComponent<ScalingBar>();
            game.ballPrefab = Prefab(Sprite("ball"));
            game.ballSpawnPlayer = Obj("kick_off_us", null, 0, -3).transform;
            game.ballSpawnEnemy = Obj("kick_off_them", null, 0, 3.5f).transform;
            game.ballTargetAtEnemy = Obj("goal_them", null, 0, 4.5f).transform;
            game.ballTargetAtPlayer = Obj("goal_us", null, 0, -4).transform;
            game.playerScore = Sequence("player_score", null, -3, 4.5f, Names("goals", 6));
            game.enemyScore = Sequence("enemy_score", null, 3, 4.5f, Names("goals", 6));
            game.overlay = Sprite("overlay").GetComponent<SpriteRenderer>();
            game.overlay.color = new Color(0, 0, 0, 0);
        }

        /// <summary>
        /// A row of players 1.2 apart; with pictures, each has a picture holder and a relisten button.
        /// </summary>
        private static FootballPlayer[] Team(string side, float x, float y, int count, string[] pictures)
        {
            var team = new FootballPlayer[count];
            for (int i = 0; i < count; i++)
            {
                string name = side + "_" + i;
                GameObject go = Obj("player_" + name, null, x + 1.2f * i, y);
                team[i] = go.AddComponent<FootballPlayer>();
                team[i].avatars = Sequence("avatars", go.transform, 0, 0.8f, Names("avatar", 15));
                if (pictures != null)
                {
                    team[i].objectHolder = Button(name, go.transform);
                    team[i].icon = Sequence("icon", team[i].objectHolder.transform, 0, 0, pictures);
                    team[i].sndButton = Button("say_" + name, go.transform, 0, -1, 0.6f, 0.6f);
                }
            }
            return team;
        }
    }
}
