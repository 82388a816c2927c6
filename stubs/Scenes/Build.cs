// 场景与预制体替身（Unity 的 .unity/.prefab 文件不在此处）：用纯代码搭出脚本查找的对象。
// Stand-in for Unity's scene and prefab files: small helpers that the scene builders share.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class Build
    {
        /// <summary>按 "a/b/c" 路径逐段取得或创建子物体（parent 为空时从场景根开始）</summary>
        public static GameObject Node(Transform parent, string path, bool active = true)
        {
            Transform current = parent;
            foreach (string name in path.Split('/'))
            {
                // A null parent means the first segment is always created as a new root object and
                // never found; only the deeper segments are looked up with Find.
                Transform next = current == null ? null : current.Find(name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    if (current != null)
                    {
                        next.SetParent(current, false);
                    }
                }
                current = next;
            }
            current.gameObject.SetActive(active);
            return current.gameObject;
        }

        public static T Add<T>(Transform parent, string path) where T : Component
        {
            GameObject go = Node(parent, path);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        public static Text Label(Transform parent, string path, string text = "")
        {
            Text label = Add<Text>(parent, path);
            label.text = text;
            return label;
        }

        public static Button Btn(Transform parent, string path)
        {
            Add<Image>(parent, path);
            return Add<Button>(parent, path);
        }

        /// <summary>没有代码关闭的面板：场景里接上的关闭按钮</summary>
        public static void CloseBtn(GameObject panel)
        {
            Btn(panel.transform, "CloseBtn").onClick.AddListener(() => panel.SetActive(false));
        }
    }
}
