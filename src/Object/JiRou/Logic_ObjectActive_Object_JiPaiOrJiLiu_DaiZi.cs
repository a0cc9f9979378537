/*
 * Keeps the look of a pooled item in step with its progress, and resets it when it is freed.
 * ObjectActive runs on every enable. It refreshes the linked container, picks a start or perfect
 * texture by progress band and serialized objectType, and tints both renderers with the gradient
 * colour at the current progress. ObjectGetFree moves the taken renderer back to its origin,
 * re-enables the collider, restores the object type from objectType and clears the container
 * parent. Progress is left as it is.
 */
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 代->激拍 或激流
    /// </summary>
    public class Logic_ObjectActive_Object_JiPaiOrJiLiu_DaiZi : MonoBehaviour, ILogicElement, IObjectActiveCom
    {
        #region SerializeField
        [Header("组件")]
        [SerializeField]
        private Transform takeRendererTransform;
        [SerializeField]
        private Collider2D colliderCom;

        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_ObjectTypeMono;
        [SerializeField]
        private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField]
        private MonoBehaviour attribute_InteractionProgressMono;
        [SerializeField]
        private MonoBehaviour attribute_ObjectTypeHashSet_ShuaJiangMono;

        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutline_TakeMono;
        /// <summary>
        /// Container logic that ObjectActive refreshes before any visuals are set.
        /// </summary>
        [SerializeField]
        private Logic_Container_Object_JiLiuOrJiPai_DaiZi logic_ContainterMono;

        [Header("私有")]
        [SerializeField]
        private Texture2D jiPai_DaiZi_StartMainTex;
        [SerializeField]
        private Texture2D jiPai_DaiZi_PerfectMainTex;
        [SerializeField]
        private Texture2D jiLiu_DaiZi_StartMainTex;
        [SerializeField]
        private Texture2D jiLiu_DaiZi_PerfectMainTex;
        /// <summary>
        /// Sampled with the progress value as its time. Progress 0 gives the left end of the
        /// gradient and 1 gives the right end.
        /// </summary>
        [SerializeField]
        private Gradient mainGradient;
        /// <summary>
        /// Selects the texture set: JiLiu_DaiZi or JiPai_DaiZi. Any other value leaves the textures
        /// untouched but still applies the gradient colour.
        /// </summary>
        [SerializeField]
        private IAttribute_ObjectType.ObjectTypeEnum objectType;
        #endregion

        #region 组件和属性
        private IAttribute_ObjectType attribute_ObjectType;
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_Float attribute_InteractionProgress;
        private IAttribute_ObjectTypeHashSet attribute_ObjectTypeHashSet_ShuaJiang;
        private ILogic_RendererOutline logic_RendererOutline;
        /// <summary>
        /// Second renderer, used for the taken copy. It always receives the same texture and colour
        /// as the main renderer.
        /// </summary>
        private ILogic_RendererOutline logic_RendererOutline_Take;
        #endregion
        private void Awake()
        {
            //属性
            attribute_ObjectType = attribute_ObjectTypeMono as IAttribute_ObjectType;
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;
            attribute_ObjectTypeHashSet_ShuaJiang = attribute_ObjectTypeHashSet_ShuaJiangMono as IAttribute_ObjectTypeHashSet;

            //逻辑
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_RendererOutline_Take = logic_RendererOutline_TakeMono as ILogic_RendererOutline;
        }

        /// <summary>
        /// Progress bands: below 0.5 uses the start texture, and from 0.5 up to below 1 uses the
        /// perfect texture. At 1 or above, neither branch runs, so the previous texture stays and
        /// only the colour changes. For example, 0.3 gives the start texture, 0.7 gives the perfect
        /// texture, and 1.0 keeps the current texture.
        /// </summary>
        public void ObjectActive()
        {
            //刷新容器
            logic_ContainterMono.Refresh();

            //设置表现
            if (attribute_InteractionProgress.Value < 0.5f)
            {
                switch (objectType)
                {
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_DaiZi:
                        logic_RendererOutline.SetMainTex(jiLiu_DaiZi_StartMainTex);
                        logic_RendererOutline_Take.SetMainTex(jiLiu_DaiZi_StartMainTex);
                        break;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_DaiZi:
                        logic_RendererOutline.SetMainTex(jiPai_DaiZi_StartMainTex);
                        logic_RendererOutline_Take.SetMainTex(jiPai_DaiZi_StartMainTex);
                        break;
                }
            }
            else if (attribute_InteractionProgress.Value < 1f)
            {
                switch (objectType)
                {
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_DaiZi:
                        logic_RendererOutline.SetMainTex(jiLiu_DaiZi_PerfectMainTex);
                        logic_RendererOutline_Take.SetMainTex(jiLiu_DaiZi_PerfectMainTex);
                        break;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_DaiZi:
                        logic_RendererOutline.SetMainTex(jiPai_DaiZi_PerfectMainTex);
                        logic_RendererOutline_Take.SetMainTex(jiPai_DaiZi_PerfectMainTex);
                        break;
                }
            }
            // The colour is applied in every band, including progress of 1 or more where the
            // texture is not changed.
            logic_RendererOutline.SetMainColor(mainGradient.Evaluate(attribute_InteractionProgress.Value));
            logic_RendererOutline_Take.SetMainColor(mainGradient.Evaluate(attribute_InteractionProgress.Value));
        }
        /// <summary>
        /// Unity runs Awake before the first OnEnable, so the interface fields are already cast
        /// when ObjectActive runs here. Each time a pooled object is re-enabled, its visuals are
        /// rebuilt from the current progress.
        /// </summary>
        private void OnEnable()
        {
            ObjectActive();
        }

        public void ObjectGetFree()
        {
            // Only position, collider, type and parent are reset. Progress is not cleared, so the
            // next ObjectActive shows the band matching whatever progress remains.
            takeRendererTransform.localPosition = Vector3.zero;

            colliderCom.gameObject.SetActive(true);

            // Writes the serialized objectType back into the shared type attribute, so the object
            // is once more identified as its configured kind.
            attribute_ObjectType.ObjectType = objectType;
            attribute_ContainerParent.Value = null;
        }
    }
}
