/*
 * Tints the renderer's main color from a gradient sampled at the progress attribute's value, once
 * in Awake and again every frame. The Awake call sets the color before any Update has run.
 */
using MelriRo.Common.Renderers;
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public class Logic_RendererOutline_ChangeColor : MonoBehaviour, ILogicElement
    {
        [SerializeField] Renderer_OutlineCom renderer_OutlineCom;
        [SerializeField] private MonoBehaviour attribute_ProgressMono;
        [SerializeField] Gradient spriteGradient;
        private IAttribute_Float attribute_Progress;
        private void Awake()
        {
            attribute_Progress = attribute_ProgressMono as IAttribute_Float;
            renderer_OutlineCom.SetMainColor(spriteGradient.Evaluate(attribute_Progress.Value));
        }

        private void Update()
        {
            renderer_OutlineCom.SetMainColor(spriteGradient.Evaluate(attribute_Progress.Value));
        }
    }
}
