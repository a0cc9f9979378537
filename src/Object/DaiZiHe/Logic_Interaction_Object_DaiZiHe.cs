/*
 * Acts both as a source of DaiZi objects and as a drop target. A press takes a DaiZi from the pool
 * and points its container-parent attribute back at mainObject. That press, and each later move
 * and release of the same touch, are then replayed on the DaiZi's own input delegates, so the
 * spawned DaiZi is dragged while input still arrives here. Active drags are tracked per touch ID
 * in a fixed array, which lets separate touches drive separate DaiZi objects. As an interaction
 * target it defers to the scene's ChenLieZhuo object: it accepts and forwards only the two
 * ShuaJiang object types that ChenLieZhuo accepts, and its outline colour shows this while
 * hovered.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Scene.Battle;
using UnityEngine;


namespace MelriRo.Object.DaiZiHe
{
    public class Logic_Interaction_Object_DaiZiHe : MonoBehaviour, ILogic_Interaction
    {
        [Header("组件")]
        [SerializeField]GameObject mainObject;
        [SerializeField] private ObjectPoolManager Effect_TakeDaiZiPool;
        [Header("属性")]
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        [Header("私有")]
        [SerializeField] LayerMask gameLayerMask;
        [Header("音效")]
        [SerializeField] private AudioClip takeAudioClip;
        [SerializeField] private AudioClip putAudioClip;
        [SerializeField] private AudioClip useAudioClip;
        /// <summary>
        /// Holds one slot per touch. Touch IDs index it directly, so they must lie in 0 to 9; a
        /// slot is filled on press and cleared on release.
        /// </summary>
        readonly ILogic_InputDetection[] take_DaiZi_InputDetections = new ILogic_InputDetection[10];
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;
        private SceneObject_Objects sceneObject_ObjectsMono;

        private void Awake()
        {
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        void Start()
        {
            sceneObject_ObjectsMono = GetComponentInParent<SceneObject_Objects>();
        }

        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }
        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            //取出代子
            var daiZi = Effect_TakeDaiZiPool.GetFreeObject; 
            daiZi.SetActive(true);
            // Writes this container's mainObject into the spawned DaiZi's attribute named
            // Attribute_ContainterParent.
            daiZi.GetComponent<AttributeCom>().GetAttribute<IAttribute_GameObject>("Attribute_ContainterParent").Value =mainObject;
            var take_DaiZi_InputDetectionCom = daiZi.GetComponent<LogicCom>().GetLogic<ILogic_InputDetection>();
            // Storing the DaiZi under the touch ID lets later moves and the release of that touch
            // find it.
            take_DaiZi_InputDetections[_touchInfo.ID] = take_DaiZi_InputDetectionCom;

            // Invokes the DaiZi's own delegate directly, so it reacts as if it had received this
            // press itself; Logic_Interaction_Object_DaiZi moves its renderer to the touch point.
            // With no subscribers the null-conditional call does nothing.
            take_DaiZi_InputDetectionCom.onMouseButtonDown?.Invoke(_touchInfo);

            AudioSystem.PlayAudio(takeAudioClip);
        }
        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            // A touch that never pressed here has no DaiZi to forward its moves to.
            if (take_DaiZi_InputDetections[_touchInfo.ID] == null)
            {
                return;
            }

            take_DaiZi_InputDetections[_touchInfo.ID].onMouseButtonMove?.Invoke(_touchInfo);
        }
        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            // The release is forwarded before the slot is cleared, so the DaiZi can finish its
            // drop and a later reuse of the same touch ID starts empty. The put sound plays on
            // every release, with or without a DaiZi.
            if (take_DaiZi_InputDetections[_touchInfo.ID] != null)
            {
                take_DaiZi_InputDetections[_touchInfo.ID].onMouseButtonUp?.Invoke(_touchInfo);
                take_DaiZi_InputDetections[_touchInfo.ID] = null;
            }

            AudioSystem.PlayAudio(putAudioClip);
        }
        
        
        /// <summary>
        /// After the null check and the type filter, the answer comes from ChenLieZhuo's
        /// CanInteraction for the same object.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            if (_obj == null)
            {
                return false;
            }

            var attribute = _obj.GetComponent<AttributeCom>();
            // Reads the type through the attribute named Attribute_ObjectType on the object
            // itself.
            switch (attribute.GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType").ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_ShuaJiang:case IAttribute_ObjectType.ObjectTypeEnum.JiPai_ShuaJiang:
                    var interactionSceneObject =sceneObject_ObjectsMono.GetObjectByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum.ChenLieZhuo);  
                    var interactionLogic = interactionSceneObject.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    return interactionLogic.CanInteraction(_obj);
                default:
                    return false;
            }
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        /// <summary>
        /// Called when something is dropped here. For the ShuaJiang types, the use sound plays as
        /// soon as a ChenLieZhuo exists, and the object is passed on only if ChenLieZhuo accepts
        /// it; other types are ignored.
        /// </summary>
        public void GainInteraction(GameObject _obj)
        {
            var attribute = _obj.GetComponent<AttributeCom>();
            switch (attribute.GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType").ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_ShuaJiang:case IAttribute_ObjectType.ObjectTypeEnum.JiPai_ShuaJiang:
                    var interactionSceneObject = sceneObject_ObjectsMono.GetObjectByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum.ChenLieZhuo);  
                    if (interactionSceneObject == null)
                    {
                        return;
                    }
                    AudioSystem.PlayAudio(useAudioClip);
                    var interactionLogic = interactionSceneObject.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    if (interactionLogic.CanInteraction(_obj) )
                    {
                        interactionLogic.GainInteraction(_obj);
                    }
                    break;
            }
        }

        public void LostInteraction(GameObject _obj)
        {
        }

        /// <summary>
        /// The outline shows ahead of time whether dropping the hovering object would be accepted;
        /// OutInteraction restores the default colour.
        /// </summary>
        public void InInteraction(GameObject _obj)
        {
            if (CanInteraction(_obj))
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.InteractionColor);
            }
            else
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
            }
            
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
    }
}
