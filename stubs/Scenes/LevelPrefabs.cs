// Stand-in for Unity's prefab files of the gameplay (balls, boosters, obstacles, egg, effects) and of the levels Prefab/Level/Level_N.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Scenes.Build;

namespace Scenes
{
    public static class LevelPrefabs
    {
        static readonly Target[] Colours = { Target.Ball_Red, Target.Ball_Yellow, Target.Ball_Blue, Target.Ball_Green, Target.Ball_Pink, Target.Ball_Purple };
        static readonly string[] Boosters = { "BoosterRed", "BoosterChuck", "BoosterBomb" };
        static readonly string[] Grid = { "aaaabbcca", "bbccaabbc", "ccabbccaa", "abbcaabcc", "accbbcaab", "bbaaccbba", "caabbaccb", "abccabbaa" };
        static readonly string[] Kinds = { "E47", "", "I40I41I42S86S87", "C40C41J54", "L33L44L66R01H47B84", "" };

        public static void Register()
        {
            foreach (Target colour in Colours)
            {
                Host.RegisterPrefab("Prefab/Ball/" + colour, () => Ball(null, colour, false, Vector3.zero));
                Host.RegisterPrefab("Prefab/Ball/" + colour.ToString().Replace("Ball_", "Lock_"), () => Ball(null, colour, true, Vector3.zero));
            }
            Target[] props = { Target.Prop_Red, Target.Prop_Yellow, Target.Prop_Purple };
            for (int i = 0; i < 3; i++)
            {
                int k = i;
                Host.RegisterPrefab("Prefab/Props/" + Boosters[k], () => Booster(Boosters[k], props[k]));
            }
            Host.RegisterPrefab("Prefab/BlockGlassRig", () => Block(null, "BlockGlassRig", "IceBlock", Vector3.zero));
            Host.RegisterPrefab("Prefab/BlockRockRig", () => Block(null, "BlockRockRig", "Stone", Vector3.zero));
            Host.RegisterPrefab("Prefab/Character/Egg", () => Egg(null, Vector3.zero));
            Host.RegisterPrefab("Other/BallIcon", () =>
            {
                GameObject icon = Add<Image>(null, "BallIcon").gameObject;
                icon.AddComponent<BallIconMove>();
                return icon;
            });
            foreach (string effect in new[] { "BallClear", "IceClear", "StoneClear", "PigLock", "Meteor", "Hammer", "BoReClear", "BoYeClear", "BoPurClear",
                "JellyBlueB", "JellyGreenB", "JellyPinkB", "JellyPurpleB", "JellyRedB", "JellyYellowB" })
            {
                Host.RegisterPrefab("Effect/" + effect, () => new GameObject(effect));
            }
            Host.RegisterPrefab("Effect/Tornado", () => Add<Check>(null, "Tornado").gameObject);
            // Any Prefab/Level/Level_n path with a positive integer n gives a newly generated
            // level, whereas Resources.Load returns null for a level prefab that does not exist;
            // the digits start at index 19, so Level_12 gives n = 12.
            Host.PrefabFallback = path => path.StartsWith("Prefab/Level/Level_", StringComparison.OrdinalIgnoreCase) && int.TryParse(path.Substring(19), out int n) && n > 0 ? Level(n) : null;
        }

        static GameObject Make(Transform parent, string name, string tag, Vector3 pos)
        {
            GameObject go = new GameObject(name) { tag = tag };
            go.transform.SetParent(parent, false);
            go.transform.localPosition = pos;
            return go;
        }

        static GameObject Ball(Transform parent, Target colour, bool locked, Vector3 pos)
        {
            GameObject go = Make(parent, locked ? colour.ToString().Replace("Ball_", "Lock_") : colour.ToString(), colour.ToString(), pos);
            Ball ball = go.AddComponent<Ball>();
            ball.type = colour;
            ball.isLockBall = locked;
            go.AddComponent<CircleCollider2D>().radius = 0.4f;
            go.AddComponent<Rigidbody2D>();
            Node(go.transform, "OutLine", false);
            if (locked)
            {
                Node(go.transform, "Chain");
            }
            return go;
        }

        static GameObject Block(Transform parent, string name, string tag, Vector3 pos)
        {
            GameObject go = Make(parent, name, tag, pos);
            go.AddComponent<BoxCollider2D>().size = new Vector2(0.7f, 0.7f);
            if (tag == "IceBlock" || tag == "Stone")
            {
                go.AddComponent<Obstacles>();
            }
            return go;
        }

        static GameObject Egg(Transform parent, Vector3 pos)
        {
            GameObject go = Make(parent, "Egg", "Egg", pos);
            go.AddComponent<Egg>();
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>().radius = 0.4f;
            return go;
        }

        static GameObject Booster(string name, Target kind)
        {
            GameObject go = Make(null, name, "booster", Vector3.zero);
            go.AddComponent<BoosterAnimationControl>().propTarget = kind;
            go.AddComponent<Rigidbody2D>();
            GameObject spine = Make(go.transform, name, "booster", Vector3.zero);
            spine.AddComponent<CircleCollider2D>().radius = 0.38f;
            Skeleton(spine, new[] { BoosterAnimationInfo.ActiveAnimation, BoosterAnimationInfo.CreatAnimation, BoosterAnimationInfo.AttackAnimation,
                BoosterAnimationInfo.MergeAnimation, BoosterAnimationInfo.StreakAnimation, BoosterAnimationInfo.TriggerAnimation, BoosterAnimationInfo.IdleAnimation }.SelectMany(a => a).ToArray());
            return go;
        }

        static void Skeleton(GameObject go, params string[] animations)
        {
            SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
            foreach (string animation in animations)
            {
                // Each animation is only a name with a one-second duration and no timelines,
                // whereas a Spine skeleton normally takes its animations from exported skeleton
                // data.
                skeleton.skeleton.Data.Animations.Add(new Spine.Animation(animation, 1f));
            }
        }

        static GameObject Level(int n)
        {
            // The layout is computed from n rather than authored: kind is n % 6, except level 1,
            // which takes kind 1, and kind picks the Kinds cells and the targets; n = 7 gives kind
            // 1, colours Red, Yellow and Blue, a grid of only balls and targets of 10 Red and 10
            // Yellow.
            int kind = n == 1 ? 1 : n % 6;
            Target[] colours = { Colours[(n - 1) % 6], Colours[n % 6], Colours[(n + 1) % 6] };
            GameObject level = Make(null, "Level_" + n, "Level", Vector3.zero);
            Transform l = level.transform;
            BornBall born = level.AddComponent<BornBall>();
            born.ballTypeInScene = colours;
            born.ballTypeProportion = new[] { 0.34f, 0.33f, 0.34f };
            born.totalBallNum = 6;
            LevelTarget target = level.AddComponent<LevelTarget>();
            target.stepsNum = 20;
            Target[][] targets = { new[] { Target.Egg, colours[1] }, new[] { colours[0], colours[1] }, new[] { Target.IceBlock, colours[0] },
                new[] { Target.DarkClouds, colours[1] }, new[] { colours[0], colours[2] }, new[] { colours[0] } };
            target.targetBall = targets[kind];
            target.targetBallNum = target.targetBall.Select(t => t == Target.Egg ? 1 : t == Target.IceBlock || t == Target.DarkClouds ? 2 : 10).ToArray();
            Add<PrefabSet>(l, "PrefabSet");
            Transform bg = Add<BackGroundSet>(l, "ScenceGoods/Bg").transform;
            foreach (string side in new[] { "collider_top", "collider_left", "collider_right" })
            {
                Add<BoxCollider2D>(bg, side);
            }
            bg.Find("collider_top").tag = "Ground";
            Add<CrashSet>(l, "ScenceGoods/Crash");
            Transform ice = Add<IceSet>(l, "ActiveBarriers/IceGroup").transform, cloud = Add<CloudSet>(l, "ActiveBarriers/CloudGroup").transform;
            Transform stone = Add<StoneSet>(l, "ActiveBarriers/StoneGroup").transform, line = Add<LineSet>(l, "ActiveBarriers/Line").transform;
            Transform jelly = Node(l, "ActiveBarriers/JellyGroup").transform, balls = Node(l, "Ball").transform, locks = Node(l, "LockBall").transform;
            string cells = Kinds[kind];
            PutBoosterByHand hand = null;
            for (int r = 0; r < 8; r++)
            {
                for (int c = 0; c < 9; c++)
                {
                    Vector3 p = new Vector3(-3.2f + 0.8f * c, -6.2f + 0.8f * r);
                    Target colour = colours[Grid[r][c] - 'a'];
                    // Kinds cells are three characters, a letter then a column digit then a row
                    // digit: I40 puts an ice block at column 4, row 0, position (0, -6.2), and a
                    // cell with no entry gets a ball coloured by Grid.
                    int at = Enumerable.Range(0, cells.Length / 3).FirstOrDefault(i => cells[i * 3 + 1] - '0' == c && cells[i * 3 + 2] - '0' == r, -1);
                    char o = at < 0 ? ' ' : cells[at * 3];
                    int booster = "RHB".IndexOf(o);
                    if (booster >= 0)
                    {
                        hand ??= level.AddComponent<PutBoosterByHand>();
                        hand.propType = (hand.propType ?? new PutBoosterByHand.PropType[0]).Append((PutBoosterByHand.PropType)booster).ToArray();
                        hand.pos = (hand.pos ?? new Vector3[0]).Append(p).ToArray();
                        hand.scale = (hand.scale ?? new int[0]).Append(booster).ToArray();
                    }
                    else if (o == 'I' || o == 'S')
                    {
                        Block(o == 'I' ? ice : stone, o == 'I' ? "BlockGlassRig" : "BlockRockRig", o == 'I' ? "IceBlock" : "Stone", p);
                    }
                    else if (o == 'C')
                    {
                        Block(cloud, "Cloud", "DarkClouds", p);
                    }
                    else if (o == 'J')
                    {
                        GameObject j = Block(jelly, "Jelly", "Jelly", p);
                        j.AddComponent<Jelly>().target = colour;
                        Add<Animator>(j.transform, "Animation");
                    }
                    else if (o == 'E')
                    {
                        Egg(l, p);
                    }
                    else
                    {
                        Ball(o == 'L' ? locks : balls, colour, o == 'L', p);
                    }
                }
            }
            if (kind == 5)
            {
                GameObject rope = Make(line, "Rope", "Untagged", new Vector3(0, 1.4f));
                Line ropeLine = rope.AddComponent<Line>();
                ropeLine.target = colours[0];
                ropeLine.ropeLockNum = 6;
                GameObject pig = Node(rope.transform, "line_LockPig/LockPig");
                pig.tag = "Lock";
                pig.AddComponent<BoxCollider2D>();
                Skeleton(pig, "Collect", "Idle", "IdleActivity1", "IdleActivity2", "Unlock");
                Add<Canvas>(pig.transform, "Canvas");
                Label(pig.transform, "Canvas/TargetTe");
                for (int i = 1; i <= 3; i++)
                {
                    GameObject piece = Make(rope.transform, "line" + i, "Untagged", new Vector3(0, 0.6f * i));
                    piece.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.6f);
                    if (i == 3)
                    {
                        piece.AddComponent<FixedJoint2D>();
                    }
                }
            }
            return level;
        }
    }
}
