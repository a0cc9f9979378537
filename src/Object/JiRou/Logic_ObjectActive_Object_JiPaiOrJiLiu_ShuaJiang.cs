/*
 * Keeps the look of a pooled item in step with its progress, and clears its recorded state when it
 * is freed. ObjectActive runs on every enable. It picks a start or perfect texture by progress
 * band and serialized objectType, then tints both renderers from the gradient at the current
 * progress. ObjectGetFree resets the body position, the collider, the object type, the container
 * parent and its type, and the recorded ShuaJiang type set. It then refreshes the container so it
 * reflects that cleared set.
 */
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 刷浆->激拍 或 激流
    /// 单次刷浆，要么激拍要么激流
    /// </summary>
    public class Logic_ObjectActive_Object_JiPaiOrJiLiu_ShuaJiang : MonoBehaviour, ILogicElement, IObjectActiveCom
    {
        #region SerializeField
        [Header("组件")]
        [SerializeField]
        private Transform bodyTransform;
        [SerializeField]
        private Collider2D colliderCom;

        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_ObjectTypeMono;
        [SerializeField]
        private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField]
        private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;
        [SerializeField]
        private MonoBehaviour attribute_InteractionProgressMono;
        [SerializeField]
        private MonoBehaviour attribute_ObjectTypeHashSet_ShuaJiangMono;

        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutline_TakeMono;
        [SerializeField]
        private Logic_Container_Object_JiLiuOrJiPai_ShuaJiang logic_ContainterMono;

        [Header("私有")]
        [SerializeField]
        private Texture2D jiPai_Zha_StartMainTex;
        [SerializeField]
        private Texture2D jiPai_Zha_PerfectMainTex;
        [SerializeField]
        private Texture2D jiLiu_Zha_StartMainTex;
        [SerializeField]
        private Texture2D jiLiu_Zha_PerfectMainTex;
        /// <summary>
        /// Evaluated at the progress value, so the colour moves from the gradient's left end at 0
        /// to its right end at 1.
        /// </summary>
        [SerializeField]
        private Gradient mainGradient;
        /// <summary>
        /// Chooses the texture pair: JiLiu_ShuaJiang or JiPai_ShuaJiang. Other values leave the
        /// textures alone but still set the colour. ObjectGetFree also writes this value back as
        /// the object's type.
        /// </summary>
        [SerializeField]
        private IAttribute_ObjectType.ObjectTypeEnum objectType;
        #endregion

        #region 组件和属性
        private IAttribute_ObjectType attribute_ObjectType;
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        private IAttribute_Float attribute_InteractionProgress;
        /// <summary>
        /// Set of object types recorded on this item. It is emptied whenever the item is freed.
        /// </summary>
        private IAttribute_ObjectTypeHashSet attribute_ObjectTypeHashSet_ShuaJiang;
        private ILogic_RendererOutline logic_RendererOutline;
        private ILogic_RendererOutline logic_RendererOutline_Take;
        #endregion

        #region 私有方法
        public bool WaitActive { get; set; }
        private void Awake()
        {
            //属性
            attribute_ObjectType = attribute_ObjectTypeMono as IAttribute_ObjectType;
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;
            attribute_ObjectTypeHashSet_ShuaJiang = attribute_ObjectTypeHashSet_ShuaJiangMono as IAttribute_ObjectTypeHashSet;

            //逻辑
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_RendererOutline_Take = logic_RendererOutline_TakeMono as ILogic_RendererOutline;
        }

        /// <summary>
        /// Runs after Awake on first activation, so the casts are ready. It also runs again on each
        /// re-enable from the pool.
        /// </summary>
        private void OnEnable()
        {
            ObjectActive();
        }

        /// <summary>
        /// Unlike the DaiZi version, this does not refresh the container; only ObjectGetFree does.
        /// </summary>
        public void ObjectActive()
        {
            //设置表现
            if (attribute_InteractionProgress.Value < 0.5f)
            {
                switch (objectType)
                {
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_ShuaJiang:
                        logic_RendererOutline.SetMainTex(jiLiu_Zha_StartMainTex);
                        logic_RendererOutline_Take.SetMainTex(jiLiu_Zha_StartMainTex);
                        break;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_ShuaJiang:
                        logic_RendererOutline.SetMainTex(jiPai_Zha_StartMainTex);
                        logic_RendererOutline_Take.SetMainTex(jiPai_Zha_StartMainTex);
                        break;
                }
            }
            else if (attribute_InteractionProgress.Value < 1f)
            {
                switch (objectType)
                {
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_ShuaJiang:
                        logic_RendererOutline.SetMainTex(jiLiu_Zha_PerfectMainTex);
                        logic_RendererOutline_Take.SetMainTex(jiLiu_Zha_PerfectMainTex);
                        break;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_ShuaJiang:
                        logic_RendererOutline.SetMainTex(jiPai_Zha_PerfectMainTex);
                        logic_RendererOutline_Take.SetMainTex(jiPai_Zha_PerfectMainTex);
                        break;
                }
            }
            // Both renderers get the same colour so the main and taken copies match. The colour is
            // applied in every progress band.
            logic_RendererOutline.SetMainColor(mainGradient.Evaluate(attribute_InteractionProgress.Value));
            logic_RendererOutline_Take.SetMainColor(mainGradient.Evaluate(attribute_InteractionProgress.Value));
        }

        public void ObjectGetFree()
        {
            bodyTransform.localPosition = Vector3.zero;
            colliderCom.gameObject.SetActive(true);
            // Restores the configured type, then clears the holder and sets the holder type to
            // None.
            attribute_ObjectType.ObjectType = objectType;
            attribute_ContainerParent.Value = null;
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.None;
            // The set is cleared before Refresh, so the container refresh sees the empty set. In
            // the reverse order, the container would reflect the old contents.
            attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Clear();
            logic_ContainterMono.Refresh();
        }
        #endregion
    }
}
