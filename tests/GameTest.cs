// 测试的共同起点：登记场景与预制体，每个测试从新装的游戏、空的服务器开始，一次只跑一个测试。
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    /// <summary>
    /// Every test registers the scenes and resets the host in its constructor; tests run one at a
    /// time because they share static state such as GameManager.gameManager.
    /// </summary>
    protected GameTest()
    {
        Scenes.GameScenes.Register();
        Host.Reset();
    }

    /// <summary>显示中的物体（按路径），找不到时为空</summary>
    protected static GameObject Active(string path)
    {
        // The path is split only at the first slash: the root is found with GameObject.Find, and
        // the rest with Transform.Find, which reaches inactive children. The result is null unless
        // the object is active in the hierarchy.
        string[] parts = path.Split('/', 2);
        GameObject root = GameObject.Find(parts[0]);
        Transform t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }

    protected static string TextAt(string path) => Active(path)?.GetComponent<Text>().text;

    /// <summary>从开始界面点开始按钮，进入游戏场景的第 level 关</summary>
    protected static void StartGame(int level = 1)
    {
        // Waits 3 seconds for loading to reach the start scene, and sets the level before the
        // click so the game scene opens at it.
        Host.Wait(3);
        GameData.gameData.CurrentLevel = level;
        Host.Click("UI/Canvas/StartBtn");
        Host.Wait(0.5f);
    }
}
