// Stand-in for Unity's prefab files of the UI (red packets, tips, network state, sounds) under their Resources paths.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class UiPrefabs
    {
        public static void Register()
        {
            Host.RegisterPrefab("prefab/RedPaper/CashRedPaper", () =>
            {
                Transform t = RedPaper<CashRedPaper>("CashRedPaper");
                Build.Label(t, "AfterOpening/Title/GetMoneyTe");
                Build.Label(t, "AfterOpening/CurrentCashTe");
                return Hide(t);
            });
            Host.RegisterPrefab("prefab/RedPaper/ProgressRedPaper", () =>
            {
                Transform t = RedPaper<ProgressRedPaper>("ProgressRedPaper");
                Build.Label(t, "AfterOpening/Title/GetProgressTe");
                return Hide(Progress(t));
            });
            Host.RegisterPrefab("prefab/RedPaper/CashAndProRedPaper", () =>
            {
                Transform t = RedPaper<CaAndPrRedPaper>("CashAndProRedPaper");
                Build.Label(t, "AfterOpening/GetMoneyTe");
                Build.Label(t, "AfterOpening/CurrentCashTe");
                return Hide(Progress(t));
            });
            Host.RegisterPrefab("Other/Tips", () =>
            {
                GameObject tips = Build.Add<Canvas>(null, "Tips").gameObject;
                Build.Add<Image>(tips.transform, "BG");
                Build.Label(tips.transform, "BG/Text");
                return tips;
            });
            Host.RegisterPrefab("Other/NetState", () =>
            {
                GameObject net = Build.Add<Canvas>(null, "NetState").gameObject;
                Build.Add<Image>(net.transform, "Mask/BG");
                Build.Label(net.transform, "Mask/BG/Text", "网络连接中");
                net.AddComponent<CheckNet>();
                return net;
            });
            Host.RegisterPrefab("Prefab/Sound", () => Build.Add<AudioSource>(null, "Sound").gameObject);
            Host.RegisterPrefab("Music/Sound", () => Build.Add<AudioSource>(null, "Sound").gameObject);
            Host.RegisterPrefab("Effect/Click", () => new GameObject("Click"));
        }

        static Transform RedPaper<T>(string name) where T : Component
        {
            Transform t = Build.Add<T>(null, name).transform;
            Build.Btn(t, "BeforeOpening/OpenBtn");
            Build.Btn(t, "BeforeOpening/CloseBtn").gameObject.SetActive(false);
            Build.Btn(t, "AfterOpening/DestroyBtn");
            return t;
        }

        static Transform Progress(Transform t)
        {
            Panels.Bar(t, "AfterOpening/Show/ProgressSlider");
            Build.Label(t, "AfterOpening/Show/ProgressSlider/Fill Area/CurrentProgressTe");
            Build.Label(t, "AfterOpening/Show/PlusProgress/PlusProgressTe");
            return t;
        }

        static GameObject Hide(Transform t)
        {
            t.Find("BeforeOpening").gameObject.SetActive(false);
            t.Find("AfterOpening").gameObject.SetActive(false);
            return t.gameObject;
        }
    }
}
