/// <summary>
/// 成就任务（值为任务id，对应achievement表）
/// </summary>
public enum AchieveTask
{
    //累计登录
    Login = 1,
    //累计使用道具
    UseProps = 2,
    //累计转动转盘
    Turntable = 3,
    //累计消除
    CumulativeElimination = 4,
    //累计合成精灵
    SyntheticSpirit = 5,
    //累计使用精灵技能
    UseSpiritSkill = 6,
    //累计通关
    Challenge = 7,
    //累计观看视频
    WatchVideos = 8,
    //累计提现
    Withdraw = 10,
}
