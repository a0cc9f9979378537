/*
 * Shows a sprite progress bar only while the progress attribute lies strictly between 0 and 1,
 * copying the value into the bar each frame, and hides it at 0, at 1 and beyond.
 */
using MelriRo.Common.SpriteProgress;
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public class Logic_SpriteProgress : MonoBehaviour, ILogic_SpritePgoress
    {
        [SerializeField] private MonoBehaviour attribute_ProgressMono;
        [SerializeField] ProgressBar_SrpiteCom progressBar_SpriteCom;

        private IAttribute_Float attribute_Progress;

        private void Awake()
        {
            attribute_Progress = attribute_ProgressMono as IAttribute_Float;
        }

        private void Update()
        {
            if (attribute_Progress.Value <= 0 || attribute_Progress.Value >= 1)
            {
                // The activeSelf checks keep SetActive from being called every frame when the
                // state is already correct.
                if (progressBar_SpriteCom.gameObject.activeSelf)
                {
                    progressBar_SpriteCom.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!progressBar_SpriteCom.gameObject.activeSelf)
                {
                    progressBar_SpriteCom.gameObject.SetActive(true);
                }
                progressBar_SpriteCom.Value = attribute_Progress.Value;
            }
        }
    }
}
