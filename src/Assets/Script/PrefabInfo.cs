/*
 * Holds the reference values the level prefabs were laid out for, the offset that CameraSet
 * computes against them, and a table of level-resource folders.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PrefabInfo {


    //已经生成的预制体为标准预制体
    public static float _standardScreenWidth = 750.0F;
    public static float _standardScreenHeight = 1334.0F;
    /// <summary>
    /// The orthographic size of the standard screen: 1334 px / 100 per unit / 2 = 6.67.
    /// </summary>
    public static float _standardSize = 6.67F;
    //计算得到的数据
    public static float _comparisonDifference;
    //地图组件的路径
    public static Dictionary<string, string> _prefabPath;

    //静态构造函数
    static PrefabInfo()
    {
        //初始化字典
        _prefabPath = new Dictionary<string, string>();
        // Dictionary.Add throws on a repeated key, so each category name may appear only once.
        _prefabPath.Add("Bg", "/Prefab/LevelResources/BackGround/");
        _prefabPath.Add("Cloud", "/Prefab/LevelResources/Cloud/");
        _prefabPath.Add("Crash", "/Prefab/LevelResources/Crash/");
        _prefabPath.Add("Ice", "/Prefab/LevelResources/Ice/");
        _prefabPath.Add("Line", "/Prefab/LevelResources/Line/");
        _prefabPath.Add("LockBall", "/Prefab/LevelResources/LockBall/");
        _prefabPath.Add("Stone", "/Prefab/LevelResources/Stone/");

    }



}
