/*
 * Forwards each ILogic_RendererOutline call unchanged to the serialized Renderer_OutlineCom, so
 * logic code can set the outline and main colors and textures through the interface without
 * knowing the renderer type.
 */
using MelriRo.Common.Renderers;
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public class Logic_RendererOutline : MonoBehaviour, ILogic_RendererOutline
    {
        [SerializeField] Renderer_OutlineCom render_OutlineCom;

        public void SetOutlineColor(Color _color)
        {
            render_OutlineCom.SetOutlineColor(_color);
        }

        public void SetOutlineTex(Texture2D _outlineTex)
        {
            render_OutlineCom.SetOutlineTex(_outlineTex);
        }

        public void SetMainTex(Texture2D _mainTex)
        {
            render_OutlineCom.SetMainTex(_mainTex);
        }

        public void SetMainColor(Color _color)
        {
            render_OutlineCom.SetMainColor(_color);
        }
    }
}
