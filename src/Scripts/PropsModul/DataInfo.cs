/*
 * Debug overlay that prints GameManager flags, the red-paper limit from Eliminate and the
 * prop-in-use state. It refreshes once per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataInfo : MonoBehaviour
{
    public Text t;

    public PropsManager propsManager;

    float timer = 0.1f;
    private void OnEnable()
    {
        // Starting at the threshold makes the first Update after enabling refresh at once.
        timer = 1f;
    }
    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 1f)
        {
            // Eliminate is looked up by the UI tag on every refresh, so that object must exist
            // whenever the overlay is active.
            t.text = "当前是否可点击球:" + GameManager.gameManager.CanClickBall +
                "\n当前游戏是否结束" + GameManager.gameManager.GameOver +
                "\n当前红包存在个数:" + GameManager.gameManager.ExistRedPaperNum +
                "\n当前是否禁用红包产生:" + GameManager.gameManager.IsBanRedPaperGen +
                "\n当前可产生红包:" + GameObject.FindGameObjectWithTag("UI").GetComponent<Eliminate>().GenerateRedPaperMax +
                "\n当前游戏是否胜利:" + GameManager.gameManager.IsWin +
                "\n当前是否在使用技能:" + propsManager.IsInUseProps;
            timer = 0f;
        }
    }

}
