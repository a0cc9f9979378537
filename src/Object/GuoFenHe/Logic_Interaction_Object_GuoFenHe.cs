/*
 * Gives the box its interaction behaviour. CanInteraction judges an offered object by the stock
 * left, whether a container is present and the object's type. GainInteraction maps the object's
 * type to the next container stage and has the container logic swap it in. LostInteraction clears
 * the container slot. InteractionIng drains stock and raises the held object's progress toward 1.
 * At level 2, Update calls it every frame on the current container. Hovering colours the outline
 * by the answer of CanInteraction.
 */
using System;
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Save;
using MelriRo.Logic.Logic;
using MelriRo.Common.Timeline;

namespace MelriRo.Object.GuoFenHe
{
    public class Logic_Interaction_Object_GuoFenHe : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        #region 组件
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        [SerializeField] private GameObject effectCloudObj;
        #endregion

        #region 属性
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerMono;
        [SerializeField] private Attribute_Container_ObjectType attribute_Container_ObjectTypeMono;
        [SerializeField] private MonoBehaviour attribute_InteractionEfficiencyMono;
        [SerializeField] private MonoBehaviour attribute_Container_InteractionProgressMono;
        [SerializeField] private MonoBehaviour attribute_StockCountMono;
        [SerializeField] private MonoBehaviour attribute_UseExpenseMono;
        [SerializeField] private MonoBehaviour attribute_PointPositionMono;
        #endregion

        #region 逻辑
        [Header("逻辑")]
        [SerializeField] private Logic_Container_Object_GuoFenHe logic_ContainerMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        #endregion

        #region 私有
        [Header("私有")]
        [SerializeField] private LayerMask gameLayerMask;
        /// <summary>
        /// Only level 2 runs InteractionIng from Update. It also decides whether the cloud effect
        /// jitters around the object or sits at the fixed point position.
        /// </summary>
        [SerializeField] private int levelIndex;
        #endregion

        #region 音效
        [Header("音效")]
        [SerializeField] private AudioClip[] useAudioClips;
        /// <summary>
        /// While true, no new use clip starts. The playback callback clears it, so clips play one
        /// after another and never overlap.
        /// </summary>
        private bool useAudioIsPlaying;
        #endregion

        private IAttribute_GameObject attribute_Container;
        private IAttribute_Float attribute_InteractionEfficiency;
        private IAttribute_Float attribute_Container_InteractionProgress;
        private IAttribute_Float attribute_StockCount;
        private IAttribute_Float attribute_UseExpense;
        private IAttribute_Vector3 attribute_PointPosition;

        private ILogic_RendererOutline logic_RendererOutline;

        private void Awake()
        {
            attribute_Container = attribute_ContainerMono as IAttribute_GameObject;
            attribute_InteractionEfficiency = attribute_InteractionEfficiencyMono as IAttribute_Float;
            attribute_Container_InteractionProgress = attribute_Container_InteractionProgressMono as IAttribute_Float;
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
            attribute_UseExpense = attribute_UseExpenseMono as IAttribute_Float;
            attribute_PointPosition = attribute_PointPositionMono as IAttribute_Vector3;

            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
        }

        private void Update()
        {
            // At other levels nothing here drives processing, so InteractionIng runs only when
            // something else calls it.
            if (levelIndex != 2)
            {
                return;
            }
            if (attribute_Container.Value == null)
            {
                return;
            }
            InteractionIng(attribute_Container.Value);
        }

        #region 交互接口
        /// <summary>
        /// Refuses null objects or an empty stock. An empty box accepts JiPai, JiLiu and both
        /// ToGuoFen types. A filled box accepts only the ToGuoFen types. Both finished _GuoFen
        /// types and any other type are always refused.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            if (_obj == null)
            {
                return false;
            }
            if (attribute_StockCount.Value <= 0)
            {
                return false;
            }
            // This expects the object to carry an AttributeCom with an object-type attribute.
            var _attributeCom = _obj.GetComponent<AttributeCom>();
            var _attribute_ObjectType = _attributeCom.GetAttribute<IAttribute_ObjectType>();
            if (attribute_Container.Value == null)
            {
                switch (_attribute_ObjectType.ObjectType)
                {
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai:
                        {
                            return true;
                        }
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu:
                        {
                            return true;
                        }
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPaiToGuoFen:
                        {
                            return true;
                        }
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiuToGuoFen:
                        {
                            return true;
                        }
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_GuoFen:
                        {
                            return false;
                        }
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_GuoFen:
                        {
                            return false;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
            else
            {
                switch (_attribute_ObjectType.ObjectType)
                {
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPaiToGuoFen:
                        {
                            return true;
                        }
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiuToGuoFen:
                        {
                            return true;
                        }
                    default:
                        {
                            return false;
                        }
                }
            }
        }

        public void InteractionIng(GameObject _obj)
        {
            // Stock can end a frame slightly below zero after the subtraction further down; the
            // next call clamps it back to 0 and stops.
            if (attribute_StockCount.Value <= 0)
            {
                attribute_StockCount.Value = 0;
                return;
            }
            var _attributeCom = _obj.GetComponent<AttributeCom>();
            IAttribute_ObjectType.ObjectTypeEnum _objectType = _attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType;
            // Only the two ToGuoFen types are processed. Every other type leaves stock and
            // progress untouched.
            switch (_objectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiToGuoFen:
                    {
                    }
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiuToGuoFen:
                    {
                    }
                    break;
                default:
                    {
                        return;
                    }
            }
            // Progress is read by name from the processed object's own attributes, not from this
            // box's progress field.
            var _attribute_Container_InteractionProgress = _attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress");
            if (_attribute_Container_InteractionProgress.Value >= 1)
            {
                return;
            }
            // Example: with efficiency 0.5 at 50 fps (deltaTime 0.02), progress rises 0.01 per
            // frame, taking about 2 seconds from 0 to 1. Stock falls by 0.02 times the use expense
            // each frame.
            attribute_StockCount.Value -= Time.deltaTime * attribute_UseExpense.Value;
            _attribute_Container_InteractionProgress.Value += Time.deltaTime * attribute_InteractionEfficiency.Value;
            // This clamps the overshoot from the last step so progress ends at exactly 1, which
            // makes the check above stop all later consumption.
            if (_attribute_Container_InteractionProgress.Value > 1)
            {
                _attribute_Container_InteractionProgress.Value = 1;
            }
            if (levelIndex == 2)
            {
                // A new offset of up to 50 units on x and y is drawn every frame, so the cloud
                // jitters around the object.
                effectCloudObj.transform.position = _obj.transform.position + new Vector3(UnityEngine.Random.Range(-50.0f, 50.0f), UnityEngine.Random.Range(-50.0f, 50.0f), 0);
            }
            else
            {
                effectCloudObj.transform.position = attribute_PointPosition.Value;
            }
            if (useAudioIsPlaying == false)
            {
                useAudioIsPlaying = true;
                // Range with int bounds excludes the upper bound, so the index covers every clip
                // in the array.
                AudioSystem.PlayAudio(useAudioClips[UnityEngine.Random.Range(0, useAudioClips.Length)], () =>
                {
                    useAudioIsPlaying = false;
                }, 0.2f);
            }
        }

        /// <summary>
        /// Ending an interaction changes nothing, so progress stays on the object.
        /// </summary>
        public void EndInteraction(GameObject _obj)
        {
        }

        /// <summary>
        /// Maps the offered type to the next stage: JiPai goes to JiPaiToGuoFen, JiLiu to
        /// JiLiuToGuoFen, JiPaiToGuoFen to JiPai_GuoFen and JiLiuToGuoFen to JiLiu_GuoFen. Any
        /// other type does nothing.
        /// </summary>
        public void GainInteraction(GameObject _obj)
        {
            var _attributeCom = _obj.GetComponent<AttributeCom>();
            var _attribute_ObjectType = _attributeCom.GetAttribute<IAttribute_ObjectType>();
            switch (_attribute_ObjectType.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai:
                    {
                        logic_ContainerMono.Container_JiPaiToGuoFen();
                    }
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu:
                    {
                        logic_ContainerMono.Container_JiLiuToGuoFen();
                    }
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiToGuoFen:
                    {
                        logic_ContainerMono.Container_JiPai_GuoFen();
                    }
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiuToGuoFen:
                    {
                        logic_ContainerMono.Container_JiLiu_GuoFen();
                    }
                    break;
            }
        }

        /// <summary>
        /// This only clears the slot and its type. It does not recycle anything and ignores _obj.
        /// </summary>
        public void LostInteraction(GameObject _obj)
        {
            attribute_Container.Value = null;
            attribute_Container_ObjectTypeMono.ContainerType = Attribute_Container_ObjectType.ContainerTypeEnum.None;
        }
        #endregion

        #region 鼠标交互接口
        /// <summary>
        /// Hover feedback uses the same rules as CanInteraction, so the colour shows whether the
        /// held object would be accepted.
        /// </summary>
        public void InInteraction(GameObject _obj)
        {
            if (CanInteraction(_obj) == true)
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
        #endregion
    }
}
