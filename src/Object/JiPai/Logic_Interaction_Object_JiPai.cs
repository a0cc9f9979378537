/*
 * Lets the player drag this item and drop it into a container of type GuoFenHe. A press pins the
 * body to the pointer, hides the collider, shows the ghost and raises the sort layer. Each move
 * raycasts under the pointer and keeps objectInInteraction matched to the ILogic_Interaction found
 * there. Release restores the item and, if the hit accepts it, tells the old container
 * LostInteraction and the new one GainInteraction, then recycles this item. As a target it accepts
 * anything and records the giver as its container parent.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Score;
using UnityEngine;
namespace MelriRo.Object.JiPai
{
    public class Logic_Interaction_Object_JiPai : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        #region 组件

        /// <summary>
        /// mainObject is what this item passes to others in every interaction call. bodyTransform
        /// follows the pointer and is reset to local zero on release, so its rest position is its
        /// parent's origin.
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
        /// 碰撞体组件
        /// </summary>
        [SerializeField]
        private Collider2D colliderCom;

        /// <summary>
        /// 鬼魂图像物体
        /// </summary>
        [SerializeField]
        private GameObject ghostRendererObj;

        /// <summary>
        /// 回收组件
        /// </summary>
        [SerializeField]
        private MonoBehaviour objectRecycleMono;

        #endregion
        #region 属性

        /// <summary>
        /// The container parent is the object now holding this item. On a successful drop its
        /// LogicCom gets LostInteraction. The type field mirrors that container's type.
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
        private MonoBehaviour logic_SortLayerHightMono;

        #endregion
        #region 私有

        /// <summary>
        /// gameLayerMask limits both raycasts, so only colliders on these layers become targets.
        /// objectInInteraction is the target hovered during a drag, or null.
        /// </summary>
        [Header("私有")]
        /// <summary>
        /// 游戏中的层级
        /// </summary>
        [SerializeField]
        private LayerMask gameLayerMask;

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
        /// Each serialized MonoBehaviour must implement the matching interface. Otherwise the as
        /// cast gives null and the subscriptions below throw.
        /// </summary>
        private void Awake()
        {
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_SortLayerHigh = logic_SortLayerHightMono as ILogic_SortLayerHigh;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;

            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            mainCamera = Camera.main;
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        /// <summary>
        /// InInteraction and OutInteraction write the same outline, so whichever call runs last
        /// sets the colour.
        /// </summary>
        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            bodyTransform.transform.position = _touchInfo.worldPosition;
            // Disabling the collider's object keeps this item's own collider out of the raycasts
            // in the move and release handlers.
            colliderCom.gameObject.SetActive(false);
            ghostRendererObj.SetActive(true);
            logic_SortLayerHigh.HighLight();
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            bodyTransform.transform.position = _touchInfo.worldPosition;
            // Casts 200 units along the camera ray through the pointer, against gameLayerMask
            // only.
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200f, gameLayerMask);
            // Over nothing, the previous target, if any, gets OutInteraction and is forgotten.
            if (hit.collider == null)
            {
                if (objectInInteraction != null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
                return;
            }

            ILogic_Interaction closestItem = hit.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();
            // Fires only on change: moving from A to B calls A.OutInteraction then
            // B.InInteraction. Further moves over B call nothing.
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
            // Snaps the body back under its parent whatever the drop result.
            bodyTransform.transform.localPosition = Vector3.zero;
            colliderCom.gameObject.SetActive(true);
            ghostRendererObj.SetActive(false);
            logic_SortLayerHigh.ResetDefault();
            // The hover target is released before the drop is resolved. It returns to its default
            // outline even if it then gains the item.
            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }

            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200f, gameLayerMask);
            if (hit.collider == null)
            {
                return;
            }

            AttributeCom attributeCom = hit.collider.GetComponentInParent<AttributeCom>();
            // A hit of any other type leaves the item in its current container.
            if (attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType != IAttribute_ObjectType.ObjectTypeEnum.GuoFenHe)
            {
                return;
            }

            ILogic_Interaction closestItem = attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
            if (closestItem.CanInteraction(mainObject))
            {
                // Order: the current container is told it lost the item, the new one is told it
                // gained it, and only then is this item recycled.
                attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                closestItem.GainInteraction(mainObject);
                objectRecycleCom.Recycle();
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
        /// Makes _obj this item's container. It copies the type from the AttributeCom on _obj
        /// itself, and the next drop from here notifies _obj.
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
        /// While another item hovers over this one during its drag, the outline shows
        /// UnInteractionColor. OutInteraction restores DefaultColor.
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
