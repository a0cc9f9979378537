/*
 * Drags this item with the pointer and moves it into a container whose object type equals the
 * inspector value rouHe_ObjectType. Pressing pins the body to the pointer, hides its collider,
 * shows the ghost image and raises the sort layer. Every move raycasts under the pointer to track
 * the hovered ILogic_Interaction in objectInInteraction. Release puts the body back and raycasts
 * again. If the hit object has an AttributeCom with an "Attribute_ObjectType" of the wanted type
 * and accepts, the old container loses the item, the new one gains it and this item is recycled.
 * It also serves as a target, accepting any object and keeping it as its container parent.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.JiPai
{
    public class Logic_Interaction_Object_JiPai_GuoFen : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        #region 组件
        /// <summary>
        /// mainObject identifies this item in every call it makes on other interaction logic.
        /// bodyTransform is the part that follows the pointer and returns to local zero afterwards.
        /// </summary>
        [Header("组件")]
        /// <summary>
        /// 物体
        /// </summary>
        [SerializeField]
        private GameObject mainObject;

        /// <summary>
        /// 物体身体
        /// </summary>
        [SerializeField]
        private Transform bodyTransform;

        /// <summary>
        /// 回收组件
        /// </summary>
        [SerializeField]
        private MonoBehaviour objectRecycleMono;

        /// <summary>
        /// 碰撞体组件
        /// </summary>
        [SerializeField]
        private Collider2D colliderCom;

        /// <summary>
        /// 鬼魂图像物体
        /// </summary>
        [SerializeField]
        private GameObject ghostRendererObj;

        #endregion

        #region 属性

        /// <summary>
        /// The container parent is whatever currently holds this item. A successful drop calls
        /// LostInteraction on its LogicCom before the new container gains the item.
        /// </summary>
        [Header("属性")]
        /// <summary>
        /// 属性-容器父物体
        /// </summary>
        [SerializeField]
        private MonoBehaviour attribute_ContainerParentMono;

        /// <summary>
        /// 属性-容器父物体的物体类型
        /// </summary>
        [SerializeField]
        private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;
        #endregion
        #region 逻辑

        /// <summary>
        /// These inspector references are cast to their interfaces in Awake. A component lacking
        /// the interface becomes null there.
        /// </summary>
        [Header("逻辑")]
        /// <summary>
        /// 逻辑-输入检测
        /// </summary>
        [SerializeField]
        private MonoBehaviour logic_InputDetectionMono;

        /// <summary>
        /// 逻辑-外框
        /// </summary>
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;

        /// <summary>
        /// 逻辑-排序层高亮
        /// </summary>
        [SerializeField]
        private MonoBehaviour logic_SortLayerHighMono;
        #endregion

        #region 私有
        /// <summary>
        /// rouHe_ObjectType is the only object type that release will move this item into.
        /// gameLayerMask restricts both raycasts to these layers.
        /// </summary>
        [Header("私有")]
        /// <summary>
        /// 游戏中的层级
        /// </summary>
        [SerializeField]
        private LayerMask gameLayerMask;

        /// <summary>
        /// 肉核的物体类型
        /// </summary>
        [SerializeField]
        private IAttribute_ObjectType.ObjectTypeEnum rouHe_ObjectType;

        /// <summary>
        /// 回收组件
        /// </summary>
        private IObjectRecycleCom objectRecycleCom;

        /// <summary>
        /// 属性-容器父物体
        /// </summary>
        private IAttribute_GameObject attribute_ContainerParent;

        /// <summary>
        /// 属性-容器父物体的物体类型
        /// </summary>
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;

        /// <summary>
        /// 逻辑-输入检测
        /// </summary>
        private ILogic_InputDetection logic_InputDetection;

        /// <summary>
        /// 逻辑-外框
        /// </summary>
        private ILogic_RendererOutline logic_RendererOutline;

        /// <summary>
        /// 逻辑-排序层高亮
        /// </summary>
        private ILogic_SortLayerHigh logic_SortLayerHigh;

        /// <summary>
        /// 摄像机
        /// </summary>
        private Camera mainCamera;

        /// <summary>
        /// 输入物体有交互的物体
        /// </summary>
        private ILogic_Interaction objectInInteraction;
        #endregion

        #region 方法

        /// <summary>
        /// Resolves every interface first, then subscribes the handlers. The handlers depend on the
        /// resolved fields, so this order is required.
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

        /// <summary>
        /// The camera is cached here, after Awake, and the move and release handlers build their
        /// rays from it.
        /// </summary>
        private void Start()
        {
            mainCamera = Camera.main;
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        /// <summary>
        /// Plain hover without dragging shows MouseInColor. OnMouseOut puts back DefaultColor.
        /// </summary>
        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            bodyTransform.transform.position = _touchInfo.worldPosition;
            // With its collider object disabled, this item cannot be returned by its own drag
            // raycasts.
            colliderCom.gameObject.SetActive(false);
            ghostRendererObj.SetActive(true);
            logic_SortLayerHigh.HighLight();
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            bodyTransform.transform.position = _touchInfo.worldPosition;

            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            // Ray from the camera through the pointer's screen position, cast 200 units and
            // filtered by gameLayerMask.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200f, gameLayerMask);
            // Pointer over empty space: the previous target, if any, is told OutInteraction and
            // cleared.
            if (hit.collider == null)
            {
                if (objectInInteraction != null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
                return;
            }

            // Looks for a LogicCom on the hit collider's object or its ancestors and asks it for
            // its ILogic_Interaction.
            ILogic_Interaction closestItem = hit.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();
            // Only a change of target triggers calls. Going from A to B gives A.OutInteraction,
            // then B.InInteraction. Staying over B does nothing.
            if (objectInInteraction != null)
            {
                if (objectInInteraction != closestItem)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = closestItem;
                    objectInInteraction.InInteraction(mainObject);
                }
            }
            else
            {
                objectInInteraction = closestItem;
                objectInInteraction.InInteraction(mainObject);
            }
        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            // The body goes back to its parent's origin before any drop logic runs, so a failed
            // drop leaves the item where it started.
            bodyTransform.transform.localPosition = Vector3.zero;
            colliderCom.gameObject.SetActive(true);
            ghostRendererObj.SetActive(false);
            logic_SortLayerHigh.ResetDefault();

            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200f, gameLayerMask);
            if (hit.collider == null)
            {
                return;
            }

            // Each of these checks stops quietly when the hit has no AttributeCom, or has no
            // attribute registered under "Attribute_ObjectType".
            AttributeCom attributeCom = hit.collider.GetComponentInParent<AttributeCom>();
            if (attributeCom == null)
            {
                return;
            }

            IAttribute_ObjectType attribute_ObjectType = attributeCom.GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType");
            if (attribute_ObjectType == null)
            {
                return;
            }

            // The comparison uses the inspector value, so the accepted container type is set per
            // prefab rather than in code.
            if (attribute_ObjectType.ObjectType == rouHe_ObjectType)
            {
                // The LogicCom is read from the object holding the AttributeCom, not from the
                // collider itself.
                ILogic_Interaction closestItem = attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                if (closestItem.CanInteraction(mainObject))
                {
                    // The previous holder comes from attribute_ContainerParent and is notified
                    // first. The new container then gains the item, and recycling comes last.
                    attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                    closestItem.GainInteraction(mainObject);
                    objectRecycleCom.Recycle();
                }
            }

            // Clears the hover highlight after the drop has been handled.
            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }
        }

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
        /// Stores _obj as this item's container. Its type comes from the AttributeCom on _obj
        /// itself, and _obj is the object a later drop notifies.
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
        /// While a dragged item is over this one the outline shows UnInteractionColor.
        /// OutInteraction restores DefaultColor.
        /// </summary>
        public void InInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        #endregion
    }
}
