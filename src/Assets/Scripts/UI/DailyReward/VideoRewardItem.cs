/*
 * Keeps a progress value per id in PlayerPrefs, and each watched video raises it by a random step.
 * When progress reaches 1, it resets to 0, one more claim is counted, and a red-packet popup is
 * spawned under the UI object's Canvas. OnEnable reloads the saved progress, and AddProgress
 * rereads both progress and the claim count before choosing the step, so the saved values, not the
 * fields, decide the outcome.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 每日奖励中的看视频红包（进度满后得到一个红包）
/// </summary>
public class VideoRewardItem : MonoBehaviour
{
    public int id;
    //当前进度（0~1）
    private float progress;
    //已领取次数，0次时按首次红包表增长
    private int takeTimes;
    private Slider _ProgressSlider;
    private Text _ProgressTe;

    private void Awake()
    {
        _ProgressSlider = transform.Find("ProgressSlider").GetComponent<Slider>();
        _ProgressTe = transform.Find("ProgressTe").GetComponent<Text>();
    }

    private void OnEnable()
    {
        progress = PlayerPrefs.GetFloat("VideoRewardProgress" + id, 0f);
        RefreshProgress();
    }

    /// <summary>
    /// 看完一次视频，增加进度
    /// </summary>
    public void AddProgress()
    {
        progress = PlayerPrefs.GetFloat("VideoRewardProgress" + id, 0f);
        // takeTimes is only loaded here, and RandomAddRatio needs it to choose between the
        // first-claim table and the general tables.
        takeTimes = PlayerPrefs.GetInt("VideoRewardTimes" + id, 0);
        progress += RandomAddRatio();
        // Overflow is dropped: 0.9 + 0.25 = 1.15 resets to 0, not 0.15.
        if (progress >= 1f)
        {
            //进度满，得到红包
            progress = 0f;
            takeTimes++;
            PlayerPrefs.SetInt("VideoRewardTimes" + id, takeTimes);
            // In scene 2 the open red packet is counted; LevelTarget.LevelOver holds back the win
            // or fail display while this count is above zero.
            if (SceneManager.GetActiveScene().buildIndex == 2)
            {
                GameManager.gameManager.ExistRedPaperNum++;
            }
            Transform _Canvas = GameObject.FindGameObjectWithTag("UI").transform.Find("Canvas");
            Instantiate(GameData.gameData.ProgressRedPaperGo, _Canvas).GetComponent<ProgressRedPaper>().SetRedPaperInfo(RedPaperUseType.DailyVideo, "bfq_hb_video");
        }
        PlayerPrefs.SetFloat("VideoRewardProgress" + id, progress);
        RefreshProgress();
    }

    /// <summary>
    /// 按当前进度所在区间随机进度增量
    /// </summary>
    private float RandomAddRatio()
    {
        // The first-claim table is used only before any claim and only if it has an entry for this
        // id; if the entry exists but no range holds the progress, the step is 0. Ranges are
        // half-open, min inclusive and max exclusive.
        if (takeTimes == 0)
        {
            List<VideoFirst> firstInfo;
            if (GameData.gameData.videoFirstInfo.TryGetValue(id.ToString(), out firstInfo))
            {
                foreach (VideoFirst info in firstInfo)
                {
                    if (progress >= info.presentRatioMin && progress < info.persentRatioMax)
                    {
                        return UnityEngine.Random.Range(info.randomRatioMin, info.randomRatioMax);
                    }
                }
                return 0f;
            }
        }
        // Otherwise every table is searched for the first row that lists this id and whose range
        // holds the progress; no match gives a step of 0.
        foreach (List<VideoRewardProgress> rewardInfo in GameData.gameData.videoRewardInfo.Values)
        {
            foreach (VideoRewardProgress info in rewardInfo)
            {
                if (Array.IndexOf(info.keyID, id) >= 0 && progress >= info.presentRatioMin && progress < info.persentRatioMax)
                {
                    return UnityEngine.Random.Range(info.randomRatioMin, info.randomRatioMax);
                }
            }
        }
        return 0f;
    }

    private void RefreshProgress()
    {
        if (_ProgressSlider == null)
        {
            return;
        }
        _ProgressSlider.value = progress;
        _ProgressTe.text = (progress * 100f).ToString("F2") + "%";
    }
}
