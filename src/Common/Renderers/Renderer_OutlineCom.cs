using UnityEngine;

namespace MelriRo.Common.Renderers
{
    /// <summary>
    /// 外描线渲染：设置描边材质的主贴图、描边贴图和颜色
    /// </summary>
    public class Renderer_OutlineCom : MonoBehaviour
    {
        [SerializeField] private Renderer rendererCom;

        public void SetOutlineColor(Color _color)
        {
            // Renderer.material gives this renderer its own material copy, so changes do not reach
            // other objects that share the material. The names must match the shader's properties.
            rendererCom.material.SetColor("_OutlineColor", _color);
        }

        public void SetOutlineTex(Texture2D _outlineTex)
        {
            rendererCom.material.SetTexture("_OutlineTex", _outlineTex);
        }

        public void SetMainTex(Texture2D _mainTex)
        {
            rendererCom.material.SetTexture("_MainTex", _mainTex);
        }

        public void SetMainColor(Color _color)
        {
            rendererCom.material.SetColor("_Color", _color);
        }

        public void SetTexs(Texture2D _mainTex, Texture2D _outlineTex)
        {
            SetMainTex(_mainTex);
            SetOutlineTex(_outlineTex);
        }
    }
}
