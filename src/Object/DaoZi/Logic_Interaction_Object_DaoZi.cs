/*
 * Runs a tool that is pressed to work on the scene's CaiBan object. A press first checks
 * CanInteraction: the CanUse attribute must be true, and a CaiBan must exist and accept
 * mainObject. If so, the Interaction clip plays, an effect is placed according to the CaiBan's
 * progress, and CaiBan.InteractionIng is called; otherwise the UnInteraction clip plays. Animation
 * events then drive the rest: each clip's handler is registered when the clip starts and removes
 * itself on its "Finish" event, going back to Idle. The pointIn flag, set by hover events, picks
 * the outline colour restored after a refused press.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Scene.Battle;
using UnityEngine;
using MelriRo.Common.AnimationModule;

namespace MelriRo.Object.DaoZi
{
    public class Logic_Interaction_Object_DaoZi : MonoBehaviour, ILogic_Interaction
    {
        [Header("组件")]
        [SerializeField]GameObject mainObject;
        [SerializeField] private Animator animatorCom;
        [SerializeField] private AnimationEventCom animationEventCom;
        [SerializeField] ObjectPoolManager effect_InteractionPool;
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_CanUseMono;
        private IAttribute_Bool attribute_CanUse;
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        private ILogic_InputDetection logic_InputDetection;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        private ILogic_RendererOutline logic_RendererOutline;
        [Header("私有")]
        [SerializeField] AnimationCurve effectPositionCurve;
        [Header("音频")]
        [SerializeField] private AudioClip useAudioClip;
        [SerializeField] private AudioClip unInteractionAudioClip;
        private SceneObject_Objects sceneObject_ObjectsMono;
        /// <summary>
        /// True while the pointer is over the object; read when the refusal clip finishes to choose
        /// the outline colour.
        /// </summary>
        bool pointIn;
        void Awake()
        {
            attribute_CanUse = attribute_CanUseMono as IAttribute_Bool;
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void OnMouseOut(InputManager.TouchInfo obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
            pointIn = false;
        }
        private void OnMouseIn(InputManager.TouchInfo obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
            pointIn = true;
        }
        void Start()
        {
            sceneObject_ObjectsMono = GetComponentInParent<SceneObject_Objects>();
        }

        void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // CanInteraction ignores its argument and checks mainObject against CaiBan, so null is
            // passed.
            if (CanInteraction(null))
            {
                animatorCom.Play("Interaction", 0, 0);
                // This clip's handler is added and the other clip's handler is removed, so a press
                // during the other clip stops that handler from running its Finish or ChangeColor
                // step.
                animationEventCom.TryRegisterAnimationEvent(Event_AnimationEvent_Interaction);
                animationEventCom.UnRegisterAnimationEvent(Event_AnimationEvent_UnInteraction);
        
                var caiBan =sceneObject_ObjectsMono.GetObjectByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum.CaiBan);  
                if (caiBan == null)
                {
                    return;
                }
                var containerProgress = caiBan.GetComponent<AttributeCom>().GetAttribute<IAttribute_Float>("Attribute_ContainerProgress");
                if (containerProgress == null)
                {
                    // A missing progress attribute is reported together with the object's name.
                    Debug.LogError("游戏物体：" + caiBan.name + "的属性Attribute_ContainerProgress 不存在");
                }
                var efObject = effect_InteractionPool.GetFreeObject;
                // The effect's x runs from -285 to -115 by the curve value of the CaiBan's
                // progress, and Vector3.Lerp clamps that value to 0..1. Example: a curve value of
                // 0.5 gives x = -285 + 0.5 × 170 = -200.
                efObject.transform.localPosition = Vector3.Lerp(new Vector3(-285, 0, 0), new Vector3(-115, 0, 0), effectPositionCurve.Evaluate(containerProgress.Value));
                efObject.SetActive(true);
                // Tells CaiBan it is being worked on, with mainObject passed as the worker.
                caiBan.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().InteractionIng(mainObject);
                
                AudioSystem.PlayAudio(useAudioClip);
                
            }
            else
            {
                // Refused press: the UnInteraction clip restarts from its first frame, and its
                // events first set and later restore the outline.
                animatorCom.Play("UnInteraction", 0, 0);

                animationEventCom.TryRegisterAnimationEvent(Event_AnimationEvent_UnInteraction);
                animationEventCom.UnRegisterAnimationEvent(Event_AnimationEvent_Interaction);
                
                AudioSystem.PlayAudio(unInteractionAudioClip);
            }
        }

        /// <summary>
        /// Every other event string is ignored. On Finish the handler removes itself, so it acts
        /// once per press.
        /// </summary>
        private void Event_AnimationEvent_Interaction(string _args)
        {
            if (_args == "Finish")
            {
                animationEventCom.UnRegisterAnimationEvent(Event_AnimationEvent_Interaction);
                animatorCom.Play("Idle");
            }
        }

        private void Event_AnimationEvent_UnInteraction(string _args)
        {
            switch (_args)
            {
                case "ChangeColor":
                    // A cue partway through the clip switches the outline to the refusal colour.
                    logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
                    break;
                case "Finish":
                    animationEventCom.UnRegisterAnimationEvent(Event_AnimationEvent_UnInteraction);
                    animatorCom.Play("Idle");
                    // Restores the hover colour if the pointer is still over the object, otherwise
                    // the default colour.
                    if (pointIn)
                    {
                        logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
                    }
                    else
                    {
                        logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
                    }

                    break;
            }
        }

        void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
        }

        void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
        }

        /// <summary>
        /// _obj is not used: the result depends on the CanUse attribute and on whether the CaiBan,
        /// when present, accepts mainObject.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            if (!attribute_CanUse.Value) return false;
            var caiBan =sceneObject_ObjectsMono.GetObjectByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum.CaiBan);  
            if (caiBan == null)
            {
                return false;
            }
            var interactionCom = caiBan.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
            return interactionCom.CanInteraction(mainObject);
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        public void EndInteraction(GameObject _obj)
        {
        }

        public void GainInteraction(GameObject _obj)
        {
        }

        public void LostInteraction(GameObject _obj)
        {
        }

        /// <summary>
        /// Whatever is dragged over this tool, it shows the refusal colour.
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
