/*
 * Declares the outline-rendering contract: shared outline colors for default, hover, work, allowed
 * and refused interaction, plus setters for the outline and main color and texture.
 */
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public interface ILogic_RendererOutline : ILogicElement
    {
        public static Color DefaultColor => Color.black;
        public static Color MouseInColor => Color.white;
        public static Color WorkColor => Color.yellow;

        public static Color InteractionColor => Color.green;

        public static Color UnInteractionColor => Color.red;

        void SetOutlineColor(Color _color);

        void SetOutlineTex(Texture2D _outlineTex);

        void SetMainTex(Texture2D _mainTex);

        void SetMainColor(Color _color);
    }
}
