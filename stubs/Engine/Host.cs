// Unity 引擎替身的宿主部分：帧循环、场景与预制体登记、克隆、点击/轻点/长按、屏幕列表、重启。
// Stand-in for the Unity player loop, plus the small host part that the start (example/) and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly List<Action> nextFrame = new List<Action>();
        internal static bool buildingPrefab, buildingScene;
        internal static int activeScene = -1;
        internal static AsyncOperation pendingLoad;

        /// <summary>没有登记的预制体路径（如 Prefab/Level/Level_N）交给它，在预制体模式下调用</summary>
        public static Func<string, GameObject> PrefabFallback;
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;
        /// <summary>Java 端的回调在下一帧到达</summary>
        public static void PostNextFrame(Action action) => nextFrame.Add(action);

        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject go)) return go;
            bool was = buildingPrefab;
            buildingPrefab = true;
            try
            {
                go = prefabBuilders.TryGetValue(path, out Func<GameObject> build) ? build() : PrefabFallback?.Invoke(path);
            }
            finally { buildingPrefab = was; }
            if (go != null) prefabs[path] = go;
            return go;
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>(roots.Where(r => !r.destroyed).Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--)
                    if (!t.children[i].destroyed) stack.Push(t.children[i]);
            }
        }

        // ---------------- 场景 ----------------
        internal static void LoadScene(int index)
        {
            foreach (GameObject root in roots.Where(r => !r.kept).ToList()) DestroyNow(root);
            activeScene = index;
            var before = new HashSet<GameObject>(roots);
            buildingScene = true;
            try { scenes[index].build(); }
            finally { buildingScene = false; }
            foreach (GameObject root in roots.Where(r => !before.Contains(r)).ToList())
                root.transform.Walk(t => t.gameObject.activeInHierarchy, g => g.components.ToList().ForEach(c => c.Activate()));
        }

        // ---------------- 克隆 ----------------
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            bool was = buildingScene;
            buildingScene = true; // 复制期间不触发生命周期
            GameObject clone;
            try
            {
                clone = CopyTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) ((Component)pair.Value).CopyFrom(c, o => MapValue(o, map));
                clone.transform.SetParent(parent, false);
                if (position.HasValue)
                {
                    clone.transform.position = position.Value;
                    clone.transform.rotation = rotation.Value;
                }
            }
            finally { buildingScene = was; }
            if (clone.Live && clone.activeInHierarchy)
                clone.transform.Walk(t => t.gameObject.activeInHierarchy, g => g.components.ToList().ForEach(c => c.Activate()));
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
            Transform t = go.transform, s = source.transform;
            t.localPosition = s.localPosition;
            t.localScale = s.localScale;
            t.localRotation = s.localRotation;
            map[source] = go;
            map[s] = t;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb && !go.prefab) behaviours.Add(mb);
                map[c] = copy;
            }
            foreach (Transform child in s.children.Where(c => !c.destroyed))
                CopyTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static object MapValue(object o, Dictionary<object, object> map)
        {
            if (o is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            return o != null && map.TryGetValue(o, out object mapped) ? mapped : o;
        }

        // ---------------- 销毁 ----------------
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform passed here is left untouched without any message, whereas Unity refuses
            // to destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                if (go.Live && go.activeInHierarchy)
                    go.transform.Walk(t => t.gameObject.activeInHierarchy, g => g.components.ToList().ForEach(c => c.Deactivate()));
                go.transform.Walk(t => true, g =>
                {
                    foreach (Component c in g.components.ToList())
                    {
                        c.Destroyed();
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) behaviours.Remove(mb);
                    }
                    g.destroyed = true;
                });
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c.gameObject.Live && c.gameObject.activeInHierarchy) c.Deactivate();
                c.Destroyed();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
        }

        // ---------------- 协程 ----------------
        /// <summary>推进协程一步；返回 true 表示还没结束</summary>
        internal static bool Step(Coroutine c, MonoBehaviour owner)
        {
            if (!c.routine.MoveNext()) return false;
            c.waitUntil = 0f;
            c.waitFor = null;
            // Only WaitForSeconds and AsyncOperation make the coroutine wait; any other yielded
            // value, including a nested Coroutine or IEnumerator, just resumes it on the next
            // frame, unlike Unity, where yielding a coroutine or enumerator waits until it has
            // finished.
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.waitUntil = Time.time + w.seconds; break;
                case AsyncOperation op: c.waitFor = op; break;
            }
            return true;
        }

        // ---------------- 帧 ----------------
        public const float FrameTime = 1f / 30f;

        public static void Frame()
        {
            // Time advances by a fixed 1/30 s every frame, however long the frame really took,
            // unlike Unity, where Time.time follows the real time between frames.
            Time.time += FrameTime;
            foreach (Action action in nextFrame.ToList())
            {
                nextFrame.Remove(action);
                action();
            }
            if (pendingLoad != null && pendingLoad.allowSceneActivation)
            {
                AsyncOperation op = pendingLoad;
                pendingLoad = null;
                LoadScene(op.sceneIndex);
                op.isDone = true;
            }
            bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
            List<MonoBehaviour> list = behaviours.ToList();
            foreach (MonoBehaviour mb in list)
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            // Only Start and Update are sent each frame; FixedUpdate and LateUpdate are never
            // called here, unlike Unity's player loop.
            foreach (MonoBehaviour mb in list)
                if (Runs(mb) && mb.started) mb.Call("Update");
            foreach (MonoBehaviour mb in list)
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (var inv in mb.invokes.Where(i => i.time <= Time.time).ToList())
                {
                    mb.invokes.Remove(inv);
                    if (inv.repeat >= 0f) mb.invokes.Add((inv.method, inv.time + Math.Max(inv.repeat, FrameTime), inv.repeat));
                    mb.Call(inv.method);
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy) break;
                }
                foreach (Coroutine c in mb.coroutines.ToList())
                {
                    if (!mb.coroutines.Contains(c) || c.waitUntil > Time.time || (c.waitFor != null && !c.waitFor.isDone)) continue;
                    if (!Step(c, mb)) mb.coroutines.Remove(c);
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy) break;
                }
            }
            Physics2D.Simulate();
            Physics2D.ReportTriggers();
            DG.Tweening.DOTween.Advance(FrameTime);
            Input.EndFrame();
            foreach (var entry in destroyQueue.Where(d => d.time <= Time.time).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.obj);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i < n; i++) Frame();
        }

        // ---------------- 启动与重启 ----------------
        /// <summary>打开第 0 个场景（Unity 启动时做的事）</summary>
        public static void Launch()
        {
            LoadScene(0);
            Frame();
        }

        /// <summary>像编辑器那样直接打开一个场景（如 SelectScene）</summary>
        public static void Load(string sceneName)
        {
            LoadScene(scenes.FindIndex(s => s.name == sceneName));
            Frame();
        }

        /// <summary>关掉游戏再打开；keepPrefs 为 false 时如同重装（服务器数据仍在）</summary>
        public static void Relaunch(bool keepPrefs)
        {
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            roots.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            nextFrame.Clear();
            prefabs.Clear();
            pendingLoad = null;
            DG.Tweening.DOTween.KillAll();
            EventSystem.current.currentSelectedGameObject = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            if (!keepPrefs) PlayerPrefs.DeleteAll();
            Launch();
        }

        /// <summary>测试之间：新装的游戏、空的服务器</summary>
        public static void Reset()
        {
            Random.rng = new System.Random(1);
            com.obsatra.game.qqxxl.UnityPlayerActivity.ResetServer();
            Relaunch(false);
        }

        // ---------------- 输入 ----------------
        static GameObject FindPath(string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject root = roots.LastOrDefault(r => r.name == parts[0] && r.activeInHierarchy);
            Transform t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t == null || !t.gameObject.activeInHierarchy) throw new InvalidOperationException("no active object at " + path);
            return t.gameObject;
        }

        /// <summary>点击一个按钮或开关（路径从根物体起，如 UI/Canvas/StartBtn）</summary>
        public static void Click(string path)
        {
            GameObject go = FindPath(path);
            EventSystem.current.currentSelectedGameObject = go;
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled && toggle.interactable)
            {
                toggle.isOn = !toggle.isOn;
                return;
            }
            Button button = go.GetComponent<Button>();
            if (button == null) throw new InvalidOperationException(path + " has no Button or Toggle");
            if (button.enabled && button.interactable) button.onClick.Invoke();
        }

        /// <summary>在世界坐标处按下并松开鼠标</summary>
        public static void Tap(float x, float y)
        {
            EventSystem.current.currentSelectedGameObject = null;
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y));
            Input.buttonDown = Input.buttonHeld = true;
            Frame();
            Input.buttonUp = true;
            Frame();
        }

        /// <summary>在世界坐标处按住不动若干秒，然后松开；像 Unity 一样触摸也按下、松开鼠标（whileHeld 在松开前调用，可查看按住时的画面）</summary>
        public static void Hold(float x, float y, float seconds, Action whileHeld = null)
        {
            EventSystem.current.currentSelectedGameObject = null;
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y));
            Input.touches.Clear();
            Input.touches.Add(new Touch { phase = TouchPhase.Began, position = Input.mousePosition });
            Input.buttonDown = Input.buttonHeld = true;
            Frame();
            for (float t = 0; t < seconds; t += FrameTime)
            {
                Input.touches[0] = new Touch { phase = TouchPhase.Stationary, deltaTime = FrameTime, position = Input.mousePosition };
                Frame();
            }
            whileHeld?.Invoke();
            Input.touches[0] = new Touch { phase = TouchPhase.Ended, deltaTime = FrameTime, position = Input.mousePosition };
            Input.buttonUp = true;
            Frame();
            Input.touches.Clear();
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>屏幕上的内容：每个显示中的文字及其路径，以及关卡里的球、道具和障碍（显示描边的球标 outlined）</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
            List<GameObject> active = AllObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (GameObject g in active)
            {
                Text text = g.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                    sb.AppendLine(PathOf(g.transform) + ": " + text.text.Replace("\n", " | "));
            }
            foreach (GameObject g in active)
            {
                Collider2D c = g.GetComponent<Collider2D>();
                if (c != null && c.enabled && g.tag != "Untagged")
                    sb.AppendLine($"{g.tag} {g.name} {g.transform.position}" + (g.transform.Find("OutLine")?.gameObject.activeSelf == true ? " outlined" : ""));
            }
            return sb.ToString();
        }
    }
}
