/*
 * Handles the RouChui tool in the battle scene. A click asks the scene's CaiBan object whether it
 * accepts this tool. If it does, the tool plays its Interaction animation and a random use sound,
 * places a pooled effect by the CaiBan's container progress, and calls the CaiBan's InteractionIng
 * with mainObject. If it does not, the tool plays a reject sound and the UnInteraction animation.
 * Animation-event handlers are swapped on each click so only the one for the playing animation
 * reacts. pointIn, kept by the hover handlers, lets the reject animation restore the correct
 * outline color when it ends.
 */
using MelriRo.Common.AnimationModule;
using MelriRo.Logic.Logic;
using MelriRo.Scene.Battle;
using System;
using UnityEngine;
using static MelriRo.Logic.InputModule.InputManager;

namespace MelriRo.Object.RouChui
{
    public class Logic_Interaction_Object_RouChui : MonoBehaviour, ILogic_Interaction
    {
        #region 属性

        [Header("组件")]
        [SerializeField]
        private GameObject mainObject;

        [SerializeField]
        private Animator animatorCom;

        [SerializeField]
        private AnimationEventCom animationEventCom;

        [SerializeField]
        private ObjectPoolManager effect_InteractionPool;

        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour logic_InputDetectionMono;

        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;

        [Header("私有")]
        [SerializeField]
        private AnimationCurve effectPositionCurve;

        [Header("音效")]
        [SerializeField]
        private AudioClip[] useAudioClips;

        [SerializeField]
        private AudioClip unInteracitonClip;

        /// <summary>
        /// Found in Start from the parents. Clicks and CanInteraction need it, so it is null before
        /// Start.
        /// </summary>
        private SceneObject_Objects sceneObject_ObjectsMono;

        //点击检测
        private ILogic_InputDetection logic_InputDetection;

        //外描线
        private ILogic_RendererOutline logic_RendererOutline;

        /// <summary>
        /// True while the pointer is over the tool. It is read only when the UnInteraction
        /// animation finishes.
        /// </summary>
        private bool pointIn;

        #endregion 属性

        #region 方法

        private void Awake()
        {
            //点击检测
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            //外描线
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void OnMouseOut(TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
            pointIn = false;
        }

        private void OnMouseIn(TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
            pointIn = true;
        }

        private void Start()
        {
            sceneObject_ObjectsMono = GetComponentInParent<SceneObject_Objects>();
        }

        private void OnMouseButtonDown(TouchInfo _touchInfo)
        {
            // CanInteraction ignores its argument, so passing null is allowed here.
            if (CanInteraction(null))
            {
                //揉吹动画
                animatorCom.Play("Interaction", 0, 0);
                // Registers this animation's handler and drops the other one. A click during a
                // reject animation therefore stops that animation's Finish and ChangeColor
                // handling.
                animationEventCom.TryRegisterAnimationEvent(Event_AnimationEvent_Interaction);
                animationEventCom.UnRegisterAnimationEvent(Event_AnimationEvent_UnInteraction);

                GameObject _caiBan = sceneObject_ObjectsMono.GetObjectByAttribute_ObjectType(Logic.Attribute.IAttribute_ObjectType.ObjectTypeEnum.CaiBan);
                //揉吹法棍上粒子效果
                if (_caiBan == null)
                {
                    // Returning here leaves the Interaction animation playing but skips the
                    // effect, the CaiBan notification and the sound.
                    return;
                }

                // The progress attribute is looked up by key. If it is missing, an error is logged
                // and the rest of the click is skipped.
                Logic.Attribute.IAttribute_Float _attribute_ContainerProgress = _caiBan.GetComponent<Logic.Attribute.AttributeCom>().GetAttribute<Logic.Attribute.IAttribute_Float>("Attribute_ContainerProgress");
                if (_attribute_ContainerProgress == null)
                {
                    Debug.LogError("游戏物体：" + _caiBan.name + "的属性Attribute_ContainerProgress 不存在");
                    return;
                }
                var _effect = effect_InteractionPool.GetFreeObject;
                // Places the effect along a local line from x 40 to x 205 at y 40, using the curve
                // value of the progress as t. If the curve gives 0.5, x = 40 + 0.5 × 165 = 122.5.
                // Vector3.Lerp clamps t, so curve values outside 0–1 pin the effect to an end.
                _effect.transform.localPosition = Vector3.Lerp(new Vector3(40, 40, 0), new Vector3(205, 40, 0), effectPositionCurve.Evaluate(_attribute_ContainerProgress.Value));
                _effect.SetActive(true);

                // Tells the CaiBan that this tool is working on it. The CaiBan's own logic handles
                // the progress.
                _caiBan.GetComponent<Logic.Logic.LogicCom>().GetLogic<ILogic_Interaction>().InteractionIng(mainObject);

                // Random.Range with ints excludes the upper bound, so the index covers every clip.
                // The array needs at least one clip, or indexing fails.
                AudioSystem.PlayAudio(useAudioClips[UnityEngine.Random.Range(0, useAudioClips.Length)], 0.5f);
            }
            else
            {
                //播放音效
                AudioSystem.PlayAudio(unInteracitonClip, 0.5f);
                //不可交互动画
                animatorCom.Play("UnInteraction", 0, 0);
                animationEventCom.TryRegisterAnimationEvent(Event_AnimationEvent_UnInteraction);
                animationEventCom.UnRegisterAnimationEvent(Event_AnimationEvent_Interaction);
            }
        }

        /// <summary>
        /// Only the "Finish" event matters here. The handler unregisters itself before returning
        /// the tool to Idle.
        /// </summary>
        private void Event_AnimationEvent_Interaction(string _args)
        {
            if (_args == "Finish")
            {
                animationEventCom.UnRegisterAnimationEvent(Event_AnimationEvent_Interaction);
                //揉吹恢复默认动画
                animatorCom.Play("Idle");
            }
        }

        /// <summary>
        /// "ChangeColor" switches the outline to the refuse color partway through the animation.
        /// "Finish" unregisters the handler, returns to Idle and restores the hover or default
        /// color from pointIn.
        /// </summary>
        private void Event_AnimationEvent_UnInteraction(string _args)
        {
            if (_args == "ChangeColor")
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
            }
            else if (_args == "Finish")
            {
                animationEventCom.UnRegisterAnimationEvent(Event_AnimationEvent_UnInteraction);
                animatorCom.Play("Idle");

                if (pointIn)
                {
                    logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
                }
                else
                {
                    logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
                }
            }
        }

        private void OnMouseButtonMove(TouchInfo _touchInfo)
        {
        }

        private void OnMouseButtonUp(TouchInfo _touchInfo)
        {
        }

        /// <summary>
        /// The answer comes from the CaiBan's own CanInteraction, called with this tool's
        /// mainObject. The answer is false when the scene has no CaiBan, and _obj is never read.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            GameObject _caiBan = sceneObject_ObjectsMono.GetObjectByAttribute_ObjectType(Logic.Attribute.IAttribute_ObjectType.ObjectTypeEnum.CaiBan);

            if (_caiBan == null)
            {
                return false;
            }

            return _caiBan.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().CanInteraction(mainObject);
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
        /// Whatever is dragged over the tool, it always shows the refuse color.
        /// </summary>
        public void InInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        #endregion 方法
    }
}
