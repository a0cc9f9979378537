/*
 * Makes this object draggable and also lets it act as a drop target. While a drag is under way, a
 * 2D raycast under the pointer finds the ILogic_Interaction of each object passed over, and
 * objectInInteraction keeps the current one so that In/OutInteraction calls come in pairs. On
 * release the visuals are restored. If the drop lands on a DaiZiHe or JiPaiGe target that accepts
 * mainObject, the old container parent loses the object, the target gains it, and this object is
 * recycled. As a target, it accepts only the two TiaoLiao types not yet recorded, or DaiZi if the
 * scene's ChenLieZhuo object accepts it.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Scene.Battle;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    public class Logic_Interaction_Object_JiLiu_ShuaJiang : MonoBehaviour,ILogic_Interaction
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        [SerializeField] private Transform bodyTransform;
        /// <summary>
        /// Moves with the pointer during a drag. It is detached from the hierarchy on press and
        /// parked, inactive, under the camera on release.
        /// </summary>
        [SerializeField] private Transform takeTransform;
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private GameObject ghostRendererObj;
        
        /// <summary>
        /// Resolved to IObjectRecycleCom in Awake. Recycle runs only after the object has been
        /// handed to a new container or its container was lost.
        /// </summary>
        [SerializeField] private MonoBehaviour objectRecycleMono;
        
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField] private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;
        [SerializeField] private MonoBehaviour attribute_InteractionProgressMono;
        /// <summary>
        /// Holds the object types already added. CanInteraction rejects any type found here, and
        /// InteractionIng adds to it.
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
        
        /// <summary>
        /// The target currently shown as hovered during a drag. It is non-null only between that
        /// target's InInteraction and its matching OutInteraction.
        /// </summary>
        private ILogic_Interaction objectInInteraction;

        private SceneObject_Objects sceneObject_ObjectsMono;
        
        private void Awake()
        {
            // Each serialized MonoBehaviour must implement the matching interface, because an `as`
            // cast gives null when it does not.
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;
            
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;
            attribute_ObjectTypes_ShuaJiang = attribute_ObjectTypeHashSet_ShuaJiangMono as IAttribute_ObjectTypeHashSet;
            
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_SortLayerHigh = logic_SortLayerHightMono as ILogic_SortLayerHigh;
            
            // Subscribing in Awake means the handlers are in place before any input event reaches
            // this object.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            mainCamera = Camera.main;
            // Needed by the DaiZi branch of CanInteraction, which asks this parent for the
            // ChenLieZhuo object.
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
            // SetParent(null) keeps the world position. The next line then snaps the transform to
            // the pointer.
            takeTransform.SetParent(null);
            takeTransform.position = _touchInfo.worldPosition;
            bodyTransform.gameObject.SetActive(false);
            // With its collider deactivated, this object cannot be returned by its own move and
            // release raycasts.
            colliderCom.gameObject.SetActive(false);
            ghostRendererObj.SetActive(true);
            
            logic_SortLayerHigh.HighLight();
            
            AudioSystem.PlayAudio(takeAudioClip,0.5f);
        }
        
        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            takeTransform.position = _touchInfo.worldPosition;
            
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            // Casts along the camera ray through the pointer, up to 200 units, against
            // gameLayerMask only.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);

            // When the pointer leaves every target, the last one is told so that its outline
            // returns to default.
            if (hit.collider == null)
            {
                if (objectInInteraction!=null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
                return;
            }

            // The hit collider's LogicCom, found on the collider or an ancestor, supplies the
            // target's interaction logic.
            var logicInteraction = hit.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();

            // For example, moving from A to B calls A.OutInteraction and then B.InInteraction.
            // Staying over A calls nothing, so InInteraction runs once per entry.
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
            // Keeping the world position and then zeroing localPosition places the inactive
            // transform at the camera's origin.
            takeTransform.SetParent(mainCamera.transform,true);
            takeTransform.localPosition = Vector3.zero;
            bodyTransform.gameObject.SetActive(true);
            colliderCom.gameObject.SetActive(true);
            ghostRendererObj.SetActive(false);
            logic_SortLayerHigh.ResetDefault();
            
            // The hover ends before the drop is judged, so the target's outline resets even when
            // the drop is rejected.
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

            // Only DaiZiHe and JiPaiGe targets take a drop. Any other hit leaves the object where
            // it started, with its body visible again.
            switch (attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.DaiZiHe:
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiGe:
                {
                    var logicInteraction = attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    if (logicInteraction.CanInteraction(mainObject))
                    {
                        // The old container is notified first, then the new one gains mainObject,
                        // and the object is recycled last.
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
            // The type is looked up by the key "Attribute_ObjectType".
            var attribute_ObjectType = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType");
            
            // 已经拥有了就不能添加了
            if (attribute_ObjectTypes_ShuaJiang.ObjectTypes.Contains(attribute_ObjectType.ObjectType))
            {
                return false;
            }
            
            // The TiaoLiao cases break out to return true. DaiZi defers to the ChenLieZhuo
            // object's CanInteraction, passing mainObject rather than _obj, and every other type
            // is refused.
            switch (attribute_ObjectType.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_ZiRan:
                case IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_LaJiao:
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
            var attribute_ObjectType = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType");
            // CanInteraction has already rejected types that are present, so each type is added
            // here at most once along that path.
            attribute_ObjectTypes_ShuaJiang.ObjectTypes.Add(attribute_ObjectType.ObjectType);
            
            // Refreshes the container logic after the set changes.
            logic_ContainerMono.Refresh();
        }
        
        public void GainInteraction(GameObject _obj)
        {
            var attributeCom = _obj.GetComponent<AttributeCom>();

            // Stores the new container's type and then the container itself.
            attribute_ContainerParent_ObjectType.ObjectType = attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType;
            attribute_ContainerParent.Value = _obj;

        }

        public void LostInteraction(GameObject _obj)
        {
            var attributeCom = _obj.GetComponent<AttributeCom>();
            var objectType = attributeCom.GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType").ObjectType;

            // Only a DaiZiHe or DaiZi loss matters. Any other type, for example JiPaiGe, returns
            // with nothing changed.
            if (objectType != IAttribute_ObjectType.ObjectTypeEnum.DaiZiHe &&
                objectType != IAttribute_ObjectType.ObjectTypeEnum.DaiZi)
                return;

            // Passes the loss up to this object's own container and then recycles, so one loss
            // cascades up the chain of containers.
            attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
            objectRecycleCom.Recycle();

        }

        public void InInteraction(GameObject _obj)
        {
            // The outline shows whether the dragged object would be accepted: InteractionColor
            // when it would, UnInteractionColor when it would not.
            if (CanInteraction(_obj))
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.InteractionColor);
                return;
            }
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
    }
}
