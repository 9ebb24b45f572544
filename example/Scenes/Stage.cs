/*
 * Builds the playable stage used by every stage scene, the retry dialog, and the prefabs the
 * player loads from Resources. Box, Ground, Star and Effect make the parts. Stage places the
 * terrain, stars, the treasure box, moving floors, the player with its sounds and effect prefabs,
 * the camera layers and the start countdown UI. Positions are in world units, and the main
 * ground's top is at y 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Layer given to every object Ground makes, the three upper floors included; no object
        /// made directly by Box gets it.
        /// </summary>
        const int GroundLayer = 8;

        static GameObject Box(string name, Vector2 center, Vector2 size, string tag = "Untagged", bool trigger = false)
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.position = center;
            var box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = trigger;
            // Each box takes a sprite named after the object itself, so boxes sharing a name share
            // one cached sprite.
            go.AddComponent<SpriteRenderer>().sprite = Ui.Sprite(name);
            return go;
        }

        static GameObject Ground(string name, float from, float to, float top)
        {
            // The box is 2 tall and centred one unit below top, so its upper edge lies at top:
            // Ground(-10, 20, 0) gives centre (5, -1) and size (30, 2).
            var ground = Box(name, new Vector2((from + to) / 2, top - 1), new Vector2(to - from, 2), "Ground");
            ground.layer = GroundLayer;
            return ground;
        }

        static GameObject Star(string name, Vector2 at, string tag)
        {
            var star = new GameObject(name) { tag = tag };
            star.transform.position = at;
            star.AddComponent<SpriteRenderer>().sprite = Ui.Sprite("Star");
            // Only stars tagged Hoshi get a trigger collider; the treasure box's Untagged stars
            // have none.
            if (tag == "Hoshi")
            {
                var c = star.AddComponent<CircleCollider2D>();
                c.radius = 0.3f;
                c.isTrigger = true;
            }
            return star;
        }

        static GameObject Effect(string name, float life)
        {
            var effect = new GameObject(name);
            effect.AddComponent<ParticleSystem>();
            var rise = effect.AddComponent<upMoveObject>();
            rise.deadTime = life;
            rise.speed = 1;
            return effect;
        }

        /// <summary>
        /// One plain layout for every stage: ground to a goal at x 55, a pit from x 20 to 22.5 with
        /// the BottomLine under it, stars on the ground and two over the pit that only a jump
        /// reaches, a treasure box at x 30, a Stumble block at x 40, rising floors above x 44 to 48.
        /// </summary>
        static void Stage()
        {
            Ground("Ground", -10, 20, 0);
            // The gap between x 20 and 22.5 is the pit; its two stars at y 2.8 sit over it.
            Ground("Ground2", 22.5f, 75, 0);
            // Centred at x 30 and 200 wide, the BottomLine spans x -70 to 130, under all the
            // ground and the pit.
            Box("BottomLine", new Vector2(30, -8), new Vector2(200, 1), "BottomLine");
            for (int i = 0; i < 5; i++) Star("Hoshi" + (i + 1), new Vector2(5 + 2 * i, 0.7f), "Hoshi");
            Star("HoshiOverPit1", new Vector2(21f, 2.8f), "Hoshi");
            Star("HoshiOverPit2", new Vector2(21.6f, 2.8f), "Hoshi");

            var chest = Box("TreasureBox", new Vector2(30, 0.5f), Vector2.one, "TreasureBox");
            chest.AddComponent<Animator>();
            var box = chest.AddComponent<TreasureBox>();
            // i runs from 1 to 3, so the box stars sit at x 30, 30.5 and 31, at y 1.5.
            box.Stars = Enumerable.Range(1, 3).Select(i => Star("BoxStar" + i, new Vector2(29.5f + 0.5f * i, 1.5f), "Untagged")).ToArray();
            // Passing true keeps each star at its world position while it moves under the chest.
            foreach (var s in box.Stars) s.transform.SetParent(chest.transform, true);
            var sparkle = new GameObject("BoxSparkle").AddComponent<ParticleSystem>();
            // Passing false keeps the sparkle's local position at the origin, so it appears at the
            // chest's centre.
            sparkle.transform.SetParent(chest.transform, false);
            box.EndParticles = new[] { sparkle };
            box.ChengeColor = Color.yellow;
            Box("Stumble", new Vector2(40, 0.25f), new Vector2(0.5f, 0.5f), "Stumble", true);

            var spawn = new GameObject("UpperFloorSpawn").AddComponent<UpperFloorSpawn>();
            spawn.transform.position = new Vector3(46, 4);
            for (int i = 0; i < 3; i++)
            {
                var floor = Ground("UpperFloor" + (i + 1), -1, 1, 0);
                // Parenting with false keeps Ground's (0, -1) as a local offset, so every floor
                // ends up centred at (46, 3) with its top at y 4, all three in one place.
                floor.transform.SetParent(spawn.transform, false);
            }
            // Enter at x 44 and Exit at x 48 are 4-tall triggers that both hand over the same
            // spawn.
            Box("UpperFloorEnter", new Vector2(44, 2), new Vector2(0.5f, 4), trigger: true).AddComponent<UpperFloorSpawnEnter>().sendSpawns = new[] { spawn };
            Box("UpperFloorExit", new Vector2(48, 2), new Vector2(0.5f, 4), trigger: true).AddComponent<UpperFloorSpawnExit>().sendSpawns = new[] { spawn };
            // Made with Box rather than Ground, the balance floor keeps the default layer and no
            // tag.
            var seesaw = Box("BalanceFloor", new Vector2(35, 6), new Vector2(3, 0.3f));
            seesaw.AddComponent<balanceFloor>();
            Box("GoalPoint", new Vector2(55, 2), new Vector2(1, 4), "GoalPoint");

            var player = new GameObject("Player") { tag = "Player" };
            var p = player.AddComponent<Player>();
            player.AddComponent<Rigidbody2D>().gravityScale = 3;
            // A circle of radius 0.69 raised by 0.69 has its bottom at the player's origin, so the
            // position marks the feet.
            var feet = player.AddComponent<CircleCollider2D>();
            feet.radius = 0.69f;
            feet.offset = new Vector2(0, 0.69f);
            p.jumpForce = 12;
            p.stumblePowerX = 1;
            p.stumblePowerY = 1;
            for (int i = 0; i < 6; i++) player.AddComponent<AudioSource>();
            p.jumpSE = new AudioClip("jump");
            p.getSE = new AudioClip("get");
            p.openSE = new AudioClip("open");
            p.springSE = new AudioClip("spring");
            p.goalJingle = new AudioClip("goal");
            p.startJingle = new AudioClip("start");
            var jump = new GameObject("JumpEffect");
            jump.AddComponent<ParticleSystem>();
            jump.transform.SetParent(player.transform, false);
            Art.Model(player);
            // These effects are prefabs outside any scene, so they run only as the copies
            // Instantiate puts into the active scene.
            p.hoshiLoseEffect = Engine.Prefab(() =>
            {
                var lost = Effect("hoshiLoseEffect", 2);
                lost.AddComponent<Rigidbody2D>();
                lost.AddComponent<SpriteRenderer>().sprite = Ui.Sprite("Star");
                return lost;
            });
            p.GroundJumpEffect = Engine.Prefab(() => Effect("GroundJumpEffect", 1));
            p.FloatJumpEffect = Engine.Prefab(() => Effect("FloatJumpEffect", 1));
            p.AdMob = Engine.Prefab(() => new GameObject("AdMob"));
            p.Tutorial1 = Tutorial("Tutorial1", 2);
            p.Tutorial2 = Tutorial("Tutorial2", 3);

            var camera = new GameObject("Main Camera");
            camera.transform.position = new Vector3(0, 1, -10);
            camera.AddComponent<Camera>();
            var follow = camera.AddComponent<CameraControl>();
            var back = follow.view = new GameObject("BackGround");
            back.AddComponent<SpriteRenderer>().sprite = Ui.Sprite("Sky");
            back.AddComponent<BackGroundScroll>().speed = new Vector2(1, 0);
            follow.L1View = new GameObject("Mountains");
            follow.L2View = new GameObject("Hills");
            follow.L3View = new GameObject("Trees");
            follow.ground = new GameObject("GroundImage");

            var canvas = Ui.Node("StageCanvas");
            var start = Ui.Add<StageStart>("StageStart", canvas);
            start.gameObject.AddComponent<Animator>();
            Ui.Text("Text", start.gameObject);
            Ui.Text("StartEffectTargetNum", Ui.Node("StartEffectTarget", start));
            Ui.Text("StartEffectHighNum", Ui.Node("StartEffectHigh", start));
            var count = Ui.Add<AnimationSoundPlay>("CountSound", start);
            // The count sound plays from an AudioSource on the CountSound object itself.
            count.playSound = count.gameObject.AddComponent<AudioSource>();
        }

        /// <summary>The stage's UI and the effect of a fall, which the player loads from Resources.</summary>
        static void StagePrefabs()
        {
            // Register calls this once, so all stage scenes share these two entries; Engine.Reset
            // clears Resources, so Register has to run again after a reset.
            Resources.Add("Prefabs/GameCanvas", Engine.Prefab(() =>
            {
                var ui = Ui.Node("GameCanvas");
                Ui.Text("Num", ui);
                Ui.Add<Slider>("HoshiSlider", ui);
                return ui;
            }));
            Resources.Add("Prefabs/fallEffect", Engine.Prefab(() => Effect("fallEffect", 2)));
        }

        static void Retry()
        {
            var canvas = Ui.Node("RetryCanvas");
            var yes = Ui.Button("RetryOk", canvas);
            // RetryOk lives on the Yes button itself and answers its OnClick; RetryNo does the
            // same on the No button.
            var ok = yes.gameObject.AddComponent<RetryOk>();
            ok.CanvasRoot = (RectTransform)canvas.transform;
            ok.CommonWindow = CommonWindow();
            yes.onClick.AddPersistentListener(ok, "OnClick");
            var no = Ui.Button("RetryNo", canvas);
            no.onClick.AddPersistentListener(no.gameObject.AddComponent<RetryNo>(), "OnClick");
        }
    }
}
