/// <summary>
/// 红包的使用场合
/// </summary>
public enum RedPaperUseType
{
    //新手红包
    NewPerson,
    //签到
    SignIn,
    //转盘抽中
    Turntable,
    //转盘累计奖励
    TurntableItem,
    //日常任务奖励
    DailyTask,
    //成就任务奖励
    AchieveTask,
    //每日奖励看视频
    DailyVideo,
    //点击按钮生成
    Generate,
    //游戏中产生
    Playing,
}
