/*
 * Builds the current level when the scene starts. Start first has CameraSet compute the visible
 * area, because laying out the level reads it. BeginLevel then instantiates the level prefab,
 * hands it to Eliminate, positions it, shows its targets and steps, and resets the game flags.
 */
using UnityEngine;

/// <summary>
/// 关卡管理器（挂在UI上）
/// </summary>
public class LevelManger : MonoBehaviour
{
    //消除脚本
    Eliminate eliminate;
    //游戏界面管理
    UITitleManger titleManger;
    //上一次开始的关卡
    int lastLevel;

    private void Awake()
    {
        eliminate = GetComponent<Eliminate>();
        titleManger = GetComponent<UITitleManger>();
    }

    private void Start()
    {
        //关卡位置依赖摄像机的可视范围，先计算好
        CameraSet cameraSet = Camera.main.GetComponent<CameraSet>();
        if (cameraSet != null)
        {
            cameraSet.CalculateCameraSize();
        }
        BeginLevel();
    }

    /// <summary>
    /// 生成当前关卡
    /// </summary>
    public void BeginLevel()
    {
        int currentLevel = GameData.gameData.CurrentLevel;
        GameObject level = Instantiate(Resources.Load<GameObject>("Prefab/Level/Level_" + currentLevel));
        //初始化消除架构
        eliminate.NowLevel = level;
        eliminate.initStructure();
        //根据屏幕调整关卡物体位置
        level.GetComponentInChildren<PrefabSet>().InitialPostion();
        //显示目标和步数
        LevelTarget levelTarget = level.GetComponent<LevelTarget>();
        titleManger.SetTargetInfo(levelTarget.targetBall.Length, levelTarget.targetBall, levelTarget.targetBallNum);
        titleManger.SetStepTe = levelTarget.stepsNum;
        //新的一局开始
        GameManager.gameManager.GameOver = false;
        GameManager.gameManager.IsWin = false;
        GameManager.gameManager.LastClickBall = false;
        GameManager.gameManager.LastClickBooster = false;
        //生成小球，开局关卡信息界面展示后结束（重新开始同一关时由重新开始按钮生成，也不显示开局界面）
        if (currentLevel != lastLevel)
        {
            level.GetComponent<BornBall>().StartBornBall();
            Invoke("LevelInfoOver", 2f);
        }
        lastLevel = currentLevel;
    }

    /// <summary>
    /// 开局关卡信息界面结束（Unity中由界面动画完成）：隐藏界面，前四关播放引导，其余关卡允许点击
    /// </summary>
    void LevelInfoOver()
    {
        transform.Find("Canvas/LevelInfoPanel").gameObject.SetActive(false);
        int currentLevel = GameData.gameData.CurrentLevel;
        // Levels 1 to 4 show the guide and play animation index level minus 1 without enabling
        // clicks here; level 5 and above enable clicks at once.
        if (currentLevel <= 4)
        {
            GuideManager guide = transform.Find("Canvas/GuidePanel").GetComponent<GuideManager>();
            guide.gameObject.SetActive(true);
            guide.PlayeAnimation(currentLevel - 1);
        }
        else
        {
            GameManager.gameManager.CanClickBall = true;
        }
    }
}
