/// <summary>
/// 日常任务（值为任务id，对应dailyTask表）
/// </summary>
public enum DailyTask
{
    //每日登录
    Login = 1,
    //使用道具
    UseProps = 2,
    //累计消除
    CumulativeElimination = 3,
    //合成精灵
    SyntheticRedSpirit = 4,
    //转动转盘
    Turntable = 5,
    //使用精灵技能
    UseSpiritSkill = 6,
    //通关
    Challenge = 7,
    //观看视频
    WatchVideos = 9,
    //提现
    Withdraw = 10,
}
