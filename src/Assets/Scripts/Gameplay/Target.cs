/// <summary>
/// 目标类型
///     注释：小球、障碍物、鸡蛋的tag就是这里的名字
/// </summary>
public enum Target
{
    //普通小球
    Ball_Blue,
    Ball_Green,
    Ball_Pink,
    Ball_Purple,
    Ball_Red,
    Ball_Yellow,
    //锁球
    Lock_Blue,
    Lock_Green,
    Lock_Pink,
    Lock_Purple,
    Lock_Red,
    Lock_Yellow,
    //道具球（精灵）
    Prop_Red,
    Prop_Yellow,
    Prop_Purple,
    //障碍物
    IceBlock,
    Stone,
    DarkClouds,
    //锁
    Lock,
    //鸡蛋
    Egg,
}
