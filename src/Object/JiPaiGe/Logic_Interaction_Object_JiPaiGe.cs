/*
 * Drives an interactive scene object that reacts to clicks, hover and objects dropped onto it.
 * Awake casts two serialized MonoBehaviours to the input and outline interfaces and subscribes to
 * the input events. Start hooks the Spine animation state, so a "Finish" event sends the timeline
 * back to "Idle". A click toggles a UI canvas with a sound and the "Talk" clip, and hover and
 * interaction checks recolour the outline. GainInteraction takes in a dropped object: it raises
 * events, plays a reaction clip with speech and a random sound, and then tells the object to
 * release itself.
 */
using MelriRo.Common.Event;
using MelriRo.Common.Timeline;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Logic.UI;
using MelriRo.Scene.Battle;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Playables;

namespace MelriRo.Object.JiPaiGe
{
    public class Logic_Interaction_Object_JiPaiGe : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        #region 组件
        [Header("组件")]
        [SerializeField] GameObject mainObject;
        /// <summary>
        /// Canvas that the click handler toggles; its current activeSelf decides whether the in or
        /// the out sound plays.
        /// </summary>
        [SerializeField] GameObject uiCanvasObject;
        [SerializeField] TimelineControlCom timelineCom;
        [SerializeField] SkeletonAnimation spineAnimationCom;
        /// <summary>
        /// Anchor that the speech bubbles raised in GainInteraction follow.
        /// </summary>
        [SerializeField] Transform talkPropTransform;


        #endregion

        #region 属性
        [Header("属性")]
        [SerializeField] MonoBehaviour logic_InputDetectionMono;
        #endregion

        #region 逻辑
        [Header("逻辑")]
        [SerializeField] MonoBehaviour logic_RendererOutlineMono;
        #endregion

        #region 公有
        #endregion

        #region 私有
        [Header("私有")]
        [SerializeField] LayerMask gameLayerMask;
        #endregion

        #region 音效
        [Header("音效")]
        [SerializeField] AudioClip[] dropFootAudioClips;
        [SerializeField] AudioClip inMenuAudioClip;
        [SerializeField] AudioClip outMenuAudioClip;
        #endregion

        #region 事件
        #endregion

        /// <summary>
        /// Set in Awake by casting the inspector references, so those fields must hold components
        /// that implement these interfaces, because Awake subscribes through the cast results
        /// directly.
        /// </summary>
        ILogic_InputDetection logic_InputDetection;
        ILogic_RendererOutline logic_RendererOutline;

        //父类挂载的物体脚本
        SceneObject_Objects sceneObject_ObjectsMono;

        /// <summary>
        /// Per-touch forwarding targets indexed by touch ID, so IDs must stay within 0 to 9; button
        /// up clears the slot after forwarding.
        /// </summary>
        ILogic_InputDetection[] take_DaiZi_InputDetections = new ILogic_InputDetection[10];

        void Awake()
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
            // Every Spine event on this skeleton goes through AnimationState_Event, which reacts
            // only to the one named "Finish".
            spineAnimationCom.AnimationState.Event += AnimationState_Event;
        }

        private void AnimationState_Event(TrackEntry trackEntry, Spine.Event e)
        {
            // Any Spine event named "Finish" switches the timeline back to "Idle"; other event
            // names are ignored.
            if (e.Data.Name == "Finish")
            {
                timelineCom.Play("Idle");
            }
        }

        #region MouseInput
        void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }
        void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // Both branches play "Talk"; the out sound goes with hiding the canvas and the in
            // sound with showing it, so two clicks show and then hide it.
            if (uiCanvasObject.activeSelf)
            {
                AudioSystem.PlayAudio(outMenuAudioClip);
                timelineCom.Play("Talk");
                uiCanvasObject.SetActive(false);
            }
            else
            {
                AudioSystem.PlayAudio(inMenuAudioClip);
                timelineCom.Play("Talk");
                uiCanvasObject.SetActive(true);

            }
        }
        void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            // A move is forwarded only while this touch ID has a stored target; an empty slot
            // ignores it.
            if (take_DaiZi_InputDetections[_touchInfo.ID] != null)
            {

                take_DaiZi_InputDetections[_touchInfo.ID].onMouseButtonMove?.Invoke(_touchInfo);
            }
        }
        void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            if (take_DaiZi_InputDetections[_touchInfo.ID] != null)
            {
                take_DaiZi_InputDetections[_touchInfo.ID].onMouseButtonUp?.Invoke(_touchInfo);
                // Clearing the slot after the up event ends forwarding for this touch, so later
                // moves with the same ID are dropped until the slot is filled again.
                take_DaiZi_InputDetections[_touchInfo.ID] = null;
            }
        }
        #endregion

        #region IInteraction

        /// <summary>
        /// 能否交互
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            // A null object is never accepted; otherwise the object must carry an AttributeCom
            // with an "Attribute_ObjectType" attribute, and its type alone decides the answer.
            if (_obj == null)
            {
                return false;
            }
            else
            {
                switch (_obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType").ObjectType)
                {
                    // Eighteen types are accepted, each a JiPai or JiLiu variant; any other type,
                    // such as None, reaches default and returns false.
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_ShuaJiang:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_ShuaJiang:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPaiToGuoFen:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiuToGuoFen:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_GuoFen:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_GuoFen:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_He:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_He:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha_Perfect:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha_Perfect:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha_Destroy:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha_Destroy:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_DaiZi:
                        return true;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_DaiZi:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        public void GainInteraction(GameObject _obj)
        {
            // "ThrowFood" is raised with the object first, before the type-based reaction below.
            EventManager.Instance.Trigger_Event("ThrowFood", new EventArgs_GameObject { value = _obj });
            // Only the two Destroy types play "KuQi", each with its own line of speech; every
            // other type plays "FenNu" with one shared line.
            switch (_obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>().ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha_Destroy:
                    timelineCom.Play("KuQi");
                    EventManager.Instance.Trigger_Event("ShowTalk",
                        new EventArgs_TalkInfo { followTransform = talkPropTransform, talkContent = "你有损我鸡排主理人的名头..." });
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha_Destroy:
                    timelineCom.Play("KuQi");
                    EventManager.Instance.Trigger_Event("ShowTalk",
                        new EventArgs_TalkInfo { followTransform = talkPropTransform, talkContent = "我不允许不完美的作品！" });
                    break;
                default:
                    timelineCom.Play("FenNu");
                    EventManager.Instance.Trigger_Event("ShowTalk",
                        new EventArgs_TalkInfo { followTransform = talkPropTransform, talkContent = "啊..这！太浪费了...." });
                    break;
            }
            // Random.Range with int bounds excludes the upper bound, so with 3 clips the index is
            // 0, 1 or 2, each equally likely. After that, the dropped object's own
            // ILogic_Interaction gets LostInteraction with itself, which comes last so the effects
            // above still see the object.
            AudioSystem.PlayAudio(dropFootAudioClips[Random.Range(0, dropFootAudioClips.Length)]);
            // 丢弃
            _obj.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(_obj);
        }

        public void LostInteraction(GameObject _obj)
        {
        }

        public void InInteraction(GameObject _obj)
        {
            // The outline shows whether the object would be accepted: InteractionColor when
            // CanInteraction returns true, and UnInteractionColor otherwise, null included.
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
            // Goes back to DefaultColor, the same colour that OnMouseOut sets.
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        #endregion
    }
}
