/// <summary>
/// Shared static values for the camera's visible width, height and top-left corner, in world units.
/// </summary>
public static class CameraInfo
{
    //摄像机可视范围的宽高（世界单位），由CameraSet计算
    public static float _viewScreenWidth;
    public static float _viewScreenHeight;
    //可视范围左上角
    public static float _viewScreenStartPointX;
    public static float _viewScreenStartPointY;
}
