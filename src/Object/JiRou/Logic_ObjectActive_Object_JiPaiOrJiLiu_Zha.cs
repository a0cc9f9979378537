/*
 * Sets the textures of a pooled item from its configured type, and restores its initial look when
 * it is freed. ObjectActive runs on every enable and chooses the JiLiu or JiPai start texture for
 * both the inner and the outside renderer. Progress plays no part in that choice and no gradient
 * is applied. ObjectGetFree resets the outside body position and the collider. It restores the
 * object type, clears the container parent and its type, and sets progress to 0. It also
 * re-activates the normal colour-change objects and hides the perfect ones.
 */
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 炸->激拍，炸->激流
    /// -外侧为：SpriteRenderer_ChangeColor
    /// </summary>
    public class Logic_ObjectActive_Object_JiPaiOrJiLiu_Zha : MonoBehaviour, ILogicElement, IObjectActiveCom
    {
        #region SerializeField
        [Header("组件")]
        [SerializeField]
        private Transform body_OutSideTransform;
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

        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineOutSideMono;
        /// <summary>
        /// This object and the outside one below form the non-perfect pair. ObjectGetFree switches
        /// them on.
        /// </summary>
        [SerializeField]
        private GameObject logic_SpriteRenderer_ChangeColor_ZhaObj;
        [SerializeField]
        private GameObject logic_SpriteRenderer_ChangeColor_ZhaOutSideObj;
        /// <summary>
        /// This object and the outside one below form the perfect pair. ObjectGetFree switches them
        /// off.
        /// </summary>
        [SerializeField]
        private GameObject logic_SpriteRenderer_ChangeColor_Zha_PerfectObj;
        [SerializeField]
        private GameObject logic_SpriteRenderer_ChangeColor_Zha_PerfectOutSideObj;

        [Header("私有")]
        [SerializeField]
        private Texture2D jiPai_Zha_StartMainTex;
        [SerializeField]
        private Texture2D jiLiu_Zha_StartMainTex;
        /// <summary>
        /// Selects the texture in ObjectActive: JiLiu_Zha or JiPai_Zha. Other values set nothing.
        /// ObjectGetFree also restores this value as the object's type.
        /// </summary>
        [SerializeField]
        private IAttribute_ObjectType.ObjectTypeEnum objectType;
        #endregion

        #region 组件和属性
        private IAttribute_ObjectType attribute_ObjectType;
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        private IAttribute_Float attribute_InteractionProgress;
        private ILogic_RendererOutline logic_RendererOutline;
        private ILogic_RendererOutline logic_RendererOutlineOutSide;
        #endregion
        private void Awake()
        {
            //属性
            attribute_ObjectType = attribute_ObjectTypeMono as IAttribute_ObjectType;
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;

            //逻辑
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_RendererOutlineOutSide = logic_RendererOutlineOutSideMono as ILogic_RendererOutline;
        }
        /// <summary>
        /// Because Awake runs before the first OnEnable, the renderer interfaces are already cast
        /// here. The textures are reapplied each time a pooled object is enabled again.
        /// </summary>
        private void OnEnable()
        {
            ObjectActive();
        }
        public void ObjectActive()
        {
            // Only the type decides the texture; there are no progress bands. Both renderers get
            // the same start texture.
            switch (objectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha:
                    logic_RendererOutline.SetMainTex(jiLiu_Zha_StartMainTex);
                    logic_RendererOutlineOutSide.SetMainTex(jiLiu_Zha_StartMainTex);
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha:
                    logic_RendererOutline.SetMainTex(jiPai_Zha_StartMainTex);
                    logic_RendererOutlineOutSide.SetMainTex(jiPai_Zha_StartMainTex);
                    break;
            }
        }

        public void ObjectGetFree()
        {
            // Only the outside body is moved back to its local origin.
            body_OutSideTransform.localPosition = Vector3.zero;
            colliderCom.gameObject.SetActive(true);
            attribute_ObjectType.ObjectType = objectType;
            attribute_ContainerParent.Value = null;
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.None;
            // Progress is reset to 0 here, unlike in the DaiZi reset, so the item starts
            // unprocessed on its next use.
            attribute_InteractionProgress.Value = 0f;
            // Inner and outside objects are toggled in pairs so both layers show the same state:
            // normal layers on, perfect layers off.
            logic_SpriteRenderer_ChangeColor_ZhaObj.SetActive(true);
            logic_SpriteRenderer_ChangeColor_ZhaOutSideObj.SetActive(true);
            logic_SpriteRenderer_ChangeColor_Zha_PerfectObj.SetActive(false);
            logic_SpriteRenderer_ChangeColor_Zha_PerfectOutSideObj.SetActive(false);
        }
    }
}
