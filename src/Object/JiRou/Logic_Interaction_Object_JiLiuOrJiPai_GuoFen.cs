/*
 * Makes an item that can be dragged with the pointer, shows which interactable lies under it, and
 * on release hands it to a target whose object type is accepted. Awake turns the inspector
 * references into interfaces and subscribes to the input detection events. Start caches the camera
 * that the move and release handlers use for raycasts. While dragging, objectInInteraction holds
 * the interactable under the pointer, so every InInteraction call is later matched by an
 * OutInteraction call. When this object is itself a drop target, it accepts any object, records
 * that object as its container and copies that object's type.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 果粉的交互逻辑
    /// </summary>
    public class Logic_Interaction_Object_JiLiuOrJiPai_GuoFen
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
        [SerializeField]
        private Collider2D colliderCom;
        /// <summary>
        /// Shown only between button down and button up.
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
        private MonoBehaviour logic_InputDetectionMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField]
        private MonoBehaviour logic_SortLayerHighMono;

        #endregion

        #region 私有

        [Header("私有")]
        [SerializeField]
        private LayerMask gameLayerMask;
        /// <summary>
        /// One of three object types accepted as a drop target on release; the other two are fixed
        /// in OnMouseButtonUp.
        /// </summary>
        [SerializeField]
        private IAttribute_ObjectType.ObjectTypeEnum rouHe_ObjectType;

        private IObjectRecycleCom objectRecycleCom;
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;
        private ILogic_SortLayerHigh logic_SortLayerHigh;
        private Camera mainCamera;
        /// <summary>
        /// The interactable currently under the pointer during a drag, or null when there is none;
        /// it is cleared on release.
        /// </summary>
        private ILogic_Interaction objectInInteraction;

        #endregion

        /// <summary>
        /// The `as` casts give null when an assigned MonoBehaviour does not implement the
        /// interface, so every reference must implement the matching one or the calls below throw.
        /// </summary>
        private void Awake()
        {
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_SortLayerHigh = logic_SortLayerHighMono as ILogic_SortLayerHigh;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            // The move and release handlers read this field.
            mainCamera = Camera.main;
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        /// <summary>
        /// Only the body follows the pointer while the root stays put; on release the body's local
        /// position is reset to zero, which snaps it back.
        /// </summary>
        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            bodyTransform.transform.position = _touchInfo.worldPosition;
            // With its collider inactive, this object cannot be hit by the drag raycasts, so they
            // find what lies underneath it.
            colliderCom.gameObject.SetActive(false);
            ghostRendererObj.SetActive(true);
            logic_SortLayerHigh.HighLight();
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            bodyTransform.transform.position = _touchInfo.worldPosition;
            // The ray starts at the touch's screen point, goes at most 200 units and hits only
            // layers in gameLayerMask.
            var ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            var raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            // If nothing is under the pointer, the previous target's highlight ends and it is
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
            // before InInteraction goes to the new one. A target that stays under the pointer gets
            // no repeated calls.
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
            // The drag state is restored before the drop check, so an early return still leaves
            // the item back in place.
            bodyTransform.transform.localPosition = Vector3.zero;
            colliderCom.gameObject.SetActive(true);
            ghostRendererObj.SetActive(false);
            logic_SortLayerHigh.ResetDefault();

            var ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            var raycastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            if (raycastHit2D.collider == null)
            {
                return;
            }

            var attributeCom = raycastHit2D.collider.GetComponentInParent<AttributeCom>();
            if (attributeCom == null)
            {
                return;
            }

            // The attribute is looked up by name; if it is missing, nothing is dropped.
            var targetObjectType = attributeCom.GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType");
            if (targetObjectType == null)
            {
                return;
            }
            // For example, a JiPaiGe target passes this test, while a type that matches none of
            // the three skips straight to clearing the highlight.
            if (targetObjectType.ObjectType == rouHe_ObjectType ||
                targetObjectType.ObjectType == IAttribute_ObjectType.ObjectTypeEnum.JiPaiGe ||
                targetObjectType.ObjectType == IAttribute_ObjectType.ObjectTypeEnum.YouGuo)
            {
                var logicInteraction = attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                if (logicInteraction.CanInteraction(mainObject))
                {
                    // Order matters: the current container loses this object, then the target
                    // gains it, then this object is recycled. This object's own container
                    // attribute is not changed here.
                    attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>()
                        .LostInteraction(mainObject);
                    logicInteraction.GainInteraction(mainObject);
                    objectRecycleCom.Recycle();
                }
            }

            // This runs whether or not a drop happened, so the last hovered target's outline is
            // always reset.
            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }
        }

        /// <summary>
        /// Accepts every object dropped on it.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            return true;
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        public void EndInteraction(GameObject _obj)
        {
        }

        /// <summary>
        /// GetComponent is used on _obj itself, so _obj must carry the AttributeCom directly.
        /// </summary>
        public void GainInteraction(GameObject _obj)
        {
            AttributeCom attributeCom = _obj.GetComponent<AttributeCom>();
            attribute_ContainerParent_ObjectType.ObjectType = attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType;
            attribute_ContainerParent.Value = _obj;
        }

        public void LostInteraction(GameObject _obj)
        {
        }

        /// <summary>
        /// Sets the outline colour for while another item is dragged over this one.
        /// </summary>
        public void InInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
    }
}
