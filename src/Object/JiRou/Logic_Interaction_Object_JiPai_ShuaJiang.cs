/*
 * Gives a draggable object the same drag, hover and drop behaviour, and the same drop-target role.
 * As a target it also accepts the two JiangHe types. During a drag, raycasts under the pointer
 * find each hovered target's ILogic_Interaction, and objectInInteraction keeps In/OutInteraction
 * calls paired. A release over an accepting DaiZiHe or JiPaiGe moves the object between containers
 * and recycles it. When this object is a target, CanInteraction filters by a set of recorded
 * types, InteractionIng adds a type and refreshes the container logic, and
 * GainInteraction/LostInteraction keep the link to the current container parent.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Scene.Battle;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    public class Logic_Interaction_Object_JiPai_ShuaJiang : MonoBehaviour,ILogic_Interaction
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        [SerializeField] private Transform bodyTransform;
        /// <summary>
        /// Follows the pointer while dragging. It is parked, inactive, under the camera between
        /// drags.
        /// </summary>
        [SerializeField] private Transform takeTransform;
        [SerializeField] private Collider2D colliderCom;
        /// <summary>
        /// Visible only from press to release.
        /// </summary>
        [SerializeField] private GameObject ghostRendererObj;
        
        [SerializeField] private MonoBehaviour objectRecycleMono;
        
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerParentMono;
        /// <summary>
        /// Written together with the container reference in GainInteraction, type first.
        /// </summary>
        [SerializeField] private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;
        [SerializeField] private MonoBehaviour attribute_InteractionProgressMono;
        /// <summary>
        /// Recorded types. A type found here makes CanInteraction return false before the type
        /// switch runs.
        /// </summary>
        [SerializeField] private MonoBehaviour attribute_ObjectTypeHashSet_ShuaJiangMono;
        
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField] private MonoBehaviour logic_SortLayerHightMono;
        [SerializeField] private Logic_Container_Object_JiLiuOrJiPai_ShuaJiang logic_ContainerMono;
        [Header("私有")]
        [SerializeField] private LayerMask gameLayerMask;
        [Header("音效")]
        [SerializeField] private AudioClip takeAudioClip;
        [SerializeField] private AudioClip putAudioClip;
        
        // 组件
        private IObjectRecycleCom objectRecycleCom;
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        private IAttribute_Float attribute_InteractionProgress;
        private IAttribute_ObjectTypeHashSet attribute_ObjectTypes_ShuaJiang;
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;
        private ILogic_SortLayerHigh logic_SortLayerHigh;
        // 其它
        private Camera mainCamera;
        
        // 其它变量
        private ILogic_Interaction objectInInteraction;
        /// <summary>
        /// Set in Start. The DaiZi branch of CanInteraction depends on it, so that branch must not
        /// run before Start.
        /// </summary>
        private SceneObject_Objects sceneObject_ObjectsMono;
        
        private void Awake()
        {
            // The serialized components must implement these interfaces, or the `as` casts leave
            // the fields null.
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;
            
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;
            attribute_ObjectTypes_ShuaJiang = attribute_ObjectTypeHashSet_ShuaJiangMono as IAttribute_ObjectTypeHashSet;
            
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_SortLayerHigh = logic_SortLayerHightMono as ILogic_SortLayerHigh;
            
            // These five handlers carry the whole drag lifecycle: press, move, release, and
            // pointer enter and exit.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            // The cached camera builds both raycasts and becomes the take transform's parent on
            // release.
            mainCamera = Camera.main;
            sceneObject_ObjectsMono = GetComponentInParent<SceneObject_Objects>();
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
            takeTransform.gameObject.SetActive(true);
            // Detaching first lets the drag visual move freely in world space. SetParent(null)
            // keeps the world position until the next line places it at the pointer.
            takeTransform.SetParent(null);
            takeTransform.position = _touchInfo.worldPosition;
            bodyTransform.gameObject.SetActive(false);
            // Deactivating the collider keeps this object out of its own raycasts while it is
            // being dragged.
            colliderCom.gameObject.SetActive(false);
            ghostRendererObj.SetActive(true);
            
            logic_SortLayerHigh.HighLight();
            
            AudioSystem.PlayAudio(takeAudioClip,0.5f);

        }
        
        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            takeTransform.position = _touchInfo.worldPosition;
            
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            // Uses the camera ray's origin and direction, a 200-unit reach and the layer mask.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);

            // With nothing under the pointer, any hovered target is ended and cleared.
            if (hit.collider == null)
            {
                if (objectInInteraction!=null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
                return;
            }

            // The target's interaction logic comes from the LogicCom on the hit collider or one of
            // its parents.
            var logicInteraction = hit.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();

            // Example: hovering X and then Y gives X.OutInteraction, then Y.InInteraction.
            // Remaining over X makes no calls.
            if (objectInInteraction!=null)
            {
                // 换
                if (objectInInteraction!=logicInteraction)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = logicInteraction;
                    objectInInteraction.InInteraction(mainObject);
                }
            }
            else
            {
                objectInInteraction = logicInteraction;
                objectInInteraction.InInteraction(mainObject);
            }
            
        }
        
        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            AudioSystem.PlayAudio(putAudioClip,0.5f);
            takeTransform.gameObject.SetActive(false);
            // The transform keeps its world position while being reparented, and the next line
            // moves it to the camera's origin.
            takeTransform.SetParent(mainCamera.transform,true);
            takeTransform.localPosition = Vector3.zero;
            bodyTransform.gameObject.SetActive(true);
            colliderCom.gameObject.SetActive(true);
            ghostRendererObj.SetActive(false);
            logic_SortLayerHigh.ResetDefault();
            
            // Clears the hover before the drop check, so a rejected drop still leaves the target's
            // outline at default.
            if (objectInInteraction!=null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }

            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);

            if (hit.collider == null)
                return;

            var attributeCom = hit.collider.GetComponentInParent<AttributeCom>();

            // Drops count only on DaiZiHe or JiPaiGe. Other types fall to default, and the object
            // simply reappears in place.
            switch (attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.DaiZiHe:
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiGe:
                {
                    var logicInteraction = attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    if (logicInteraction.CanInteraction(mainObject))
                    {
                        // The order matters: the current container loses mainObject, the target
                        // gains it, and then this object recycles.
                        attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                        logicInteraction.GainInteraction(mainObject);
                        objectRecycleCom.Recycle();
                    }
                }
                    break;
                default:
                    break;
            }
        }

        public bool CanInteraction(GameObject _obj)
        {
            // Reads the incoming object's type through the "Attribute_ObjectType" key.
            var attribute_ObjectType = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType");
            
            // 已经拥有了就不能添加了
            if (attribute_ObjectTypes_ShuaJiang.ObjectTypes.Contains(attribute_ObjectType.ObjectType))
            {
                return false;
            }
            
            // Four types (two TiaoLiao, two JiangHe) are accepted by breaking out to return true.
            // DaiZi returns the ChenLieZhuo object's verdict on mainObject, and every other type
            // is refused.
            switch (attribute_ObjectType.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_ZiRan:
                case IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_LaJiao:
                case IAttribute_ObjectType.ObjectTypeEnum.JiangHe_FanQieJiang:
                case IAttribute_ObjectType.ObjectTypeEnum.JiangHe_TianMianJiang:
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.DaiZi:
                    var areaChenLieZhuo= sceneObject_ObjectsMono.GetObjectByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum.ChenLieZhuo);
                    var logicInteraction = areaChenLieZhuo.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    return logicInteraction.CanInteraction(mainObject);
                default:
                    return false;
            }

            return true;
        }

        public void InteractionIng(GameObject _obj)
        {
            // 添加到相应的map中
            var attribute_ObjectType = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType");
            // Reached after CanInteraction has refused existing types, so each type enters the set
            // once along that path.
            attribute_ObjectTypes_ShuaJiang.ObjectTypes.Add(attribute_ObjectType.ObjectType);
            
            // The container logic refreshes to reflect the updated set.
            logic_ContainerMono.Refresh();
        }
        
        public void GainInteraction(GameObject _obj)
        {
            var attributeCom = _obj.GetComponent<AttributeCom>();

            attribute_ContainerParent_ObjectType.ObjectType = attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType;
            // The stored container is the one that later receives LostInteraction when this object
            // moves or is lost.
            attribute_ContainerParent.Value = _obj;

        }

        public void LostInteraction(GameObject _obj)
        {
            var attributeCom = _obj.GetComponent<AttributeCom>();
            var objectType = attributeCom.GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType").ObjectType;

            // Any type other than DaiZiHe or DaiZi is ignored. A JiPaiGe, for instance, changes
            // nothing.
            if (objectType != IAttribute_ObjectType.ObjectTypeEnum.DaiZiHe &&
                objectType != IAttribute_ObjectType.ObjectTypeEnum.DaiZi)
                return;

            // Forwards the loss to this object's container and then recycles this object, so
            // losses propagate upward.
            attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
            objectRecycleCom.Recycle();

        }

        public void InInteraction(GameObject _obj)
        {
            // Chooses the outline colour from CanInteraction, so hovering shows acceptance before
            // release.
            if (CanInteraction(_obj))
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.InteractionColor);
                return;
            }
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }

        public void OutInteraction(GameObject _obj)
        {
            // Restores the default outline once the dragged object leaves.
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
    }
}
