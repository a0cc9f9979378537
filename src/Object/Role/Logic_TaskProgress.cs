/*
 * Shows how much time an order has left. While the slider's object is active in the hierarchy,
 * each frame sets the slider to the remaining fraction of the fail time and tints the fill with
 * sliderGradient at that fraction.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;

using UnityEngine;
using UnityEngine.UI;

namespace MelriRo.Object.Role
{
    public class Logic_TaskProgress : MonoBehaviour, ILogicElement
    {
        [Header("组件")]
        [SerializeField] private Slider progressSliderCom;
        [SerializeField] private Image progressFillImageCom;

        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_TaskFailTimeMono;
        [SerializeField] private MonoBehaviour attribute_TaskFailTimerMono;

        [Header("私有")]
        [SerializeField] private Gradient sliderGradient;

        private IAttribute_Float attribute_TaskFailTime;
        private IAttribute_Float attribute_TaskFailTimer;

        private void Awake()
        {
            attribute_TaskFailTime = attribute_TaskFailTimeMono as IAttribute_Float;
            attribute_TaskFailTimer = attribute_TaskFailTimerMono as IAttribute_Float;
        }

        private void Update()
        {
            if (!progressSliderCom.gameObject.activeInHierarchy)
            {
                return;
            }
            // Example: a timer at 30 of a 96 fail time gives 1 - 0.3125 = 0.6875. The gradient's
            // left end is reached when the timer hits the fail time.
            float remainingFraction = 1 - attribute_TaskFailTimer.Value / attribute_TaskFailTime.Value;
            progressSliderCom.value = remainingFraction;
            progressFillImageCom.color = sliderGradient.Evaluate(remainingFraction);
        }
    }
}
