// Unity 引擎替身：Transform（有序子物体、按路径查找、位置 = 父位置 + 本地位置、绕 z 轴旋转）。
// Stand-in for UnityEngine.Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentValue; set => SetParent(value); }
        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, so world position is just the sum of
            // local positions up the chain. Unity applies the parent's full transform.
            get => parentValue == null ? localPosition : parentValue.position + localPosition;
            set => localPosition = parentValue == null ? value : value - parentValue.position;
        }
        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Euler(0, 0, value.eulerAngles.z - parentValue.rotation.eulerAngles.z);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>世界缩放（父子相乘），射线检测用</summary>
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentValue == null ? Vector3.one : parentValue.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            if (parentValue != null) parentValue.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parentValue = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.prefab) Host.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
            if (gameObject.Live && was != gameObject.activeInHierarchy)
                Walk(t => t.gameObject.activeSelf, g => g.components.ForEach(c => { if (was) c.Deactivate(); else c.Activate(); }));
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part && !c.destroyed);
                if (current == null) return null;
            }
            return current;
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public int GetSiblingIndex() => parentValue == null ? 0 : parentValue.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentValue == null) return;
            List<Transform> list = parentValue.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        /// <summary>
        /// Only the z angle is applied and the space argument is ignored. Unity rotates about all
        /// three axes and honours Space.World.
        /// </summary>
        public void Rotate(Vector3 euler, Space space = Space.Self) => localRotation = Quaternion.Euler(0, 0, localRotation.eulerAngles.z + euler.z);
        /// <summary>
        /// Adds straight to localPosition. Unity's Translate moves along the object's own rotated
        /// axes by default.
        /// </summary>
        public void Translate(Vector3 translation) => localPosition += translation;

        public new T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy) return default;
            T c = gameObject.GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in children)
            {
                c = child.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>遍历本物体及满足条件的子树</summary>
        internal void Walk(Func<Transform, bool> enter, Action<GameObject> visit)
        {
            if (!enter(this)) return;
            visit(gameObject);
            foreach (Transform child in children.ToArray()) child.Walk(enter, visit);
        }
    }
}
