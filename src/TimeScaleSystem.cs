using UnityEngine;

/// <summary>
/// 时间速率系统：系统与全局的比例
/// </summary>
public static class TimeScaleSystem
{
    public static float SystemTimeScale = 1;
    public static float GlobalTimeScale = 1;

    public static float DeltaTime => Time.deltaTime * SystemTimeScale * GlobalTimeScale;
}
