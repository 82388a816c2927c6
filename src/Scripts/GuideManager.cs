/*
 * Runs a modal tutorial overlay whose first four children are guide pages. Enabling this object
 * blocks ball clicks and fades the mask in, then PlayeAnimation slides the chosen page's info
 * panel up to local y 0. Page 0 ends with a Next button needing two presses, and pages 1 to 3 end
 * with a shared Close button. Both exits slide the panel back to its start height and fade the
 * mask out, then hide the page and this object and allow ball clicks again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuideManager : MonoBehaviour
{
    Transform _Guide1Info;
    Button _NextBtn;
    /// <summary>
    /// Counts Next presses: the first swaps the page 0 text, the second dismisses the page, and
    /// later presses match neither branch.
    /// </summary>
    int clickNum;
    Transform _Guide2Info;
    Button _CloseBtn;
    /// <summary>
    /// Local y the current info panel had before sliding in, so the closing tween returns it to
    /// where it started.
    /// </summary>
    float hiddenY;
    Transform _Guide3Info;
    Transform _Guide4Info;
    Image mask;
    /// <summary>
    /// Page last shown by PlayeAnimation; the Close handler reads it to pick the panel to slide
    /// away and handles only 1 to 3.
    /// </summary>
    int guideIndex = 0;
    private void Awake()
    {
        _Guide1Info = transform.Find("Guide1/Guide1Info");
        _Guide2Info = transform.Find("Guide2/Guide2Info");
        _Guide3Info = transform.Find("Guide3/Guide3Info");
        _Guide4Info = transform.Find("Guide4/Guide4Info");
        _NextBtn = transform.Find("Guide1/NextBtn").GetComponent<Button>();
        _CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
        mask = GetComponent<Image>();
        _NextBtn.onClick.AddListener(() =>
        {
            clickNum++;
            if (clickNum == 1)
            {
                GameManager.gameManager.PlaySound(Resources.Load<AudioClip>("Audio/ui_level_goal"));
                _Guide1Info.Find("Guide1Info1").gameObject.SetActive(false);
                _Guide1Info.Find("Guide1Info2").gameObject.SetActive(true);
            }
            else if(clickNum==2)
            {
                GameManager.gameManager.PlaySound(Resources.Load<AudioClip>("Audio/ui_back"));
                mask.DOColor(Color.clear, 0.5f).SetAutoKill().SetEase(Ease.OutQuad);
                _Guide1Info.DOLocalMoveY(hiddenY, 0.5f).SetAutoKill().SetEase(Ease.InOutBack).OnComplete(()=> {
                    _Guide1Info.parent.gameObject.SetActive(false);
                    // DOTween.KillAll stops every running tween in the game, not only this
                    // overlay's, before the object is disabled.
                    DOTween.KillAll();
                    gameObject.SetActive(false);
                    GameManager.gameManager.CanClickBall = true;
                });
            }
        });
        _CloseBtn.onClick.AddListener(() =>
        {
            _CloseBtn.gameObject.SetActive(false);
            mask.DOColor(Color.clear, 0.5f).SetAutoKill().SetEase(Ease.OutQuad);
            switch (guideIndex)
            {
                case 1:
                    _Guide2Info.DOLocalMoveY(hiddenY, 0.5f).SetAutoKill().SetEase(Ease.InOutBack).OnComplete(() => {
                        _Guide2Info.parent.gameObject.SetActive(false);
                        DOTween.KillAll();
                        gameObject.SetActive(false);
                        GameManager.gameManager.CanClickBall = true;
                    });
                    break;
                case 2:
                    _Guide3Info.DOLocalMoveY(hiddenY, 0.5f).SetAutoKill().SetEase(Ease.InOutBack).OnComplete(() => {
                        _Guide3Info.parent.gameObject.SetActive(false);
                        DOTween.KillAll();
                        gameObject.SetActive(false);
                        GameManager.gameManager.CanClickBall = true;
                    });
                    break;
                case 3:
                    _Guide4Info.DOLocalMoveY(hiddenY, 0.5f).SetAutoKill().SetEase(Ease.InOutBack).OnComplete(() => {
                        _Guide4Info.parent.gameObject.SetActive(false);
                        DOTween.KillAll();
                        gameObject.SetActive(false);
                        GameManager.gameManager.CanClickBall = true;
                    });
                    break;

            }
        }
        );
    }
    private void OnEnable()
    {
        GameManager.gameManager.CanClickBall = false;
        // Fades the mask to opaque white after 0.2 s, the same delay the page tween in
        // PlayeAnimation uses.
        mask.DOColor(Color.white, 0.5f).SetAutoKill().SetDelay(0.2f).SetEase(Ease.OutQuad);
        GameManager.gameManager.PlaySoundDelay(Resources.Load<AudioClip>("Audio/ui_open"),0.1f);
    }
    public void PlayeAnimation(int index)
    {
        guideIndex = index;
        // Pages are fetched by child position, so children 0 to 3 must be Guide1 to Guide4 in that
        // order to match the panels found in Awake.
        GameObject item = transform.GetChild(index).gameObject;
        // Start height comes from the page's first child and is read before any tween moves it.
        hiddenY = item.transform.GetChild(0).localPosition.y;
        item.SetActive(true);
        // Only page 0 finishes by showing the Next button, and pages 1 to 3 all show the Close
        // button.
        switch (index)
        {
            case 0:
                _Guide1Info.DOLocalMoveY(0, 0.5f).SetAutoKill().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(Guide1Over);
                break;
            case 1:
                _Guide2Info.DOLocalMoveY(0, 0.5f).SetAutoKill().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(Guide2Over);
                break;
            case 2:
                _Guide3Info.DOLocalMoveY(0, 0.5f).SetAutoKill().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(Guide2Over);
                break;
            case 3:
                _Guide4Info.DOLocalMoveY(0, 0.5f).SetAutoKill().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(Guide2Over);
                break;


        }
    }
    void Guide2Over()
    {
        _CloseBtn.gameObject.SetActive(true);
    }
    void Guide1Over()
    {
        _NextBtn.gameObject.SetActive(true);
    }
}
