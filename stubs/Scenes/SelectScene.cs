// Stand-in for Unity's scene file of SelectScene: the manager and its level buttons named by level number.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class SelectScene
    {
        public static void Build()
        {
            GameObject ui = new GameObject("UI");
            ui.AddComponent<SelectSceneManager>();
            Transform c = Scenes.Build.Add<Canvas>(ui.transform, "Canvas").transform;
            for (int i = 1; i <= 10; i++)
            {
                Scenes.Build.Btn(c, "BG/LevelList/" + i);
            }
            LoadingScene.MainCamera();
        }
    }
}
