// Stand-in for the panels that StartScene and GameScene share in Unity's scene files (built inactive, with their CloseBtn).
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class Panels
    {
        public static GameObject Task(Transform canvas)
        {
            GameObject panel = Build.Add<TaskManager>(canvas, "TaskPanel").gameObject;
            Transform t = panel.transform;
            Build.Node(t, "BG/TaskToggleGroup/DailyToggle/DailyDot", false);
            Build.Node(t, "BG/TaskToggleGroup/AchToggle/AchieveDot", false);
            Build.Add<ScrollRect>(t, "BG/DailyTask");
            Build.Add<DailyTaskManager>(t, "BG/DailyTask");
            Build.Add<ScrollRect>(t, "BG/AchTask");
            Build.Add<AchieveTaskManager>(t, "BG/AchTask");
            for (int i = 1; i <= 10; i++)
            {
                Transform daily = Build.Node(t, "BG/DailyTask/Mask/Content/Item" + i).transform;
                daily.gameObject.AddComponent<DailyTaskItem>().id = i;
                Build.Label(daily, "ReceivedTe", "已领取");
                TaskItem(daily);
                Transform achieve = Build.Node(t, "BG/AchTask/Mask/Content/Item" + i).transform;
                achieve.gameObject.AddComponent<AchieveTaskItem>().id = i;
                TaskItem(achieve);
            }
            return Close(panel);
        }

        static void TaskItem(Transform item)
        {
            Build.Btn(item, "GoBtn");
            Build.Btn(item, "ReceivedBtn");
            Build.Label(item, "TitleTe");
            Build.Label(item, "RewardInfo/RewardNameTe");
            Build.Add<Slider>(item, "ProgressSlider");
            Build.Label(item, "ProgressSlider/Fill/ProgressTe");
        }

        public static GameObject Turntable(Transform canvas)
        {
            GameObject panel = Build.Add<TurntableManager>(canvas, "TurntablePanel").gameObject;
            Transform t = panel.transform;
            for (int i = 1; i <= 3; i++)
            {
                Transform item = Build.Node(t, "Center/Down/Content/Scroll View/Viewport/Content/Item" + i).transform;
                item.gameObject.AddComponent<TurntableItem>().id = i;
                Build.Label(item, "ReceivedTe", "已领取");
                Build.Add<Image>(item, "NotReceiveBtn");
                Build.Btn(item, "ReceiveBtn");
                Build.Label(item, "PaperName");
                Build.Label(item, "ProgressNumTe");
                Build.Label(item, "DesTe");
            }
            Build.Add<Image>(t, "Center/LuckDraw/Turntable/Center");
            Build.Btn(t, "Center/LuckDraw/LuckDrawBtn");
            Build.Label(t, "Center/LuckDraw/Lottery/LotteryNum");
            Build.Add<Toggle>(t, "Center/LuckDraw/Lottery/AutoToggle");
            Build.Label(t, "Get/Reward/GetInfoTe");
            Build.Add<Image>(t, "Get/Reward/GetInfoImg");
            Build.Btn(t, "Get/GetReceiveBtn");
            Build.Node(t, "Get", false);
            Bar(t, "Withdrawal/CashWithdSlider");
            Build.Label(t, "Withdrawal/CashWithdSlider/CashTe");
            return Close(panel);
        }

        public static GameObject DailyReward(Transform canvas)
        {
            GameObject panel = Build.Add<DailyRewardManager>(canvas, "DailyRewardPanel").gameObject;
            Transform t = panel.transform;
            Build.Add<ScrollRect>(t, "BG/Scroll View");
            Build.Btn(t, "BG/Go/VideoBtn");
            Build.Label(t, "BG/Go/VideoBtn/BG/AdvRemainTe");
            Bar(t, "BG/TakeInfo/LevelSlider");
            Build.Label(t, "BG/TakeInfo/LevelSlider/Fill Area/LevelTe");
            Build.Label(t, "BG/TakeInfo/ShowMoneyTe");
            for (int i = 1; i <= 3; i++)
            {
                Transform item = Build.Node(t, "BG/Scroll View/Viewport/Content/Item" + i).transform;
                item.gameObject.AddComponent<VideoRewardItem>().id = i;
                Build.Add<Slider>(item, "ProgressSlider");
                Build.Label(item, "ProgressTe");
            }
            return Close(panel);
        }

        public static GameObject Wallet(Transform canvas)
        {
            GameObject panel = Build.Add<WalletManager>(canvas, "MyWalletPanel").gameObject;
            Build.Label(panel.transform, "BG/CashTe");
            Build.Label(panel.transform, "BG/TixianTimesTe");
            Build.Btn(panel.transform, "BG/TixianBtn");
            return Close(panel);
        }

        /// <summary>inspector maxValue 100: the percent and cash bars</summary>
        public static Slider Bar(Transform parent, string path)
        {
            Slider bar = Build.Add<Slider>(parent, path);
            bar.maxValue = 100;
            return bar;
        }

        static GameObject Close(GameObject panel)
        {
            Build.CloseBtn(panel);
            panel.SetActive(false);
            return panel;
        }
    }
}
