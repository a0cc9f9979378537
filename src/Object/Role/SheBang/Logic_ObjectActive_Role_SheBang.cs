/*
 * Brings a SheBang object into play and resets it when it is released. OnEnable calls
 * ObjectActive, which plays the Show timeline, moves the object to a random nearby position, turns
 * it to face the world origin, and plays the show sound. The collider object is switched on and
 * Idle started only when the Show animation's Spine Finish event arrives. ObjectGetFree turns the
 * collider object off again and resets the hit count to 3, which Logic_Interaction_Role_SheBang
 * lowers on each press.
 */
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Object.Role.SheBang
{
    public class Logic_ObjectActive_Role_SheBang : MonoBehaviour, IObjectActiveCom
    {
        #region 组件定义
        [Header("组件")]
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private Spine.Unity.SkeletonAnimation spineAnimationCom;
        [SerializeField] private Common.Timeline.TimelineControlCom timelineCom;

        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_HitCountMono;

        [Header("逻辑")]
        [SerializeField] private Logic.Logic.Logic_Move logic_MoveCom;
        [SerializeField] private MonoBehaviour logic_LookAtMono;

        private IAttribute_Int attribute_HitCount;
        private Logic.Logic.ILogic_LookAt logic_LookAt;

        private void Awake()
        {
            attribute_HitCount = attribute_HitCountMono as IAttribute_Int;
            logic_LookAt = logic_LookAtMono as Logic.Logic.ILogic_LookAt;
        }
        #endregion 组件定义

        #region 出场方法
        /// <summary>
        /// Every activation, including reuse from a pool, reruns the Show sequence.
        /// </summary>
        private void OnEnable()
        {
            ObjectActive();
        }

        public void ObjectActive()
        {
            timelineCom.Play(TimelineName_Show, UnityEngine.Playables.DirectorWrapMode.None, true);

            spineAnimationCom.AnimationState.Event += AnimationState_Event_Show;

            //随机出场位置
            Vector3 _randomPosition = logic_MoveCom.GetRandomNearPosition();
            // Moves to the random position, then faces toward the world origin. A spawn at (2, 1,
            // 0) gives the look direction (-2, -1, 0).
            logic_MoveCom.MovePosition(_randomPosition);

            //计算朝向
            logic_LookAt.SetLookAt(Vector3.zero - _randomPosition);

            AudioSystem.PlayAudio(showAudioClip, 0.5f);
        }

        /// <summary>
        /// 出场动画事件
        /// </summary>
        private void AnimationState_Event_Show(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case SpineEventName_Finish:
                    {
                        // The collider object comes on only once Show has finished. Idle then
                        // starts, and the handler detaches so later Finish events don't restart
                        // Idle.
                        colliderCom.gameObject.SetActive(true);
                        timelineCom.Play(TimelineName_Idle, UnityEngine.Playables.DirectorWrapMode.None, true);
                        spineAnimationCom.AnimationState.Event -= AnimationState_Event_Show;
                        break;
                    }
            }
        }
        #endregion 出场方法

        #region 回收方法
        public void ObjectGetFree()
        {
            colliderCom.gameObject.SetActive(false);
            // With the count at 3, each appearance takes three presses to dismiss: two Hurts and
            // then a Hide.
            attribute_HitCount.Value = 3;
        }
        #endregion 回收方法

        #region SpineEventName
        private const string SpineEventName_Finish = "Finish";
        #endregion SpineEventName

        #region TimelineName
        private const string TimelineName_Show = "Show";
        private const string TimelineName_Idle = "Idle";
        #endregion TimelineName
        
        #region 音效
        [Header("音效")]
        [SerializeField] private AudioClip showAudioClip;
        #endregion 音效
    }
}
