/*
 * Manages three consumable props: it keeps their counts in PlayerPrefs, shows a video badge on any
 * empty slot, and toggles a use mode when a stocked slot is tapped. Tapping an empty slot while
 * GameManager allows ball clicks stores that slot's reward method as itemReward and requests a
 * video. Entering use mode shows a mask, hides the other two buttons, moves the shared highlight
 * under the tapped button and slides the info panel in. Tapping the same button again reverses
 * this. The active prop is exposed through IsInUseProps and UsePropsIndex.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PropsManager : MonoBehaviour
{
    // 使用状态
    private bool isInUseProps = false;

    // 使用的道具
    private int usePropsIndex = 0;

    // 数量
    private int props1Num;
    private int props2Num;
    private int props3Num;

    /// <summary>
    /// Filled in Start from the Resources paths Sprite/1 to Sprite/3; slot n uses index n-1 here
    /// and in the title and description arrays.
    /// </summary>
    private Sprite[] propLogo = new Sprite[3];
    private string[] propTitleInfo = new[] { "流星", "小锤锤", "龙卷风" };
    private string[] propDesInfo = new[] { "清除目标周围物体！", "消除目标物体！", "对场景中的球进行归类！" };

    // 位置
    private Transform _UpUIShowPos1;
    private Transform _UpUIShowPos2;

    private Transform _PropsInfoPos1;
    private Transform _PropsInfoPos2;

    // 相關物件
    private Transform _UpUIShow;
    private Transform _PropsInfo;
    private Transform _Interface;
    private GameObject _Mask;

    private GameObject _Prop;
    private GameObject _Props1OutLine;
    private GameObject _Props2OutLine;
    private GameObject _Props3OutLine;

    private GameObject _Video1;
    private GameObject _Video2;
    private GameObject _Video3;

    private GameObject _OutLine1;
    private GameObject _OutLine2;
    private GameObject _OutLine3;

    private Button _Props1Btn;
    private Button _Props2Btn;
    private Button _Props3Btn;

    private Text _Props1NumTe;
    private Text _Props2NumTe;
    private Text _Props3NumTe;

    private Image _PropImage;
    private Text _PropTitleTe;
    private Text _PropDesTe;


    /// <summary>
    /// Every assignment rewrites the stored count and the slot's look. Exactly 0 shows the video
    /// badge and hides the count outline, and any other value shows the outline with the number.
    /// Props2Num and Props3Num follow the same pattern with their own objects and keys.
    /// </summary>
    public int Props1Num
    {
        set
        {
            props1Num = value;

            if (props1Num == 0)
            {
                _Video1.SetActive(true);
                _OutLine1.SetActive(false);
            }
            else
            {
                _Video1.SetActive(false);
                _OutLine1.SetActive(true);
                _Props1NumTe.text = props1Num.ToString();
            }

            PlayerPrefs.SetInt("Props1Num", props1Num);
        }
        get => props1Num;
    }

    public int Props2Num
    {
        set
        {
            props2Num = value;

            if (props2Num == 0)
            {
                _Video2.SetActive(true);
                _OutLine2.SetActive(false);
            }
            else
            {
                _Video2.SetActive(false);
                _OutLine2.SetActive(true);
                _Props2NumTe.text = props2Num.ToString();
            }

            PlayerPrefs.SetInt("Props2Num", props2Num);
        }
        get => props2Num;
    }


    public int Props3Num
    {
        set
        {
            props3Num = value;

            if (props3Num == 0)
            {
                _Video3.SetActive(true);
                _OutLine3.SetActive(false);
            }
            else
            {
                _Video3.SetActive(false);
                _OutLine3.SetActive(true);
                _Props3NumTe.text = props3Num.ToString();
            }

            PlayerPrefs.SetInt("Props3Num", props3Num);
        }
        get => props3Num;
    }

    public bool IsInUseProps
    {
        get => isInUseProps;
        set => isInUseProps = value;
    }

    /// <summary>
    /// 1, 2 or 3 names the prop in use and 0 means none; the click handlers keep it in step with
    /// isInUseProps.
    /// </summary>
    public int UsePropsIndex
    {
        set => usePropsIndex = value;
        get => usePropsIndex;
    }

    /// <summary>
    /// The lookups rely on the scene layout: a "UI"-tagged object holding Mask, and a parent
    /// holding both panels and their two target positions each. If a child is missing, Find returns
    /// null and the next member access throws.
    /// </summary>
    private void Awake()
    {
        _Mask = GameObject.FindGameObjectWithTag("UI").transform.Find("Mask").gameObject;

        _Interface = transform.parent;

        _UpUIShow = _Interface.Find("UpUIShow");
        _PropsInfo = _Interface.Find("PropsInfo");

        _UpUIShowPos1 = _Interface.Find("UpUIShowPos1");
        _UpUIShowPos2 = _Interface.Find("UpUIShowPos2");
        _PropsInfoPos1 = _Interface.Find("PropsInfoPos1");
        _PropsInfoPos2 = _Interface.Find("PropsInfoPos2");

        // _Prop starts under Item1 but is reparented to whichever button enters use mode, and it
        // stays there after that.
        _Prop = transform.Find("Item1/Prop").gameObject;
        _Props1OutLine = transform.Find("Item1/Props1OutLine").gameObject;
        _Props2OutLine = transform.Find("Item2/Props2OutLine").gameObject;
        _Props3OutLine = transform.Find("Item3/Props3OutLine").gameObject;
        _Props1Btn = transform.Find("Item1/Props1Btn").GetComponent<Button>();
        _Props2Btn = transform.Find("Item2/Props2Btn").GetComponent<Button>();
        _Props3Btn = transform.Find("Item3/Props3Btn").GetComponent<Button>();
        _PropImage = _PropsInfo.Find("Logo/PropImage").GetComponent<Image>();

        _Video1 = _Props1Btn.transform.Find("Video").gameObject;
        _Video2 = _Props2Btn.transform.Find("Video").gameObject;
        _Video3 = _Props3Btn.transform.Find("Video").gameObject;

        _OutLine1 = _Props1Btn.transform.Find("OutLine").gameObject;
        _OutLine2 = _Props2Btn.transform.Find("OutLine").gameObject;
        _OutLine3 = _Props3Btn.transform.Find("OutLine").gameObject;

        _PropTitleTe = _PropsInfo.Find("PropTitleTe").GetComponent<Text>();
        _PropDesTe = _PropsInfo.Find("PropDesTe").GetComponent<Text>();

        _Props1NumTe = _Props1Btn.transform.Find("OutLine/PropsNumTe").GetComponent<Text>();
        _Props2NumTe = _Props2Btn.transform.Find("OutLine/PropsNumTe").GetComponent<Text>();
        _Props3NumTe = _Props3Btn.transform.Find("OutLine/PropsNumTe").GetComponent<Text>();
    }

    private void Update()
    {
        Input.GetMouseButton(1);
    }

    private void Start()
    {
        _Props1Btn.onClick.AddListener(OnClickProps1Btn);
        _Props2Btn.onClick.AddListener(OnClickProps2Btn);
        _Props3Btn.onClick.AddListener(OnClickProps3Btn);

        // Loading goes through the setters, which need the objects found in Awake, and writes each
        // value straight back to PlayerPrefs. A missing key gives 0 and the video badge.
        Props1Num = PlayerPrefs.GetInt("Props1Num", 0);
        Props2Num = PlayerPrefs.GetInt("Props2Num", 0);
        Props3Num = PlayerPrefs.GetInt("Props3Num", 0);

        //生成图片
        for (int i = 0; i < 3; i++)
        {
            propLogo[i] = Resources.Load<Sprite>("Sprite/" + (i + 1));
        }
    }

    public void OnClickProps1Btn()
    {
        // An empty slot never enters use mode. It only offers a video while
        // GameManager.CanClickBall is true; otherwise the tap does nothing.
        if (props1Num <= 0)
        {
            if (GameManager.gameManager.CanClickBall)
            {
                GameManager.gameManager.itemReward = Prop1Reward;
                GameManager.gameManager.PlayeVideo("jn_video");
            }

            return;
        }

        // One flag serves all three buttons. Because the other two buttons are hidden while it is
        // set, only the same button can clear it again.
        isInUseProps = !isInUseProps;

        if (isInUseProps == true)
        {
            InitialPropInfo(0);
            usePropsIndex = 1;
            // The other slots' outline objects are shown in place of their hidden buttons.
            _Mask.SetActive(true);
            _Props2OutLine.SetActive(true);
            _Props3OutLine.SetActive(true);
            _Props2Btn.gameObject.SetActive(false);
            _Props3Btn.gameObject.SetActive(false);
            // Zeroing localPosition after SetParent centres the highlight on the tapped button.
            _Prop.transform.SetParent(_Props1Btn.transform);
            _Prop.transform.localPosition = Vector3.zero;
            _Prop.SetActive(true);
        }
        else
        {
            // Leaving use mode hides the highlight rather than moving it back, and restores both
            // other buttons.
            SwitchBack();
            usePropsIndex = 0;
            _Mask.SetActive(false);
            _Props2Btn.gameObject.SetActive(true);
            _Props3Btn.gameObject.SetActive(true);
            _Props2OutLine.SetActive(false);
            _Props3OutLine.SetActive(false);
            _Prop.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as the first button, using info index 1 and usePropsIndex 2.
    /// </summary>
    public void OnClickProps2Btn()
    {
        if (props2Num <= 0)
        {
            if (GameManager.gameManager.CanClickBall)
            {
                GameManager.gameManager.itemReward = Prop2Reward;
                GameManager.gameManager.PlayeVideo("jn_video");
            }

            return;
        }

        isInUseProps = !isInUseProps;

        if (isInUseProps == true)
        {
            InitialPropInfo(1);
            usePropsIndex = 2;
            _Mask.SetActive(true);
            _Props1OutLine.SetActive(true);
            _Props3OutLine.SetActive(true);
            _Props1Btn.gameObject.SetActive(false);
            _Props3Btn.gameObject.SetActive(false);
            _Prop.transform.SetParent(_Props2Btn.transform);
            _Prop.transform.localPosition = Vector3.zero;
            _Prop.SetActive(true);
        }
        else
        {
            SwitchBack();
            usePropsIndex = 0;
            _Mask.SetActive(false);
            _Props1Btn.gameObject.SetActive(true);
            _Props3Btn.gameObject.SetActive(true);
            _Props1OutLine.SetActive(false);
            _Props3OutLine.SetActive(false);
            _Prop.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow for the third slot, using info index 2 and usePropsIndex 3.
    /// </summary>
    public void OnClickProps3Btn()
    {
        if (props3Num <= 0)
        {
            if (GameManager.gameManager.CanClickBall)
            {
                GameManager.gameManager.itemReward = Prop3Reward;
                GameManager.gameManager.PlayeVideo("jn_video");
            }

            return;
        }


        isInUseProps = !isInUseProps;

        if (isInUseProps == true)
        {
            InitialPropInfo(2);
            usePropsIndex = 3;
            _Mask.SetActive(true);
            _Props1OutLine.SetActive(true);
            _Props2OutLine.SetActive(true);
            _Props1Btn.gameObject.SetActive(false);
            _Props2Btn.gameObject.SetActive(false);
            _Prop.transform.SetParent(_Props3Btn.transform);
            _Prop.transform.localPosition = Vector3.zero;
            _Prop.SetActive(true);
        }
        else
        {
            SwitchBack();
            usePropsIndex = 0;
            _Mask.SetActive(false);
            _Props1Btn.gameObject.SetActive(true);
            _Props2Btn.gameObject.SetActive(true);
            _Props1OutLine.SetActive(false);
            _Props2OutLine.SetActive(false);
            _Prop.SetActive(false);
        }
    }

    /// <summary>
    /// Two 0.1 second tweens run in sequence: the top bar moves to UpUIShowPos2, and on completion
    /// UpUIShowEnd moves the info panel to PropsInfoPos2. The sprite and texts are set at once,
    /// before the panel arrives.
    /// </summary>
    private void InitialPropInfo(int index)
    {
        // 界面切换
        _UpUIShow.DOMoveY(_UpUIShowPos2.position.y, 0.1f).SetAutoKill(true)
            .OnComplete(UpUIShowEnd);

        _PropImage.sprite = propLogo[index];
        _PropTitleTe.text = propTitleInfo[index];
        _PropDesTe.text = propDesInfo[index];
    }


    private void UpUIShowEnd()
    {
        _PropsInfo.DOMoveY(_PropsInfoPos2.position.y, 0.1f).SetAutoKill(true);
    }

    /// <summary>
    /// Reverses InitialPropInfo in the opposite order: the info panel returns to PropsInfoPos1
    /// first, then PropsInfoEnd restores the top bar to UpUIShowPos1. Only the Y coordinate moves
    /// in either direction.
    /// </summary>
    public void SwitchBack()
    {
        _PropsInfo.DOMoveY(_PropsInfoPos1.position.y, 0.1f).SetAutoKill(true)
            .OnComplete(PropsInfoEnd);
    }

    private void PropsInfoEnd()
    {
        _UpUIShow.DOMoveY(_UpUIShowPos1.position.y, 0.1f).SetAutoKill(true);
    }

    /// <summary>
    /// Incrementing through the property updates the badge, the count text and PlayerPrefs
    /// together. For example, 0 becomes 1, which hides the video badge and shows "1"; the message
    /// then confirms the gain.
    /// </summary>
    public void Prop1Reward()
    {
        Props1Num++;
        GameManager.gameManager.ShowMessage("流星道具+1", Color.white, 1);
    }

    public void Prop2Reward()
    {
        Props2Num++;
        GameManager.gameManager.ShowMessage("锤子道具+1", Color.white, 1);
    }

    public void Prop3Reward()
    {
        Props3Num++;
        GameManager.gameManager.ShowMessage("龙卷风道具+1", Color.white, 1);
    }
}
