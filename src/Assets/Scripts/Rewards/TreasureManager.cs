/*
 * Cycles a level reward through props 1 to 3. Each press of the open button advances a counter
 * saved in PlayerPrefs and shows the matching sprite and amount. The receive button shows the win
 * panel, saves the current level under FiveReward, and adds that amount to the matching prop count
 * on the PropsManager found under UITitleManger._Canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class TreasureManager : MonoBehaviour
{
    private int num;
    /// <summary>
    /// Values above 3 wrap to 1, and every set is saved. For example, a stored 3 read back plus 1
    /// gives 4, which becomes 1.
    /// </summary>
    public int Num { get=> num; set { num = value; if (num >3){ num = 1; } PlayerPrefs.SetInt("rewardLevelPropNum", num); } }
    private int rewardId;

    private PropsManager propsManager;

    private Button _ReceiveBtn;
    private GameObject _BG;
    
    private void Awake()
    {
        propsManager = UITitleManger._Canvas.Find("Interface/Down").GetComponent<PropsManager>();
        _ReceiveBtn = transform.Find("Reward/ReceiveBtn").GetComponent<Button>();
        _BG = transform.Find("BG").gameObject;

        transform.Find("BG/OpenBtn").GetComponent<Button>().onClick.AddListener(() => {
            Num = PlayerPrefs.GetInt("rewardLevelPropNum", 0) + 1;
            // rewardId always equals Num, so reward n grants n units of prop n.
            rewardId = Num;
            transform.Find("Reward/Reward1/OutLine/Logo").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/" + rewardId);
            transform.Find("Reward/Reward1/Reward1Te").GetComponent<Text>().text = Num.ToString();
        });

        _ReceiveBtn.onClick.AddListener(() => {
            UITitleManger._GameWinPanel.SetActive(true);
            PlayerPrefs.SetInt("FiveReward", GameData.gameData.CurrentLevel);

            switch (rewardId){
                case 1:
                    propsManager.Props1Num = propsManager.Props1Num + Num;
                    break;
                case 2:
                    propsManager.Props2Num = propsManager.Props2Num + Num;
                    break;
                case 3:
                    propsManager.Props3Num = propsManager.Props3Num + Num;
                    break;
            }
        });
    }

    private void OnEnable()
    {
        // The closed-chest background is shown again each time the object is enabled.
        _BG.SetActive(true);
    }
}
