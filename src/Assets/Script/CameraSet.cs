/*
 * Fits the orthographic camera so the background's width fills the screen. It then publishes the
 * view size and top-left origin in CameraInfo, and the size offset from the standard 6.67 in
 * PrefabInfo, for the layout scripts.
 */
using UnityEngine;

public class CameraSet : MonoBehaviour
{

    [HideInInspector]
    public float _scale;
    public float _bgHeight = 1650.0F;
    public float _bgWidth = 750.0F;
    public int _pixelsPerUnit = 100;
    [HideInInspector]
    public float Width
    {
        get; set;
    }

    [HideInInspector]
    public float Height
    {
        get; set;
    }

    float _size;

    public void CalculateCameraSize()
    {
        Width = Screen.width;
        Height = Screen.height;
        // Example for a 1080×1920 screen: 750 / 1080 × 1920 = 1333.3 px; / 100 = 13.33 units tall;
        // / 2 = 6.67 orthographic size.
        _size = (_bgWidth / Width * Height) / _pixelsPerUnit / 2;
        //设置正交摄影机的大小
        Camera.main.orthographicSize = _size;

        CalculateViewScreen();
    }

    public void CalculateViewScreen()
    {
        // The width follows the aspect ratio: 6.67 × (1080 / 1920) × 2 = 7.5 units, which is the
        // 750 px background at 100 per unit.
        CameraInfo._viewScreenWidth = _size * (Width / Height) * 2f;
        CameraInfo._viewScreenHeight = _size * 2f;

        // The start point is the top-left corner, e.g. (-3.75, 6.67).
        CameraInfo._viewScreenStartPointX = CameraInfo._viewScreenWidth / 2 * -1;
        CameraInfo._viewScreenStartPointY = CameraInfo._viewScreenHeight / 2;


        //设置主要预制体的位置
        PrefabInfo._comparisonDifference = _size - PrefabInfo._standardSize;

    }


    // Use this for initialization
    void Start()
    {
        CalculateCameraSize();
    }

    // Update is called once per frame
    void Update()
    {

        
    }




}
