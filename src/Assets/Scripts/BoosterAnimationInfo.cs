/*
 * Lists animation state names for each booster action in static arrays. Activity and attack hold
 * several alternatives, and every other action holds one name.
 */
using UnityEngine;
public static class BoosterAnimationInfo
{
    public static string[] ActiveAnimation = { "Activity1", "Activity2", "Activity3", "Activity4" };
    public static string[] CreatAnimation = { "Created" };
    public static string[] AttackAnimation = { "Attack1", "Attack2", "Attack3" };
    public static string[] MergeAnimation = { "Merge" };
    public static string[] StreakAnimation = { "Streak" };
    public static string[] TriggerAnimation = { "Triggered" };
    public static string[] IdleAnimation = { "IdleLoop" };

}
