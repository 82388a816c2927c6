/*
 * Runs the sign-in panel. Initial caches each day's Received marker, fills in each reward name
 * from signInInfo, and wires the sign-in button to request a video with SignInReward as the
 * pending reward. OnEnable marks the first signInTimes days as received and enables the button
 * only on a new day by the SignInTime key. SignInReward saves today's date, advances the count
 * with a wrap to 0 after 7, hides the panel and spawns a red paper.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignInManager : MonoBehaviour
{
    private GameObject[] itemReceived;
    private Button _SignInBtn;
    private Image _Video;
    private Image _Tips;
    private int signInTimes;
    private Transform _Mask;

    public void Initial()
    {
        _Mask = transform.Find("Mask");
        Transform SignInContent = _Mask.Find("BG/Board/Content");
        _SignInBtn = _Mask.Find("BG/SignInBtn").GetComponent<Button>();
        _Video = _SignInBtn.transform.Find("BG/Video").GetComponent<Image>();
        _Tips = _SignInBtn.transform.Find("BG/Tips").GetComponent<Image>();
        int childCount = SignInContent.childCount;
        itemReceived = new GameObject[childCount];
        for (int i = 0; i < childCount; i++)
        {
            Transform item = SignInContent.GetChild(i);
            itemReceived[i] = item.Find("Received").gameObject;
            // Child i reads key i + 1, so signInInfo needs keys "1" up to the child count.
            item.Find("ItemNameTe").GetComponent<Text>().text = GameData.gameData.signInInfo[(i + 1).ToString()].rewardName;
        }
        _SignInBtn.onClick.AddListener(() =>
        {
            GameManager.gameManager.itemReward = SignInReward;
            GameManager.gameManager.PlayeVideo("arrive_video");
        });
    }

    private void OnEnable()
    {
        signInTimes = GameData.gameData.SignInTimes;
        _Mask.gameObject.SetActive(true);
        // CheckIsNewDay compares against the date saved under SignInTime, which SignInReward
        // writes.
        if (GameManager.gameManager.CheckIsNewDay("SignInTime"))
        {
            _SignInBtn.interactable = true;
            _Video.color = Color.white;
            _Tips.color = Color.white;
            for (int i = 0; i < itemReceived.Length; i++)
            {
                if (i < signInTimes)
                {
                    itemReceived[i].SetActive(true);
                }
                else
                {
                    itemReceived[i].SetActive(false);
                }
            }
        }
        else
        {
            _SignInBtn.interactable = false;
            _Video.color = Color.gray;
            _Tips.color = Color.gray;
            int length = itemReceived.Length;
            // The count goes back to 0 right after the seventh sign-in, so on that same day all
            // markers stay shown instead of being cleared.
            if (signInTimes == 0)
            {
                for (int i = 0; i < length; i++)
                {
                    itemReceived[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    if (i < signInTimes)
                    {
                        itemReceived[i].SetActive(true);
                    }
                    else
                    {
                        itemReceived[i].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The marker index is the count before the increment, e.g. a count of 2 marks the third day;
    /// counts reach 6, so Content needs at least 7 children.
    /// </summary>
    private void SignInReward()
    {
        //玩家签到了
        PlayerPrefs.SetString("SignInTime", DateTime.Today.ToString());
        //将签到次数++，并保存起来
        itemReceived[signInTimes].SetActive(true);
        signInTimes++;
        // The count wraps after the seventh day, e.g. 6 becomes 7 and is then reset to 0.
        if (signInTimes >= 7)
        {
            signInTimes = 0;
        }
        GameData.gameData.SignInTimes = signInTimes;
        _Video.color = Color.gray;
        _Tips.color = Color.gray;
        _SignInBtn.interactable = false;
        //打开开始面板
        StartSceneManager._StartBtnGo.SetActive(true);
        gameObject.SetActive(false);
        Instantiate(GameData.gameData.CaAndPrRedPaperGo, StartSceneManager._Canvas).GetComponent<CaAndPrRedPaper>().SetRedPaperInfo(RedPaperUseType.SignIn);
    }
}
