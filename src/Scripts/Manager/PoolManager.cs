/*
 * Pools inactive GameObjects in lists keyed by Resources path. PushObj deactivates and stores an
 * object. GetObj reuses the oldest stored object, or loads and instantiates the prefab at that
 * path and names the new object after the path.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 缓存池
///     注释：物体以Resources路径为名字存取
/// </summary>
public class PoolManager : SingletonBase<PoolManager>
{
    //缓存的物体
    private Dictionary<string, List<GameObject>> poolDic = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 取出物体：池中有就拿出来，没有就从Resources生成
    /// </summary>
    /// <param name="name">Resources路径</param>
    public GameObject GetObj(string name)
    {
        GameObject obj = null;
        List<GameObject> list;
        if (poolDic.TryGetValue(name, out list))
        {
            //切换场景后池中的物体可能已被销毁
            while (obj == null && list.Count > 0)
            {
                obj = list[0];
                list.RemoveAt(0);
            }
        }
        if (obj == null)
        {
            obj = GameObject.Instantiate(Resources.Load<GameObject>(name));
            obj.name = name;
        }
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// 放回物体
    /// </summary>
    public void PushObj(string name, GameObject obj)
    {
        obj.SetActive(false);
        if (!poolDic.ContainsKey(name))
        {
            poolDic.Add(name, new List<GameObject>());
        }
        poolDic[name].Add(obj);
    }

    /// <summary>
    /// 清空缓存池（切换场景前）
    /// </summary>
    public void Clear()
    {
        poolDic.Clear();
    }
}
