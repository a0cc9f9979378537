/*
 * Drives one dragged DaiZi. Its renderer follows the pointer, and a 2D raycast from the main
 * camera tracks which ILogic_Interaction lies under it. On release the object is recycled, and a
 * drop on a JiLiu_ShuaJiang or JiPai_ShuaJiang object is handed to the scene's ChenLieZhuo object.
 * Awake subscribes to the input detection events, and Start caches the camera and the parent
 * SceneObject_Objects, so both must have run before the first release. The hovered target is kept
 * between events; it gets InInteraction when the pointer enters it and OutInteraction when the
 * pointer leaves it or is released. As an ILogic_Interaction itself, the object accepts nothing.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Scene.Battle;
using UnityEngine;

namespace MelriRo.Object.DaiZiHe
{
    public class Logic_Interaction_Object_DaiZi : MonoBehaviour, ILogic_Interaction
    {
        [Header("组件")] 
        [SerializeField]GameObject mainObject;
        [SerializeField] private Transform mainRendererTransform;
        /// <summary>
        /// Held as a MonoBehaviour so it can be set in the inspector, then cast to
        /// IObjectRecycleCom in Awake; the input detection field below uses the same pattern.
        /// </summary>
        [SerializeField] private MonoBehaviour objectRecycleMono;
        private IObjectRecycleCom objectRecycleCom;
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        private ILogic_InputDetection logic_InputDetection;
        [Header("私有")]
        [SerializeField] LayerMask gameLayerMask;
        [Header("音效")]
        [SerializeField] private AudioClip useAudioClip;
        private Camera mainCamera;
        private  SceneObject_Objects sceneObject_ObjectsMono;
        
        /// <summary>
        /// The target currently under the pointer during a drag, or null when nothing on
        /// gameLayerMask is hit. Keeping it means entry and exit are reported once, not on every
        /// move.
        /// </summary>
        private ILogic_Interaction objectInInteraction;
        void Awake()
        {
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;
            
            
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
        }

        void Start()
        {
            mainCamera = Camera.main;
            sceneObject_ObjectsMono = GetComponentInParent<SceneObject_Objects>();
        }

        void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // Only the renderer transform moves with the pointer; it is put back to local zero on
            // release.
            mainRendererTransform.position = _touchInfo.worldPosition;
        }
        void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            mainRendererTransform.position = _touchInfo.worldPosition;
            // Without a camera no raycast can be made, so the renderer still follows the pointer
            // but no target is tracked.
            if (mainCamera == null)
            {
                return;
            }

            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            // Casts along the camera ray through the screen point, up to 200 units, against
            // gameLayerMask only; the first collider found decides the target.
            var hit = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            // The pointer is over nothing: the previous target, if any, gets OutInteraction so its
            // outline resets.
            if (hit.collider == null)
            {
                if (objectInInteraction != null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
                return;
            }
            var hitObjectInteractionCom =hit.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();
            // The target switches only when a different one is hit. Example: moves over A, A, then
            // B give InInteraction(A), nothing, then OutInteraction(A) and InInteraction(B).
            if (objectInInteraction != null)
            {
                if (objectInInteraction != hitObjectInteractionCom)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = hitObjectInteractionCom;
                    objectInInteraction.InInteraction(mainObject);
                }
            }
            else
            {
                objectInInteraction = hitObjectInteractionCom;
                objectInInteraction.InInteraction(mainObject);
            }
        }

        void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            // Recycle runs first and the renderer returns to local zero, so the object is reset
            // whatever the drop hits.
            objectRecycleCom.Recycle();
            mainRendererTransform.localPosition = Vector3.zero;

            // The hover is closed before the drop test, so the tracked target gets OutInteraction
            // on every release.
            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            var hit = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            if (hit.collider == null)
            {
                return;
            }
            var hitAttribute = hit.collider.GetComponentInParent<AttributeCom>();
            // Drops act only on the two ShuaJiang types; any other type falls through the switch
            // with no effect and no sound.
            switch (hitAttribute.GetAttribute<IAttribute_ObjectType>().ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_ShuaJiang:case IAttribute_ObjectType.ObjectTypeEnum.JiPai_ShuaJiang:
                    //获取陈列柜
                    var interactionSceneObject = sceneObject_ObjectsMono.GetObjectByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum.ChenLieZhuo);  
                    // Without a ChenLieZhuo in the scene, the release ends here with no sound.
                    if (interactionSceneObject == null)
                    {
                        return;
                    }
                    var interactionLogic = interactionSceneObject.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    // ChenLieZhuo decides. If it accepts, the hit object first gets
                    // LostInteraction with this DaiZi, and then ChenLieZhuo gains the hit object.
                    // The use sound below plays whether or not it accepted.
                    if (interactionLogic.CanInteraction(hitAttribute.gameObject) )
                    {
                        hitAttribute.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                        interactionLogic.GainInteraction(hitAttribute.gameObject);
                    }
                    AudioSystem.PlayAudio(useAudioClip);
                    break;
            }
           
        }

        
        
        
        
        /// <summary>
        /// This DaiZi is never a target for other objects: it refuses every interaction, and the
        /// remaining interface methods do nothing.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            return false;
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        public void GainInteraction(GameObject _obj)
        {
        }

        public void LostInteraction(GameObject _obj)
        {
        }

        public void InInteraction(GameObject _obj)
        {
        }

        public void OutInteraction(GameObject _obj)
        {
        }
    }
}
