/*
 * Handles dragging an item with the pointer and dropping it onto another container. On press, the
 * body follows the pointer, the collider is hidden, a ghost renderer appears and the sort layer is
 * raised. On move, a 2D raycast tracks the hovered interaction target and sends it InInteraction
 * and OutInteraction. On release, all of this is undone and the hover is cleared. If the hit
 * object is a GuoFenHe or JiPaiGe that accepts the item, the old container parent loses it, the
 * new target gains it, and this object is recycled. As a target itself, GainInteraction records
 * the incoming object and its type as the container parent.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.InputModule;
using UnityEngine;
using MelriRo.Object;

namespace MelriRo.Object.JiRou
{
    public class Logic_Interaction_Object_JiLiuOrJiPai : MonoBehaviour, ILogic_Interaction
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        [SerializeField] private Transform bodyTransform;
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private GameObject ghostRendererObj;
        [SerializeField] private MonoBehaviour objectRecycleMono;

        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField] private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;

        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField] private MonoBehaviour logic_SortLayerHightMono;

        [Header("私有")]
        [SerializeField] private LayerMask gameLayerMask;
        [Header("音效")]
        [SerializeField] private AudioClip takeAudioClip;
        [SerializeField] private AudioClip putAudioClip;
        #region Field
        private IObjectRecycleCom objectRecycleCom;
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;
        private ILogic_SortLayerHigh logic_SortLayerHigh;
        private Camera mainCamera;

        /// <summary>
        /// Holds the target under the pointer during a drag. Whenever it is non-null, it has
        /// received InInteraction and not yet OutInteraction.
        /// </summary>
        private ILogic_Interaction objectInInteraction;
        #endregion


        /// <summary>
        /// Casts every serialized MonoBehaviour and subscribes to the input events, so
        /// logic_InputDetection must be assigned and implement ILogic_InputDetection.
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
            // The main camera is cached once here and used for every raycast during move and
            // release.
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

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // Only the body moves with the pointer, while mainObject stays in place. Release puts
            // the body back at local zero.
            bodyTransform.transform.position = _touchInfo.worldPosition;

            // Hiding the object that holds the collider keeps the raycasts in move and release
            // from hitting the dragged item itself.
            colliderCom.gameObject.SetActive(false);
            ghostRendererObj.SetActive(true);

            logic_SortLayerHigh.HighLight();
            AudioSystem.PlayAudio(takeAudioClip, 0.5f);
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            bodyTransform.transform.position = _touchInfo.worldPosition;

            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            // Casts from the ray origin along the ray direction for 200 units, against
            // gameLayerMask only.
            var hit = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            //射线没击中
            if (hit.collider == null)
            {
                // When nothing is hit, the current target is released so its outline returns to
                // default.
                if (objectInInteraction != null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
            }
            //选中
            else
            {
                // The hit collider must have a LogicCom in itself or a parent, whose logic
                // implements ILogic_Interaction.
                ILogic_Interaction inInteraction = hit.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();

                //交互物不为空
                if (objectInInteraction != null)
                {
                    // When the pointer stays over the same target, nothing is called, so
                    // InInteraction fires only once per target entered.
                    if (objectInInteraction != inInteraction)
                    {
                        objectInInteraction.OutInteraction(mainObject);
                        objectInInteraction = inInteraction;
                        objectInInteraction.InInteraction(mainObject);
                    }
                }
                //为空 = 赋值
                else
                {
                    objectInInteraction = inInteraction;
                    objectInInteraction.InInteraction(mainObject);
                }
            }
        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            AudioSystem.PlayAudio(putAudioClip, 0.5f);

            // Snaps the body back to its parent's origin, undoing the pointer following from the
            // drag.
            bodyTransform.transform.localPosition = Vector3.zero;

            colliderCom.gameObject.SetActive(true);
            ghostRendererObj.SetActive(false);

            logic_SortLayerHigh.ResetDefault();

            //放置
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            var hit = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);

            // Any hovered target gets OutInteraction before placement is tried, whether or not the
            // drop succeeds.
            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }

            //射线没击中
            if (hit.collider == null)
            {
                return;
            }
            //选中
            else
            {
                // The hit object must have an AttributeCom in its parents with an
                // IAttribute_ObjectType attribute.
                AttributeCom targetCom = hit.collider.GetComponentInParent<AttributeCom>();

                //选中物体
                IAttribute_ObjectType.ObjectTypeEnum targetType = targetCom.GetAttribute<IAttribute_ObjectType>().ObjectType;
                // Only GuoFenHe and JiPaiGe accept a drop. Any other type does nothing, and the
                // item stays with its current container parent.
                switch (targetType)
                {
                    case IAttribute_ObjectType.ObjectTypeEnum.GuoFenHe:
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPaiGe:
                        ILogic_Interaction logic = targetCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();

                        if(logic.CanInteraction(mainObject))
                        {
                            // The steps run in order: the current container parent loses the item,
                            // the new target gains it, and then this object is recycled.
                            attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                            logic.GainInteraction(mainObject);
                            objectRecycleCom.Recycle();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Always accepts, whatever object is offered.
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
        /// _obj must carry an AttributeCom with an IAttribute_ObjectType attribute. Its type and
        /// the object itself become the recorded container parent.
        /// </summary>
        public void GainInteraction(GameObject _obj)
        {
            AttributeCom com = _obj.GetComponent<AttributeCom>();
            attribute_ContainerParent_ObjectType.ObjectType = com.GetAttribute<IAttribute_ObjectType>().ObjectType;
            attribute_ContainerParent.Value = _obj;
        }

        public void LostInteraction(GameObject _obj)
        {
            
        }

        public void InInteraction(GameObject _obj)
        {
            // Another item hovering over this one shows the UnInteractionColor outline until
            // OutInteraction resets it.
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
    }
}
