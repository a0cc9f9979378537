/*
 * Punishes the display stand by dropping one of its filled container boxes. BePunish registers an
 * animation-event handler and plays the Drop animation. The Audio event plays a sound. The Finish
 * event picks at random among boxes that hold a child and are not already falling, starts a
 * coroutine for that box and unregisters the handler. The coroutine moves the box along a height
 * curve for about a second, ends the interaction with the box's first child, recycles it and puts
 * the box back. dropingContainerBoxIndexs, shared by the handler and the coroutine, stops one box
 * from being dropped twice at once.
 */
using MelriRo.Common.AnimationModule;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRo.Object.ChenLieZhuo
{
    public class Logic_BePunish_Drop_Object_ChenLieZhuo : MonoBehaviour, ILogic_BePunish, ILogicElement
    {
        /// <summary>
        /// 组件
        /// </summary>
        [Header("组件")]
        [SerializeField] private Animator animatorCom;
        [SerializeField] private AnimationEventCom animationEventCom;

        /// <summary>
        /// 属性
        /// </summary>
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerBoxsMono;

        /// <summary>
        /// 逻辑
        /// </summary>
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_InteractionMono;

        /// <summary>
        /// 私有
        /// </summary>
        [Header("私有")]
        [SerializeField] private AnimationCurve dropPositionYCurve;

        /// <summary>
        /// 音效
        /// </summary>
        [Header("音效")]
        [SerializeField] private AudioClip bePunishAudioClip;
        [SerializeField] private AudioClip dropAudioClip;

        /// <summary>
        /// 属性
        /// </summary>
        private IAttribute_GameObjects attribute_ContainerBoxs;

        /// <summary>
        /// 逻辑
        /// </summary>
        private ILogic_Interaction logic_Interaction;

        /// <summary>
        /// 三个容器的默认位置
        /// </summary>
        private Vector3[] containerDefaultPositions;

        private void Awake()
        {
            attribute_ContainerBoxs = attribute_ContainerBoxsMono as IAttribute_GameObjects;
            logic_Interaction = logic_InteractionMono as ILogic_Interaction;

            //记录三个容器的默认位置
            containerDefaultPositions = new Vector3[3];
            for (int i = 0; i < containerDefaultPositions.Length; i++)
            {
                // This needs at least three entries in the boxes attribute. The positions are
                // local, so the coroutine can restore each box exactly.
                containerDefaultPositions[i] = attribute_ContainerBoxs.Value[i].transform.localPosition;
            }
        }

        /// <summary>
        /// 掉落一个随机容器
        /// </summary>
        public void BePunish()
        {
            // The handler stays registered until the Finish event removes it.
            animationEventCom.RegisterAnimationEvent(AnimationEvent_Drop);
            // Playing on layer 0 at normalized time 0 restarts the clip from its start on every
            // punishment.
            animatorCom.Play("Drop", 0, 0);
        }

        /// <summary>
        /// 当动画事件发生
        /// </summary>
        /// <param name="_args"></param>
        private void AnimationEvent_Drop(string _args)
        {
            switch (_args)
            {
                case "Audio":
                    //播放音效
                    AudioSystem.PlayAudio(bePunishAudioClip, 0.5f);
                    break;

                case "Finish":
                    //进行容器掉落
                    List<int> dropIndexs = new();
                    for (int i = 0; i < attribute_ContainerBoxs.Value.Length; i++)
                    {
                        Transform containerBox = attribute_ContainerBoxs.Value[i].transform;

                        //添加状态
                        if (containerBox.childCount != 0 && !dropingContainerBoxIndexs.Contains(i))
                        {
                            dropIndexs.Add(i);
                        }
                    }

                    if (dropIndexs.Count > 0)
                    {
                        // The int overload of Random.Range excludes its upper bound, so every
                        // collected index can be chosen. If no box qualifies, nothing drops and no
                        // drop sound plays.
                        int dropIndex = dropIndexs[UnityEngine.Random.Range(0, dropIndexs.Count)];
                        //开启协程
                        StartCoroutine(DropContainer(attribute_ContainerBoxs.Value[dropIndex].transform, containerDefaultPositions[dropIndex], dropIndex));
                        //播放音效
                        AudioSystem.PlayAudio(dropAudioClip, 0.5f);
                    }
                    // The handler is unregistered even when nothing dropped, so each BePunish call
                    // handles one Finish event.
                    animationEventCom.UnRegisterAnimationEvent(AnimationEvent_Drop);
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// 正在掉落的容器
        /// </summary>
        private List<int> dropingContainerBoxIndexs = new();

        /// <summary>
        /// 开启协程掉落
        /// </summary>
        /// <returns></returns>
        private IEnumerator DropContainer(Transform _dropContainerBox, Vector3 _dropDefaultPosition, int _index)
        {
            // The index is marked before the first yield, so a Finish event during the fall skips
            // this box.
            dropingContainerBoxIndexs.Add(_index);
            float timer = 0;

            // Time accumulates until it passes 1, so the curve is read over roughly 0 to 1
            // seconds, and the last frame may read slightly beyond 1.
            while (timer <= 1f)
            {
                timer += Time.deltaTime;

                // Only y follows the curve; x stays at its default and z is forced to 0 until the
                // reset below.
                _dropContainerBox.localPosition = new Vector3(_dropDefaultPosition.x, dropPositionYCurve.Evaluate(timer), 0);

                yield return null;
            }
            // The box is checked again after the fall, since it may no longer hold a child; only
            // the first child is removed.
            if (_dropContainerBox.childCount > 0)
            {
                GameObject dropObj = _dropContainerBox.GetChild(0).gameObject;
                logic_Interaction.LostInteraction(dropObj);
                dropObj.GetComponent<IObjectRecycleCom>().Recycle();
            }
            // The box returns to its recorded position and becomes eligible for another drop once
            // its index is removed.
            _dropContainerBox.localPosition = _dropDefaultPosition;

            dropingContainerBoxIndexs.Remove(_index);
        }
    }
}
