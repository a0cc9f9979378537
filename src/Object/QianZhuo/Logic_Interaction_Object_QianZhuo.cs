/*
 * Manages the coins on a table. When any object calls GainInteraction, it takes a coin from
 * qianPool and places it under the container parent. The coin flies from that object's
 * "Attribute_RewardPoint" to a random spot near the table, and the gain sound is limited to one
 * play per half second. A press or drag recycles every coin child within range of the pointer.
 * CanInteraction returns false, so the shown drop handlers, which check it first, never move an
 * item here.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Score;
using System.Collections;
using UnityEngine;
namespace MelriRo.Object.QianZhuo
{
    /// <summary>
    /// 钱桌交互逻辑
    /// </summary>
    public class Logic_Interaction_Object_QianZhuo : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        #region 组件

        [Header("组件")]
        /// <summary>
        /// 物体
        /// </summary>
        [SerializeField]
        private GameObject mainObject;

        /// <summary>
        /// 钱池子
        /// </summary>
        [SerializeField]
        private ObjectPoolManager qianPool;

        #endregion
        #region 属性

        [Header("属性")]
        /// <summary>
        /// 属性-容器父物体
        /// </summary>
        [SerializeField]
        private MonoBehaviour attribute_ContainerParentMono;

        #endregion
        #region 逻辑

        [Header("逻辑")]
        /// <summary>
        /// 逻辑-输入检测
        /// </summary>
        [SerializeField]
        private MonoBehaviour logic_InputDetectionMono;

        #endregion
        #region 私有
        /// <summary>
        /// Compared against squared distance, so this holds the square of the pick-up radius: a
        /// radius of 50 units needs 2500.
        /// </summary>
        [Header("私有")]
        /// <summary>
        /// 靠近的最低距离
        /// </summary>
        [SerializeField]
        private float nearSqrDistance;

        /// <summary>
        /// 获得音效
        /// </summary>
        [Header("音效")]
        [SerializeField]
        private AudioClip gainAudioClip;

        /// <summary>
        /// 属性-容器父物体
        /// </summary>
        private IAttribute_GameObject attribute_ContainerParent;

        /// <summary>
        /// 逻辑-输入检测
        /// </summary>
        private ILogic_InputDetection logic_InputDetection;

        /// <summary>
        /// 获得音效定时器
        /// </summary>
        private float gainAudioTimer;
        #endregion

        #region 方法

        private void Awake()
        {
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // Recycling a coin takes it out of this container; the shown coin recycler moves it
            // under its pool. The next child then shifts into index i, and i-- rechecks that
            // index.
            for (int i = 0; i < attribute_ContainerParent.Value.transform.childCount; i++)
            {
                Transform child = attribute_ContainerParent.Value.transform.GetChild(i);
                if ((child.transform.position - _touchInfo.worldPosition).sqrMagnitude <= nearSqrDistance)
                {
                    child.GetComponent<IObjectRecycleCom>().Recycle();
                    i--;
                }
            }
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            // The same sweep on every move, so dragging across the table collects coins along the
            // path.
            for (int i = 0; i < attribute_ContainerParent.Value.transform.childCount; i++)
            {
                Transform child = attribute_ContainerParent.Value.transform.GetChild(i);
                if ((child.transform.position - _touchInfo.worldPosition).sqrMagnitude <= nearSqrDistance)
                {
                    child.GetComponent<IObjectRecycleCom>().Recycle();
                    i--;
                }
            }
        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {

        }

        public bool CanInteraction(GameObject _obj)
        {
            return false;
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        public void GainInteraction(GameObject _obj)
        {
            // The flight starts at the world position of the object referenced by the giver's
            // "Attribute_RewardPoint" attribute.
            Vector3 startPosition = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_GameObject>("Attribute_RewardPoint").Value.transform.position;
            Vector3 randomStart = startPosition;
            // x is clamped to between -400 and 800, and y and z are set to zero. Example: a start
            // x of 1000 becomes 800, and the random offset then lands it between 700 and 900 with
            // y between -50 and 0.
            if (randomStart.x < -400f)
            {
                randomStart.x = -400f;
            }

            if (randomStart.x > 800f)
            {
                randomStart.x = 800f;
            }

            randomStart.y = 0f;
            randomStart.z = 0f;
            randomStart = randomStart + new Vector3(Random.Range(-100f, 100f), Random.Range(-50f, 0f), 0f);
            GameObject obj = qianPool.GetFreeObject;
            obj.transform.SetParent(attribute_ContainerParent.Value.transform);
            // Positions are set before SetActive, because activation runs OnEnable, which restarts
            // the coin's timer from zero.
            obj.GetComponent<Object_QianMono>().SetPositions(startPosition, randomStart);
            obj.SetActive(true);
            // A gain within 0.5 s of the last sound spawns its coin silently. The coroutine counts
            // the timer down so a later gain can play again.
            if (gainAudioTimer <= 0f)
            {
                AudioSystem.PlayAudio(gainAudioClip, 0.5f);
                gainAudioTimer = 0.5f;
                StartCoroutine(EWaitGainAudio());
            }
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

        private IEnumerator EWaitGainAudio()
        {
            while (gainAudioTimer > 0f)
            {
                gainAudioTimer -= Time.deltaTime;
                yield return null;
            }
        }

        #endregion
    }
}
