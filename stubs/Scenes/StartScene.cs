// Stand-in for Unity's scene file of StartScene: the objects that the scripts look up, with their inspector values.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class StartScene
    {
        public static void Build()
        {
            GameObject ui = new GameObject("UI") { tag = "UI" };
            ui.AddComponent<StartSceneManager>();
            ui.AddComponent<AudioSource>();
            Transform c = Scenes.Build.Add<Canvas>(ui.transform, "Canvas").transform;
            Panels.Bar(c, "UpLeft/ProWithd/ProWithdSlider");
            Scenes.Build.Label(c, "UpLeft/ProWithd/ProWithdSlider/ProgressTe");
            Panels.Bar(c, "UpLeft/CashWithd/CashWithdSlider");
            Scenes.Build.Label(c, "UpLeft/CashWithd/CashWithdSlider/CashTe");
            Scenes.Build.Node(c, "Left/TaskBtn/DotTips", false);
            Scenes.Build.Btn(c, "Right/GenRedPaperBtn");
            Scenes.Build.Btn(c, "StartBtn");
            GameObject task = Panels.Task(c);
            Scenes.Build.Btn(c, "Left/TaskBtn").onClick.AddListener(() => task.SetActive(true));
            Panels.Turntable(c);
            Panels.DailyReward(c);
            Panels.Wallet(c);
            Transform signIn = Scenes.Build.Add<SignInManager>(c, "SignInPanel").transform;
            for (int i = 1; i <= 7; i++)
            {
                Scenes.Build.Add<Image>(signIn, "Mask/BG/Board/Content/Item" + i + "/Received");
                Scenes.Build.Label(signIn, "Mask/BG/Board/Content/Item" + i + "/ItemNameTe");
            }
            Scenes.Build.Btn(signIn, "Mask/BG/SignInBtn");
            Scenes.Build.Add<Image>(signIn, "Mask/BG/SignInBtn/BG/Video");
            Scenes.Build.Add<Image>(signIn, "Mask/BG/SignInBtn/BG/Tips");
            signIn.gameObject.SetActive(false);
            Transform pig = Scenes.Build.Add<PiggyBankManager>(c, "PiggyBank").transform;
            Scenes.Build.Label(pig, "BG/SaveTe");
            Scenes.Build.Btn(pig, "BG/ReceiveBtn");
            Scenes.Build.Btn(pig, "CloseBtn");
            pig.gameObject.SetActive(false);
            LoadingScene.MainCamera();
        }
    }
}
