/*
 * Shows an animated connecting message until GameManager reports a network connection. It then
 * re-enables ball clicks, clears Stop and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckNet : MonoBehaviour
{
    Text tipsTe;

    float timer = 0f;

    int index = 0;

    private void Awake()
    {
        tipsTe = transform.Find("Mask/BG/Text").GetComponent<Text>();
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // Every 0.3 s the text advances one step.
        if (timer >= 0.3f)
        {
            timer = 0f;
            switch (index)
            {
                case 0:
                    tipsTe.text = "网络连接中";
                    break;
                case 1:
                    tipsTe.text = "网络连接中.";
                    break;
                case 2:
                    tipsTe.text = "网络连接中..";
                    break;
                case 3:
                    tipsTe.text = "网络连接中...";
                    break;
            }
            // The modulo cycles 0→1→2→3→0, so the dots go from none to three and then restart.
            index = (index + 1) % 4;

        }
        // Checked every frame, independent of the animation timer.
        if (GameManager.gameManager.NetIsConnect())
        {
            GameManager.gameManager.CanClickBall = true;
            GameManager.gameManager.Stop = false;
            Destroy(gameObject);
        }
    }
}
