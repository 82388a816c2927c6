// Unity 引擎替身：时间、输入、相机、屏幕、网络状态、PlayerPrefs（内存）、Resources、音频、动画、2D 碰撞、射线与竖直下落的物理、场景管理。
// Stand-in for the rest of UnityEngine that the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame reports the host's frame time, and unscaledDeltaTime equals it, unlike
        /// Unity, where the scaled value follows Time.timeScale.
        /// </summary>
        public static float deltaTime => Host.FrameTime;
        public static float unscaledDeltaTime => Host.FrameTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public TouchPhase phase;
        public float deltaTime;
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool buttonDown, buttonHeld, buttonUp;
        internal static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can ever read as pressed, unlike Unity, which also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButton(int button) => button == 0 && buttonHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        internal static void EndFrame()
        {
            buttonDown = false;
            if (buttonUp) buttonHeld = buttonUp = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 750 by 1334, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width => 750;
        public static int height => 1334;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public static class Application
    {
        /// <summary>宿主可以设置（example 的 net on|off）</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class Debug
    {
        // 日志不输出，以免混进屏幕列表
        public static void Log(object message) { }
        public static void LogError(object message) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which saves them between
        /// runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class Resources
    {
        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Host.Prefab(path) as T;
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Directory.Exists(Folder) ? Directory.EnumerateFiles(Folder, "*", SearchOption.AllDirectories)
                    .FirstOrDefault(f => string.Equals(Path.ChangeExtension(Path.GetRelativePath(Folder, f), null).Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase)) : null;
                return file == null ? null : new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) } as T;
            }
            // 美术与音效：空白占位
            T placeholder = (T)Activator.CreateInstance(typeof(T), true);
            placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
            return placeholder;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        // 没有声音设备：播放不出声
        public void Play() { }
        public void PlayDelayed(float delay) { }
        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        /// <summary>
        /// Treats the camera as orthographic and unrotated: one pixel is orthographicSize * 2 /
        /// 1334 world units, so 5 * 2 / 1334 ≈ 0.0075. Unity also handles perspective cameras and
        /// rotation.
        /// </summary>
        float UnitsPerPixel => orthographicSize * 2f / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z - transform.position.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3((p.x - transform.position.x) / UnitsPerPixel + Screen.width / 2f, (p.y - transform.position.y) / UnitsPerPixel + Screen.height / 2f, p.z - transform.position.z);
    }

    // ---------------- 2D 物理：碰撞体形状与射线；刚体只竖直下落，没有侧向运动、旋转与反弹 ----------------
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        internal readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();
        internal virtual bool Contains(Vector2 p) => false;
        /// <summary>离该点最近的、在本形状内的点</summary>
        internal virtual Vector2 Closest(Vector2 p) => Center;
        /// <summary>圆角矩形（半宽、半高、圆角半径），已乘缩放</summary>
        internal virtual Vector3 Shape => Vector3.zero;
        internal bool Overlaps(Collider2D other) => Contains(other.Closest(Center)) || other.Contains(Closest(other.Center));
        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale;
            Vector2 d = p - Center;
            return Math.Abs(d.x) <= Math.Abs(size.x * s.x) / 2f && Math.Abs(d.y) <= Math.Abs(size.y * s.y) / 2f;
        }
        internal override Vector2 Closest(Vector2 p)
        {
            Vector3 s = transform.lossyScale;
            float hx = Math.Abs(size.x * s.x) / 2f, hy = Math.Abs(size.y * s.y) / 2f;
            return new Vector2(Mathf.Clamp(p.x, Center.x - hx, Center.x + hx), Mathf.Clamp(p.y, Center.y - hy, Center.y + hy));
        }
        internal override Vector3 Shape => new Vector3(Math.Abs(size.x * transform.lossyScale.x) / 2f, Math.Abs(size.y * transform.lossyScale.y) / 2f, 0f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Contains(Vector2 p)
        {
            Vector3 s = transform.lossyScale;
            return Vector2.Distance(p, Center) <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) + 1e-4f;
        }
        internal override Vector2 Closest(Vector2 p)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), d = Vector2.Distance(p, Center);
            return d <= r ? p : Center + (p - Center) * (r / d);
        }
        internal override Vector3 Shape => new Vector3(0f, 0f, radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y)));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
    }

    public class FixedJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>direction 为零时：取包含该点、启用中的 2D 碰撞体（离中心最近的那个）</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D best = null;
            foreach (GameObject g in Host.AllObjects().Where(g => g.activeInHierarchy))
                foreach (Collider2D c in g.components.OfType<Collider2D>())
                    if (!c.destroyed && c.enabled && c.Contains(origin) && (best == null || Vector2.Distance(origin, c.Center) < Vector2.Distance(origin, best.Center)))
                        best = c;
            return new RaycastHit2D { collider = best };
        }

        static IEnumerable<Collider2D> Colliders() => Host.AllObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => !c.destroyed && c.enabled);

        const float Skin = 0.001f; // 接触的容差

        /// <summary>一帧里参与碰撞的碰撞体：所属刚体、中心和形状</summary>
        sealed class Part
        {
            public Collider2D c;
            public Rigidbody2D body;
            public Vector2 center;
            public Vector3 shape;
            public GameObject Owner => body != null ? body.gameObject : c.gameObject;
        }

        /// <summary>a 竖直下落到碰上 b 还能走的距离（负数：已重叠或 b 不在下方）；b 在旁边时为 null</summary>
        static float? Gap(Part a, Part b)
        {
            Vector3 s = a.shape + b.shape;
            float dx = Math.Abs(a.center.x - b.center.x) - s.x;
            if (dx >= s.z - Skin) return null;
            return a.center.y - b.center.y - s.y - (dx <= 0f ? s.z : (float)Math.Sqrt(s.z * s.z - dx * dx));
        }

        static Rigidbody2D BodyOf(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }

        /// <summary>每帧：刚体受重力竖直下落，落在下方的碰撞体上静止；第一次碰到的双方收到 OnCollisionEnter2D</summary>
        internal static void Simulate()
        {
            List<Part> solid = Colliders().Where(c => !c.isTrigger).Select(c => new Part { c = c, body = BodyOf(c), center = c.Center, shape = c.Shape })
                .Where(p => p.body == null || p.body.simulated).ToList();
            foreach (var own in solid.Where(p => p.body != null).GroupBy(p => p.body).OrderBy(g => g.Min(p => p.center.y)).ToList())
            {
                Rigidbody2D body = own.Key;
                // Gravity is fixed at 9.81 units per second squared, unlike Unity's configurable
                // Physics2D.gravity and per-body gravityScale.
                float v = body.velocity.y - 9.81f * Time.deltaTime, fall = -v * Time.deltaTime;
                var under = own.SelectMany(a => solid.Where(b => b.body != body).Select(b => (a, b, gap: Gap(a, b)))).Where(p => p.gap >= -Skin).ToList();
                float room = under.Select(p => Math.Max(0f, p.gap.Value)).Append(fall).Min();
                body.transform.position -= new Vector3(0f, room);
                foreach (Part a in own) a.center.y -= room;
                body.velocity = new Vector2(0f, v);
                var touch = under.Where(p => p.gap.Value - room <= Skin).ToList();
                foreach (Part a in own) a.c.touching.RemoveWhere(b => !touch.Any(p => p.a == a && p.b.c == b));
                foreach (var (a, b, _) in touch)
                {
                    if (!a.c.touching.Add(b.c)) continue;
                    body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.Owner });
                    b.Owner.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = body.gameObject });
                }
                if (room < fall) body.velocity = Vector2.zero;
            }
        }

        /// <summary>每帧：触发器新碰到的碰撞体收到 OnTriggerEnter2D（只看重叠）</summary>
        internal static void ReportTriggers()
        {
            List<Collider2D> all = Colliders().ToList();
            // Any overlap is reported, and only to the trigger's object, unlike Unity, which needs
            // a Rigidbody2D on one side and notifies both objects.
            foreach (Collider2D trigger in all.Where(c => c.isTrigger))
            {
                trigger.touching.RemoveWhere(c => c.destroyed || !all.Contains(c) || !trigger.Overlaps(c));
                foreach (Collider2D other in all.Where(c => c != trigger && !trigger.touching.Contains(c) && trigger.Overlaps(c)).ToList())
                {
                    trigger.touching.Add(other);
                    trigger.gameObject.SendMessage("OnTriggerEnter2D", other);
                }
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene, name = Host.activeScene < 0 ? null : Host.scenes[Host.activeScene].name };
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            Host.pendingLoad = op;
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(Host.scenes.FindIndex(s => s.name == sceneName));
    }
}
