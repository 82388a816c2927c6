// Stand-in for Unity's scene file of GameScene: the objects that the scripts look up, with their inspector values.
using UnityEngine;
using UnityEngine.UI;
using static Scenes.Build;

namespace Scenes
{
    public static class GameScene
    {
        public static void Build()
        {
            GameObject camera = LoadingScene.MainCamera();
            camera.GetComponent<Camera>().orthographicSize = 6.67f;
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<CameraSet>();
            GameObject ui = new GameObject("UI") { tag = "UI" };
            ui.AddComponent<Eliminate>();
            ui.AddComponent<UITitleManger>();
            ui.AddComponent<LevelManger>();
            ui.AddComponent<AudioSource>();
            ui.AddComponent<TouchState>();
            Transform u = ui.transform;
            Add<ClearBall>(u, "Scavenger");
            BoxCollider2D scavenger = Add<BoxCollider2D>(u, "Scavenger");
            scavenger.isTrigger = true;
            scavenger.size = new Vector2(8f, 1.2f);
            scavenger.gameObject.SetActive(false);
            Node(u, "Mask", false);

            Transform c = Add<Canvas>(u, "Canvas").transform;
            Transform down = Add<PropsManager>(c, "Interface/Down").transform;
            for (int i = 1; i <= 3; i++)
            {
                Node(down, "Item" + i + "/Props" + i + "OutLine", false);
                Transform btn = Btn(down, "Item" + i + "/Props" + i + "Btn").transform;
                Node(btn, "Video", false);
                Label(btn, "OutLine/PropsNumTe");
            }
            Add<Image>(down, "Item1/Prop").gameObject.SetActive(false);
            Btn(down, "TaskBtn");
            Node(down, "TaskBtn/DotTips", false);
            Btn(down, "TurntableBtn");
            Btn(down, "GenRedPaperBtn");
            Transform face = c.Find("Interface");
            string[] spots = { "UpUIShowPos1", "UpUIShowPos2", "PropsInfoPos1", "PropsInfoPos2" };
            for (int i = 0; i < 4; i++)
            {
                Node(face, spots[i]).transform.localPosition = new Vector3(0, i == 1 || i == 2 ? 3f : 0f);
            }
            Add<Image>(face, "PropsInfo/Logo/PropImage");
            Label(face, "PropsInfo/PropTitleTe");
            Label(face, "PropsInfo/PropDesTe");
            face.Find("PropsInfo").localPosition = new Vector3(0, 3f);
            Transform up = Node(face, "UpUIShow").transform;
            Label(up, "LevelInfoBoard/StepNumTe");
            Label(up, "LevelInfoBoard/LevelTe");
            Btn(up, "Setting");
            Panels.Bar(up, "Up/CashWithd/CashWithdSlider");
            Label(up, "Up/CashWithd/CashWithdSlider/CashTe");
            Panels.Bar(up, "Up/ProWithd/ProWithdSlider");
            Label(up, "Up/ProWithd/ProWithdSlider/ProgressTe");

            Panels.Task(c);
            Panels.Turntable(c);
            Panels.DailyReward(c);
            Panels.Wallet(c);
            Transform info = Node(c, "LevelInfoPanel/Info/BG").transform;
            Label(info, "TitleBoard/StartLevelTe");
            float[] x = { 0f, -1.6f, 1.6f, -0.8f, 0.8f };
            for (int i = 1; i <= 5; i++)
            {
                Transform target = Add<Image>(up, "TargetList/Target" + i).transform;
                Node(target, "PassImage", false);
                Label(target, "TargetTe");
                Node(up, "TargetPos/Pos" + i).transform.localPosition = new Vector3(x[i - 1], 5.6f);
                Label(Add<Image>(info, "StartTargetList/Target" + i).transform, "TargetTe");
                Node(info, "TargerPos/Pos" + i).transform.localPosition = new Vector3(x[i - 1], 1f);
            }
            c.Find("LevelInfoPanel").gameObject.SetActive(false);

            Transform fail = Add<GameFail>(c, "GameFailPanel").transform;
            foreach (string b in new[] { "RestartBtn", "BackBtn", "AddFiveStepBtn" })
            {
                Btn(fail, "BG/FailBtnBG/" + b);
            }
            fail.gameObject.SetActive(false);

            Transform win = Add<GameWin>(c, "GameWinPanel").transform;
            Btn(win, "BeforeOpening/OpenBtn");
            Btn(win, "BeforeOpening/CloseBtn").gameObject.SetActive(false);
            Panels.Bar(win, "AfterOpening/Show/ProgressSlider");
            Label(win, "AfterOpening/Show/ProgressSlider/Fill Area/CurrentProgressTe");
            Label(win, "AfterOpening/Show/PlusProgress/PlusProgressTe");
            Label(win, "AfterOpening/CashInfo/CurrentCash");
            Label(win, "AfterOpening/GetMoneyTe");
            Btn(win, "AfterOpening/NextLevelBtn");
            Btn(win, "Win/WinNextLevelBtn");
            Node(win, "AfterOpening", false);
            Node(win, "Win", false);
            win.gameObject.SetActive(false);

            GameObject treasure = Add<TreasureManager>(c, "TreasurePanel").gameObject;
            Transform t = treasure.transform;
            GameObject bg = Node(t, "BG"), reward = Node(t, "Reward");
            // inspector (persistent) listeners: no script hides BG, shows Reward or closes the panel
            Btn(t, "BG/OpenBtn").onClick.AddListener(() => { bg.SetActive(false); reward.SetActive(true); });
            Btn(t, "Reward/ReceiveBtn").onClick.AddListener(() => { reward.SetActive(false); treasure.SetActive(false); });
            Add<Image>(t, "Reward/Reward1/OutLine/Logo");
            Label(t, "Reward/Reward1/Reward1Te");
            reward.SetActive(false);
            treasure.SetActive(false);

            GameObject setting = Node(c, "SettingPanel");
            Transform s = setting.transform;
            foreach (string toggle in new[] { "VibrateToggle", "BGMToggle", "BtnMuteToggle" })
            {
                Add<Toggle>(s, "BG/" + toggle);
            }
            Btn(s, "BG/ExitBtn");
            Btn(s, "BG/CloseBtn");
            Btn(s, "BG/PlayAgainBtn").onClick.AddListener(() => setting.SetActive(false)); // inspector: OnClickRestartBtn leaves the panel open
            setting.SetActive(false);

            Transform guide = Add<Image>(c, "GuidePanel").transform;
            guide.gameObject.AddComponent<GuideManager>();
            for (int i = 1; i <= 4; i++)
            {
                Node(guide, "Guide" + i + "/Guide" + i + "Info");
            }
            Node(guide, "Guide1/Guide1Info/Guide1Info1");
            Node(guide, "Guide1/Guide1Info/Guide1Info2", false);
            Btn(guide, "Guide1/NextBtn").gameObject.SetActive(false);
            Btn(guide, "CloseBtn").gameObject.SetActive(false);
            for (int i = 0; i < 4; i++)
            {
                guide.GetChild(i).gameObject.SetActive(false);
            }
            guide.gameObject.SetActive(false);
            Add<Image>(c, "StopClick").gameObject.SetActive(false);
            Node(c, "WinAnimation", false);
        }
    }
}
