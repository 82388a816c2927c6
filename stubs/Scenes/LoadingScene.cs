// Stand-in for Unity's scene file of scene 0 (loading): the objects that the scripts look up.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class LoadingScene
    {
        public static void Build()
        {
            GameObject manager = new GameObject("GameManager");
            manager.AddComponent<GameManager>();
            manager.AddComponent<GameData>();
            manager.AddComponent<AudioSource>();
            Transform canvas = Scenes.Build.Add<Canvas>(null, "Canvas").transform;
            Scenes.Build.Add<Slider>(canvas, "LoadingSlider").gameObject.AddComponent<ProgressLoad>();
            MainCamera();
        }

        public static GameObject MainCamera()
        {
            GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.AddComponent<AudioSource>();
            return camera;
        }
    }
}
