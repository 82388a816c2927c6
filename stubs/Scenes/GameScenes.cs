// 场景与预制体替身：按 Unity 的 Build Settings 顺序登记场景，并登记 Resources 下的预制体。
// Stand-in for the project's scene list (Build Settings) and prefab folders.
using UnityEngine;

namespace Scenes
{
    public static class GameScenes
    {
        static bool registered;

        public static void Register()
        {
            if (registered) return;
            registered = true;
            Host.RegisterScene("Loading", LoadingScene.Build);
            Host.RegisterScene("StartScene", StartScene.Build);
            Host.RegisterScene("GameScene", GameScene.Build);
            Host.RegisterScene("SelectScene", SelectScene.Build);
            UiPrefabs.Register();
            LevelPrefabs.Register();
        }
    }
}
