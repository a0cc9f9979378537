/*
 * Handles presses on a SheBang object. Each mouse-button press lowers its hit count, playing the
 * Hurt timeline while hits remain and the Hide timeline once the count reaches zero. Hurt returns
 * to Idle on the Spine Finish event, while Hide switches off the collider object and recycles the
 * object on Finish. Awake casts the serialized MonoBehaviour references to their interfaces and
 * subscribes the mouse callbacks. Hover and interaction-system callbacks only change the outline
 * colour, and CanInteraction refuses every object.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.InputModule;
using UnityEngine;

namespace MelriRo.Object.Role.SheBang
{
    public class Logic_Interaction_Role_SheBang : MonoBehaviour, ILogic_Interaction
    {
        #region 组件定义
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        [SerializeField] private Transform mainTransform;
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private MonoBehaviour objectRecycleMono;
        [SerializeField] private Common.Timeline.TimelineControlCom timelinecom;
        [SerializeField] private Spine.Unity.SkeletonAnimation spineAnimationCom;

        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_HitCountMono;

        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutline_SpineMono;

        /// <summary>
        /// Interface views of the serialized MonoBehaviours, filled in Awake. A reference that
        /// doesn't implement its interface leaves the field null, because the casts use `as`.
        /// </summary>
        private IObjectRecycleCom objectRecycleCom;
        private IAttribute_Int attribute_HitCount;
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline_Spine;

        private void Awake()
        {
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;
            attribute_HitCount = attribute_HitCountMono as IAttribute_Int;
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline_Spine = logic_RendererOutline_SpineMono as ILogic_RendererOutline;
            // Subscribed once per component lifetime. Nothing in this class removes these
            // handlers, so they stay attached when the object is recycled and reused.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }
        #endregion 组件定义

        #region 输入检测方法
        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
           
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // If the count starts at 3, as ObjectGetFree in Logic_ObjectActive_Role_SheBang sets
            // it, presses take it from 3 to 2 (Hurt), 2 to 1 (Hurt), then 1 to 0 (Hide).
            attribute_HitCount.Value--;

            // Testing <= 0 rather than == 0 means a count already at zero or below still leads to
            // Hide.
            if (attribute_HitCount.Value <= 0)
            {
                timelinecom.Play(TimelineName_Hide, UnityEngine.Playables.DirectorWrapMode.None, true);

                spineAnimationCom.AnimationState.ClearAllEvent();

                // The Hide handler recycles the object on Finish and then removes itself.
                spineAnimationCom.AnimationState.Event += AnimationState_Event_Hide;

                // The collider object stays off until the Show sequence's Finish event in
                // Logic_ObjectActive_Role_SheBang switches it back on.
                colliderCom.gameObject.SetActive(false);

                AudioSystem.PlayAudio(hideAudioClip, 0.5f);
            }
            else
            {
                // Unlike the Hide branch, Hurt leaves the collider object active, so the object
                // stays in play for the next press.
                timelinecom.Play(TimelineName_Hurt, UnityEngine.Playables.DirectorWrapMode.None, true);

                spineAnimationCom.AnimationState.ClearAllEvent();

                spineAnimationCom.AnimationState.Event += AnimationState_Event_Hurt;

                AudioSystem.PlayAudio(hurtAudioClip, 0.5f);
            }
        }
        #endregion 输入检测方法

        #region Spine动画事件
        private void AnimationState_Event_Hurt(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case SpineEventName_Finish:
                    {
                        // After a hurt the object returns to Idle, and the handler removes itself
                        // so each hit handles only one Finish.
                        timelinecom.Play(TimelineName_Idle, UnityEngine.Playables.DirectorWrapMode.None, true);

                        spineAnimationCom.AnimationState.Event -= AnimationState_Event_Hurt;
                        break;
                    }
            }
        }

        private void AnimationState_Event_Hide(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case SpineEventName_Finish:
                    {
                        // The handler is detached right after recycling, so a reused object starts
                        // with no Hide handler attached.
                        objectRecycleCom.Recycle();
                        spineAnimationCom.AnimationState.Event -= AnimationState_Event_Hide;
                        break;
                    }
            }
        }
        #endregion Spine动画事件


        #region Timeline动画事件
        /// <summary>
        /// Has the signature of a PlayableDirector stop callback. It recycles the object and then
        /// unregisters itself from the timeline's stopped event, so it won't run again for this
        /// instance.
        /// </summary>
        public void AnimationEvent_Hide(UnityEngine.Playables.PlayableDirector _args)
        {
            objectRecycleCom.Recycle();
            timelinecom.UnRegisterEvent_Stoped(AnimationEvent_Hide);
        }

        /// <summary>
        /// Stop-callback counterpart of the Hurt branch: it returns the timeline to Idle.
        /// </summary>
        public void AnimationEvent_Hurt(UnityEngine.Playables.PlayableDirector _args)
        {
            timelinecom.Play(TimelineName_Idle, UnityEngine.Playables.DirectorWrapMode.None, true);
        }
        #endregion Timeline动画事件

        #region 鼠标事件检测
        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            // Hover highlight; OnMouseOut restores DefaultColor.
            logic_RendererOutline_Spine.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline_Spine.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        #endregion 鼠标事件检测

        #region 交互系统方法
        /// <summary>
        /// Always returns false, whichever object asks.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            return false;
        }

        public void GainInteraction(GameObject _obj)
        {

        }

        public void InInteraction(GameObject _obj)
        {
            // Shows the UnInteractionColor outline while another object is within interaction
            // range; OutInteraction restores the default.
            logic_RendererOutline_Spine.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }

        public void InteractionIng(GameObject _obj)
        {

        }

        public void LostInteraction(GameObject _obj)
        {

        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline_Spine.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        #endregion 交互系统方法

        #region SpineEventName
        private const string SpineEventName_Finish = "Finish";
        #endregion SpineEventName

        #region TimelineName
        private const string TimelineName_Hurt = "Hurt";
        private const string TimelineName_Hide = "Hide";
        private const string TimelineName_Idle = "Idle";
        #endregion TimelineName

        #region 音效
        [Header("音效")]
        [SerializeField] private AudioClip hideAudioClip;
        [SerializeField] private AudioClip hurtAudioClip;
        #endregion 音效
    }
}
