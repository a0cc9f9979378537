/*
 * Makes a draggable item that plays a sound when it is picked up and another when it is put down.
 * On release it accepts only YouGuo or JiPaiGe targets. It keeps no collider toggle and no hover
 * events, so the outline is set directly on press and release. During a drag, objectInInteraction
 * pairs InInteraction and OutInteraction calls on the object under the pointer. When another
 * object is dropped onto this one, its body is moved under that object, and LostInteraction moves
 * the body back under mainObject.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 果盒的交互
    /// </summary>
    public class Logic_Interaction_Object_JiLiuOrJiPai_He
        : MonoBehaviour, ILogic_Interaction
    {
        #region 组件

        [Header("组件")]
        [SerializeField]
        private GameObject mainObject;
        [SerializeField]
        private Transform bodyTransform;
        [SerializeField]
        private MonoBehaviour objectRecycleMono;
        /// <summary>
        /// Active only while the item is being dragged.
        /// </summary>
        [SerializeField]
        private GameObject ghostRendererObj;

        #endregion

        #region 属性

        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField]
        private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;

        #endregion

        #region 逻辑

        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField]
        private MonoBehaviour logic_SortLayerHighMono;
        [SerializeField]
        private MonoBehaviour logic_InputDetectionMono;

        #endregion

        #region 私有

        [Header("私有")]
        [SerializeField]
        private LayerMask gameLayerMask;

        [Header("音效")]
        [SerializeField]
        private AudioClip takeAudioClip;
        /// <summary>
        /// Played when the button is released, whether or not a drop happens.
        /// </summary>
        [SerializeField]
        private AudioClip putAudioClip;

        private IObjectRecycleCom objectRecycleCom;
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        private ILogic_RendererOutline logic_RendererOutline;
        private ILogic_SortLayerHigh logic_SortLayerHigh;
        private ILogic_InputDetection logic_InputDetection;
        private Camera mainCamera;
        /// <summary>
        /// The interactable under the pointer during a drag, or null; it is cleared on release
        /// before the drop check.
        /// </summary>
        private ILogic_Interaction objectInInteraction;

        #endregion

        private void Awake()
        {
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_SortLayerHigh = logic_SortLayerHighMono as ILogic_SortLayerHigh;
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            // Only the button events are subscribed, so no hover outline is handled here.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
        }

        private void Start()
        {
            mainCamera = Camera.main;
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // Only the body follows the pointer; the button-up handler sets its local position
            // back to zero.
            bodyTransform.position = _touchInfo.worldPosition;
            ghostRendererObj.SetActive(true);
            logic_SortLayerHigh.HighLight();
            // The outline stays in this colour for the whole drag and is reset in OnMouseButtonUp.
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);

            AudioSystem.PlayAudio(takeAudioClip, 0.5f);
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            bodyTransform.position = _touchInfo.worldPosition;
            var ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            // The ray goes at most 200 units from the touch's screen point and hits only layers in
            // gameLayerMask.
            var raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);

            // If nothing is under the pointer, the previous target gets OutInteraction and is
            // forgotten.
            if (raycastHit2D.collider == null)
            {
                if (objectInInteraction != null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
                return;
            }

            var logic = raycastHit2D.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();
            // Calls happen only when the target changes: OutInteraction goes to the old target
            // before InInteraction goes to the new one, and a steady target gets no repeated
            // calls.
            if (objectInInteraction != null)
            {
                if (objectInInteraction != logic)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = logic;
                    objectInInteraction.InInteraction(mainObject);
                }
            }
            else
            {
                objectInInteraction = logic;
                objectInInteraction.InInteraction(mainObject);
            }
        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            AudioSystem.PlayAudio(putAudioClip, 0.5f);

            // Zero is taken relative to the body's current parent, which GainInteraction may have
            // changed.
            bodyTransform.localPosition = Vector3.zero;
            ghostRendererObj.SetActive(false);
            logic_SortLayerHigh.ResetDefault();

            // The highlight is cleared before the drop raycast, so every early return below leaves
            // no target marked.
            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);

            var ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            var raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            if (raycastHit2D.collider == null)
            {
                return;
            }

            var attributeCom = raycastHit2D.collider.GetComponentInParent<AttributeCom>();
            var attributeObjectType = attributeCom.GetAttribute<IAttribute_ObjectType>();
            // Only these two types take a drop; any other type, including the one GuoFen also
            // accepts, does nothing.
            switch (attributeObjectType.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.YouGuo:
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiGe:
                    var logicInteraction = attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    if (logicInteraction.CanInteraction(mainObject))
                    {
                        // The current container is found through GetComponentInParent on the
                        // stored object. It loses this item before the target gains it, and then
                        // this object is recycled.
                        attribute_ContainerParent.Value.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                        logicInteraction.GainInteraction(mainObject);
                        objectRecycleCom.Recycle();
                    }
                    break;
            }
        }

        /// <summary>
        /// Accepts every object dropped on it.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            return true;
        }

        public void GainInteraction(GameObject _obj)
        {
            // With worldPositionStays false, the body keeps its local offset, so it moves to the
            // same relative spot under _obj.
            bodyTransform.SetParent(_obj.transform, false);
            attribute_ContainerParent.Value = _obj;
            // The type is read from the nearest AttributeCom on _obj or its parents.
            attribute_ContainerParent_ObjectType.ObjectType = _obj.GetComponentInParent<AttributeCom>().GetAttribute<IAttribute_ObjectType>().ObjectType;
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        public void EndInteraction(GameObject _obj)
        {
        }

        public void LostInteraction(GameObject _obj)
        {
            // Returns the body under mainObject, keeping its local offset.
            bodyTransform.SetParent(mainObject.transform, false);
        }

        public void InInteraction(GameObject _obj)
        {
        }

        public void OutInteraction(GameObject _obj)
        {
        }
    }
}
