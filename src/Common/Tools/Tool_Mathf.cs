/*
 * Piecewise-linear interpolation across any number of float values.
 */
using System;
using UnityEngine;
using MelriRo.Common.Tools;



namespace MelriRo.Common.Tools
{
    /// <summary>
    /// Worked example with values {0, 10, 20} and progress 0.75. The segment width is 0.5, the
    /// segment index is floor(1.5) = 1, and the local t is (0.75 − 0.5) / 0.5 = 0.5, giving
    /// Lerp(10, 20, 0.5) = 15. At progress 1 the floor gives 2, which Min clamps to 1, so t becomes
    /// 1 and the result is 20 rather than an index past the array.
    /// </summary>
    public static class Tool_Mathf  
    {
        /// <summary>动态数值插值（支持任意数量的数值）</summary>
        /// <param name="progress">插值进度（0~1）</param>
        /// <param name="values">数值序列（长度≥2）</param>
        /// <returns>对应进度的插值结果</returns>
        /// <exception cref="ArgumentException">数值序列为空时抛出</exception>
        public static float Lerp(float progress, params float[] values)
        {
            // 校验输入
            if (values == null || values.Length == 0)
                throw new ArgumentException("数值序列不能为空", nameof(values));

            // 只有一个数值时，直接返回该值
            if (values.Length == 1)
                return values[0];

            // 第一步：限制progress在0~1范围（防止传入负数/大于1）
            progress = Mathf.Clamp01(progress);

            // 第二步：计算数值数量和「每段进度范围」
            int valueCount = values.Length;
            // 每段的进度宽度（比如3个值有2段，每段进度宽度为0.5）
            float segmentProgress = 1f / (valueCount - 1);

            // 第三步：计算当前进度属于第几段
            int segmentIndex = Mathf.Min(Mathf.FloorToInt(progress / segmentProgress), valueCount - 2);

            // 第四步：计算当前进度在当前段内的插值比例
            float segmentLerpT = (progress - segmentIndex * segmentProgress) / segmentProgress;

            // 最终插值结果
            return Mathf.Lerp(values[segmentIndex], values[segmentIndex + 1], segmentLerpT);
        }
    }
}
