/*
 * Recolours the task dialog's main image with one of three serialized colours. Callers pick
 * interaction, non-interaction or default, and nothing here remembers which one is current.
 */
using MelriRo.Logic.Logic;

using UnityEngine;
using UnityEngine.UI;

namespace MelriRo.Object.Role
{
    public class Logic_TaskUIRendererOutline : MonoBehaviour,ILogicElement
    {
        [Header("组件")]
        [SerializeField] private Image taskDialogMainImageCom;

        [Header("私有")]
        [SerializeField] private Color interactionColor;
        [SerializeField] private Color unInteractionColor;
        /// <summary>
        /// Each setter only assigns a colour, so the last call wins.
        /// </summary>
        [SerializeField] private Color defaultColor;

        public void SetInteractionColor()
        {
            taskDialogMainImageCom.color = interactionColor;
        }

        public void SetUnInteractionColor()
        {
            taskDialogMainImageCom.color = unInteractionColor;
        }

        public void SetDefaultColor()
        {
            taskDialogMainImageCom.color = defaultColor;
        }
    }
}
