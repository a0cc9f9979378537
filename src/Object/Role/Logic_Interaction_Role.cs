/*
 * Runs one role's reactions to the pointer, to objects handed to it and to its task. Awake turns
 * the serialized MonoBehaviours into their interfaces and subscribes to input-detection and task
 * events. Hovering and drag previews recolor both the Spine outline and the task UI outline
 * together. A click sends the role to a random spot, and a handed-over object is either submitted
 * to the task or makes the role leave. Task finish and task fail end in the same leave sequence:
 * walk to the move-in position, recycle in the move callback, and deactivate the collider and
 * random-move objects.
 */
using MelriRo.Common.Event;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.UI;
using MelriRo.Scene.Battle;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using static MelriRo.Logic.InputModule.InputManager;
using static MelriRo.Logic.Logic.ILogic_Interaction;

namespace MelriRo.Object.Role
{
    public class Logic_Interaction_Role : MonoBehaviour, ILogic_Interaction
    {
        #region 属性

        [Header("组件")]

        [SerializeField]
        private GameObject mainObject;

        [SerializeField]
        private Transform mainTransform;

        [SerializeField]
        private Collider2D colliderCom;

        [SerializeField]
        private MonoBehaviour objectRecycleMono;

        [SerializeField]
        private Transform talkPropTransform;

        [Header("逻辑")]

        [SerializeField]
        private MonoBehaviour logic_InputDetectionMono;

        [SerializeField]
        private MonoBehaviour logic_RendererOutline_SpineMono;

        [SerializeField]
        private Logic.Logic.Logic_Move logic_MoveMono;

        [SerializeField]
        private Logic_RandomMove logic_RandomMoveMono;

        [SerializeField]
        private Logic_Task logic_TaskMono;

        [SerializeField]
        private Logic_TaskUIRendererOutline logic_TaskUIRendererOutlineMono;

        [SerializeField]
        private MonoBehaviour logic_TaskFail_PunishMono;

        private IObjectRecycleCom objectRecycleCom;

        //点击检测
        private ILogic_InputDetection logic_InputDetection;

        //外描线
        private ILogic_RendererOutline logic_RendererOutline_Spine;

        private ILogic_TaskFail_Punish logic_TaskFail_Punish;

        private SceneObject_Units sceneObject_UnitsMono;

        #endregion 属性

        #region 方法

        private void Awake()
        {
            // The `as` casts give null when an assigned component lacks the interface. The event
            // subscriptions below would then throw, so each field must hold a component that
            // implements its interface.
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;

            //点击检测
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;

            //外描线_全部
            logic_RendererOutline_Spine = logic_RendererOutline_SpineMono as ILogic_RendererOutline;

            logic_TaskFail_Punish = logic_TaskFail_PunishMono as ILogic_TaskFail_Punish;

            // Subscriptions are made in Awake, so pointer events are wired before any Start runs.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;

            // These two task callbacks are the only way a task-holding role leaves.
            // GainInteraction submits objects, and the task reports the outcome back through them.
            logic_TaskMono.ontaskFinish += Delegate_OnTaskFinish;
            logic_TaskMono.ontaskFail += Delegate_OnTaskFail;
        }

        private void Start()
        {
            sceneObject_UnitsMono = GetComponentInParent<SceneObject_Units>();
        }

        private void OnMouseButtonMove(TouchInfo _touchInfo)
        {
        }

        private void OnMouseButtonUp(TouchInfo _touchInfo)
        {
        }

        /// <summary>
        /// With a task the role only moves to a position near where it is. Without one it moves to
        /// any random position.
        /// </summary>
        private void OnMouseButtonDown(TouchInfo _touchInfo)
        {
            Debug.Log("点我了");
            Vector3 _position;
            if (logic_TaskMono.hasTask)
            {
                _position = logic_MoveMono.GetRandomNearPosition();
                logic_MoveMono.MoveToWards(_position);
            }
            else
            {
                _position = logic_MoveMono.GetRandomPosition();
                logic_MoveMono.MoveToWards(_position);
            }
        }

        /// <summary>
        /// Sets the Spine outline and the task UI outline as a pair. OnMouseOut and OutInteraction
        /// undo both.
        /// </summary>
        private void OnMouseIn(TouchInfo _touchInfo)
        {
            logic_RendererOutline_Spine.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
            logic_TaskUIRendererOutlineMono.SetInteractionColor();
        }

        private void OnMouseOut(TouchInfo _touchInfo)
        {
            logic_RendererOutline_Spine.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
            logic_TaskUIRendererOutlineMono.SetDefaultColor();
        }

        /// <summary>
        /// Accepts an object only by its ObjectType attribute: JiLiu_DaiZi and JiPai_DaiZi return
        /// true, and every other type returns false. For example, a CaiBan object is refused.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            var _type = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>().ObjectType;

            switch (_type)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_DaiZi:
                    return true;

                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_DaiZi:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// DefrayFood is raised for every handed object, with or without a task, before the branch
        /// below.
        /// </summary>
        public void GainInteraction(GameObject _obj)
        {
            EventManager.Instance.Trigger_Event("DefrayFood", new EventArgs_DefrayInfo()
            {
                defrayRoleObj = mainObject,
                defrayFoodObj = _obj
            });

            //得到任务
            if (logic_TaskMono.hasTask)
            {
                // The task decides what happens with the object. Leaving happens later, through
                // Delegate_OnTaskFinish or Delegate_OnTaskFail.
                logic_TaskMono.SubmitTaskObject(_obj);
            }
            else//没有任务
            {
                // Without a task, a second event tells listeners the payment happened with no
                // task. The role then shows a talk line and runs the leave sequence right away.
                EventManager.Instance.Trigger_Event("DefrayFood_UnTask", new EventArgs_DefrayInfo()
                {
                    defrayRoleObj = mainObject,
                    defrayFoodObj = _obj
                });
                EventManager.Instance.Trigger_Event("ShowTalk", new EventArgs_TalkInfo()
                {
                    followTransform = talkPropTransform,
                    talkContent = "嘿嘿，没掏钱！闪了闪了！",
                });
                // This leave sequence appears three times in this class, so any change must be
                // made in all three places. The recycle runs inside the MoveToWards callback, not
                // right away.
                Vector3 _position = logic_MoveMono.GetMoveInPosition();
                logic_MoveMono.MoveToWards(_position, () =>
                {
                    objectRecycleCom.Recycle();
                });
                // Deactivating the GameObject that holds the collider stops further physics hits
                // on the role. Deactivating the random-move GameObject stops that component's
                // updates, so the role does not wander off its exit path.
                colliderCom.gameObject.SetActive(false);
                logic_RandomMoveMono.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Previews a drag before release: the accept or refuse color comes from the same check
        /// GainInteraction's senders use, CanInteraction.
        /// </summary>
        public void InInteraction(GameObject _obj)
        {
            if (CanInteraction(_obj))
            {
                logic_RendererOutline_Spine.SetOutlineColor(ILogic_RendererOutline.InteractionColor);
                logic_TaskUIRendererOutlineMono.SetInteractionColor();
            }
            else
            {
                logic_RendererOutline_Spine.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
                logic_TaskUIRendererOutlineMono.SetUnInteractionColor();
            }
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
            logic_TaskUIRendererOutlineMono.SetDefaultColor();
        }

        /// <summary>
        /// Runs when the task reports success: a talk line, then the shared leave sequence.
        /// </summary>
        private void Delegate_OnTaskFinish()
        {
            EventManager.Instance.Trigger_Event("ShowTalk", new EventArgs_TalkInfo()
            {
                followTransform = talkPropTransform,
                talkContent = "好吃好吃！溜了溜了！",
            });
            Vector3 _position = logic_MoveMono.GetMoveInPosition();
            logic_MoveMono.MoveToWards(_position, () =>
            {
                objectRecycleCom.Recycle();
            });
            colliderCom.gameObject.SetActive(false);
            logic_RandomMoveMono.gameObject.SetActive(false);
        }

        /// <summary>
        /// On failure, RoleTimerOver carries mainObject so listeners know which role timed out.
        /// </summary>
        private void Delegate_OnTaskFail()
        {
            EventManager.Instance.Trigger_Event("RoleTimerOver", new EventArgs_GameObject()
            {
                value = mainObject
            });
            EventManager.Instance.Trigger_Event("ShowTalk", new EventArgs_TalkInfo()
            {
                followTransform = talkPropTransform,
                talkContent = "这也太慢了！啥也不是！",
            });

            Debug.Log("开始惩罚");
            // The leave sequence sits inside the Punish callback. It starts only when the
            // punishment logic calls back.
            logic_TaskFail_Punish.Punish(() =>
            {
                Debug.Log("惩罚结束");
                Vector3 _position = logic_MoveMono.GetMoveInPosition();
                logic_MoveMono.MoveToWards(_position, () =>
                {
                    objectRecycleCom.Recycle();
                });
                colliderCom.gameObject.SetActive(false);
                logic_RandomMoveMono.gameObject.SetActive(false);
            });
        }

        #endregion 方法
    }
}
