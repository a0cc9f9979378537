/*
 * Each frame, maps a float progress attribute to an index into the paired main and outline texture
 * arrays and sends that pair to the outline renderer. texsLength holds the last index and is
 * cached in Awake.
 */
using MelriRo.Common.Renderers;
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public class Logic_RendererChangeTexs : MonoBehaviour, ILogic_SpritePgoress
    {
        [SerializeField] private MonoBehaviour attribute_ProgressMono;
        [SerializeField] Renderer_OutlineCom renderer_OutlineCom;
        [SerializeField] Texture2D[] mainTexs;
        [SerializeField] Texture2D[] outlineTexs;
        private IAttribute_Float attribute_Progress;
        private int texsLength;

        private void Awake()
        {
            attribute_Progress = attribute_ProgressMono as IAttribute_Float;
            texsLength = mainTexs.Length - 1;
        }

        private void Update()
        {
            // Example: 5 textures give texsLength 4, and progress 0.6 gives (int)2.4 = 2; progress
            // 1 or above lands on index 4.
            int index = (int)(attribute_Progress.Value * texsLength);
            if (index > texsLength)
            {
                index = texsLength;
            }

            renderer_OutlineCom.SetTexs(mainTexs[index], outlineTexs[index]);
        }
    }
}
