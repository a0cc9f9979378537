/*
 * Implements the outline interface for a Spine skeleton by tinting every slot whose data name
 * contains "Outline". Start gathers those slots once and paints them with curColor, and
 * SetOutlineColor then repaints them when the color changes.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public class Logic_RendererOutline_Spine : MonoBehaviour, ILogic_RendererOutline
    {
        [SerializeField] SkeletonAnimation spineAnimation;
        [SerializeField] Color curColor;

        List<Slot> outlineSlots = new List<Slot>();

        private void Start()
        {
            // The name test is case-sensitive. A SetOutlineColor call made before Start only
            // updates curColor, since no slots are gathered yet, and Start then applies that
            // color.
            foreach (var slot in spineAnimation.Skeleton.Slots)
            {
                if (slot.Data.Name.Contains("Outline"))
                {
                    outlineSlots.Add(slot);
                }
            }
            for (int i = 0; i < outlineSlots.Count; i++)
            {
                outlineSlots[i].SetColor(curColor);
            }
        }

        public void SetOutlineColor(Color _color)
        {
            // Returns early when the color is unchanged, so calling this every frame costs little.
            if (curColor == _color) { return; }
            curColor = _color;
            for (int i = 0; i < outlineSlots.Count; i++)
            {
                outlineSlots[i].SetColor(curColor);
            }
        }

        public void SetMainColor(Color _color)
        {
        }

        public void SetMainTex(Texture2D _mainTex)
        {
        }

        public void SetOutlineTex(Texture2D _outlineTex)
        {
        }
    }
}
