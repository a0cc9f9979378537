/*
 * Drives a board that holds one item and steps it through the container types None, JiRou,
 * ToJiPai, ToJiLiu, JiPai and JiLiu by calling Logic_Container_Object_CaiBan. Mouse events from an
 * input-detection component handle hover outlines and a click that fills an empty board with
 * JiRou. The ILogic_Interaction methods handle other objects. CanInteraction and InInteraction
 * decide and display whether an object is accepted, InteractionIng applies one step and forwards
 * it to the held item, and LostInteraction finishes or clears the board when an object leaves.
 * Every decision reads the container type held in attribute_ContainerTypeMono.
 */
using System;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Save;

using UnityEngine;
using MelriRo.Common.Event;
using TMPro;
using MelriRo.Scene.Update;

namespace MelriRo.Object.CaiBan
{
    /// <summary>
    /// 案板的交互逻辑(改)
    /// </summary>
    public class Logic_Interaction_Object_CaiBan : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        [Header("属性")]
        [SerializeField] private Attribute_ContainerType attribute_ContainerTypeMono;
        /// <summary>
        /// Must implement IAttribute_Float. Awake casts it with as, so any other component becomes
        /// null and the progress copy in InteractionIng cannot work.
        /// </summary>
        [SerializeField] private MonoBehaviour attribute_ContainerProgressMono;
        /// <summary>
        /// Must implement IAttribute_GameObject. Its Value is the item currently on the board,
        /// which InteractionIng reads and forwards to.
        /// </summary>
        [SerializeField] private MonoBehaviour attribute_ContainerMono;

        
        [Header("逻辑")]
        [SerializeField] private Logic_Container_Object_CaiBan logic_ContainerMono;
        /// <summary>
        /// Must implement ILogic_InputDetection, because Awake subscribes to its events without a
        /// null check.
        /// </summary>
        [SerializeField] private MonoBehaviour Logic_InputDetectionMono;
        /// <summary>
        /// Must implement ILogic_RendererOutline, since every outline colour change goes through
        /// it.
        /// </summary>
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        
        [Header("私有")]
        [SerializeField] private LayerMask gameLayerMask;
        /// <summary>
        /// Level 1 fills the board with JiRou in Start and refills it after a finished JiPai or
        /// JiLiu leaves. Level 0 only clears it, and other values do neither.
        /// </summary>
        [SerializeField] private int level;

        [Header("音效")]
        [SerializeField] private AudioClip clickAudioClip;
        
        private IAttribute_Float attribute_ContainerProgress;
        private IAttribute_GameObject attribute_Container;
        
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;

        private Camera mainCamera;
        
        /// <summary>
        /// True while the pointer is over an empty (None) board. It is cleared when the pointer
        /// leaves and after a click fills the board.
        /// </summary>
        private bool pointIn;

        
        /// <summary>
        /// Casts the serialized MonoBehaviours to their interfaces and subscribes the handlers. The
        /// handlers therefore only run once Awake has completed.
        /// </summary>
        private void Awake()
        {
            attribute_ContainerProgress = attribute_ContainerProgressMono as IAttribute_Float;
            attribute_Container = attribute_ContainerMono as IAttribute_GameObject;
            
            logic_InputDetection = Logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            
            //事件注册
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }
        
        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
            pointIn = false;
        }

        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            // Only an empty board is highlighted on hover, because only an empty board reacts to a
            // click. An occupied board keeps its current outline.
            if (attribute_ContainerTypeMono.ContainerType == Attribute_ContainerType.ContainerTypeEnum.None)
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
                pointIn = true;
            }
        }

        private void Start()
        {
            mainCamera = Camera.main;
            // At level 1 the board starts with JiRou already on it, so no click is needed.
            if (level == 1)
            {
                logic_ContainerMono.Container_JiRou();
            }
        }
        
        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // The click sound plays on every click, even when the board is occupied and nothing
            // else happens.
            AudioSystem.PlayAudio(clickAudioClip,0.5f);
            if (attribute_ContainerTypeMono.ContainerType == Attribute_ContainerType.ContainerTypeEnum.None)
            {
                // A click fills an empty board with JiRou. The outline returns to default because
                // the board is no longer None, so it would not be highlighted.
                logic_ContainerMono.Container_JiRou();
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
                pointIn = false;
            }
        }
        
        
        

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {

        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
        }


        /// <summary>
        /// Decides from the board's current container type whether _obj may interact. A null _obj
        /// is accepted only while the board holds a finished JiPai or JiLiu. RouChui and DaoZi are
        /// accepted on JiRou, ToJiPai and ToJiLiu. Every other combination gives false, as does any
        /// _obj lacking AttributeCom or a named "Attribute_ObjectType" attribute. Example: DaoZi on
        /// a ToJiPai board returns true, so the other object can still switch the processing
        /// target.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            // 射线检测到空交互对象的状态
            if (_obj == null)
            {
                // 基于ContainerType分支
                switch (attribute_ContainerTypeMono.ContainerType)
                {
                    case Attribute_ContainerType.ContainerTypeEnum.None:
                        return false;
                    case Attribute_ContainerType.ContainerTypeEnum.JiRou:
                        return false;
                    // 情况1：加工鸡排
                    case Attribute_ContainerType.ContainerTypeEnum.ToJiPai:
                        return false;
                    // 情况2：加工鸡柳
                    case Attribute_ContainerType.ContainerTypeEnum.ToJiLiu:
                        return false;
                    // 情况3：回收鸡排
                    case Attribute_ContainerType.ContainerTypeEnum.JiPai:
                        // JiPai and JiLiu are the only container types that accept a null
                        // interaction object.
                        return true;
                    // 情况4：回收鸡柳
                    case Attribute_ContainerType.ContainerTypeEnum.JiLiu:
                        return true;
                    default:
                        return false;
                }
            }

            // 检查交互对象是否有属性组件
            var attributeCom = _obj.GetComponent<AttributeCom>();
            // An object without AttributeCom can never interact.
            if (attributeCom == null)
            {
                return false;
            }

            // 获取交互对象的对象类型属性
            IAttribute_ObjectType interactionObjectType = attributeCom.GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType");
            if (interactionObjectType == null)
            {
                return false;
            }

            // 基于交互对象的类型，判断是否可交互（匹配案板当前类型）
            switch (interactionObjectType.ObjectType)
            {
                // 交互对象为肉锤
                case IAttribute_ObjectType.ObjectTypeEnum.RouChui:
                    // Both RouChui and DaoZi share this same table: accepted on JiRou, ToJiPai and
                    // ToJiLiu, refused otherwise.
                    switch (attribute_ContainerTypeMono.ContainerType)
                    {
                        case Attribute_ContainerType.ContainerTypeEnum.None:
                            return false;
                        // 肉锤+鸡肉案板 → 可交互
                        case Attribute_ContainerType.ContainerTypeEnum.JiRou:
                            return true;
                        // 肉锤+加工鸡排案板 → 可交互
                        case Attribute_ContainerType.ContainerTypeEnum.ToJiPai:
                            return true;
                        // 肉锤+加工鸡柳案板 → 可交互
                        case Attribute_ContainerType.ContainerTypeEnum.ToJiLiu:
                            return true;
                        // 肉锤+回收鸡排案板 → 不可交互
                        case Attribute_ContainerType.ContainerTypeEnum.JiPai:
                            return false;
                        // 肉锤+回收鸡柳案板 → 不可交互
                        case Attribute_ContainerType.ContainerTypeEnum.JiLiu:
                            return false;
                        default:
                            return false;
                    }
                // 交互对象为刀子
                case IAttribute_ObjectType.ObjectTypeEnum.DaoZi:
                    switch (attribute_ContainerTypeMono.ContainerType)
                    {
                        case Attribute_ContainerType.ContainerTypeEnum.None:
                            return false;
                        // 刀子+鸡肉案板 → 可交互
                        case Attribute_ContainerType.ContainerTypeEnum.JiRou:
                            return true;
                        // 刀子+加工鸡排案板 → 可交互
                        case Attribute_ContainerType.ContainerTypeEnum.ToJiPai:
                            return true;
                        // 刀子+加工鸡柳案板 → 可交互
                        case Attribute_ContainerType.ContainerTypeEnum.ToJiLiu:
                            return true;
                        // 刀子+回收鸡排案板 → 不可交互
                        case Attribute_ContainerType.ContainerTypeEnum.JiPai:
                            return false;
                        // 刀子+回收鸡柳案板 → 不可交互
                        case Attribute_ContainerType.ContainerTypeEnum.JiLiu:
                            return false;
                        default:
                            return false;
                    }
                // 交互对象为鸡排/鸡柳/未知类型 → 无匹配件案板，不可交互（兜底）
                default:
                    return false;
            }
        }
        /// <summary>
        /// Applies one interaction step from _obj to the item held in attribute_Container. The type
        /// of _obj picks the target: RouChui turns a JiRou or JiRouToJiLiu item toward
        /// JiRouToJiPai, and DaoZi turns a JiRou or JiRouToJiPai item toward JiRouToJiLiu. The step
        /// is then forwarded to the held item's own ILogic_Interaction, and the item's progress is
        /// copied onto the board.
        /// </summary>
        public void InteractionIng(GameObject _obj)
        {
            if (_obj != null)
            {
                // Assumes _obj carries AttributeCom with an object-type attribute. This call uses
                // the unnamed GetAttribute overload, while CanInteraction looks the attribute up
                // by name.
                IAttribute_ObjectType interaction_ObjectType = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>();
                
                // Assumes an item is on the board, since attribute_Container.Value is dereferenced
                // without a check.
                AttributeCom attributeCom = attribute_Container.Value.GetComponent<AttributeCom>();
                IAttribute_ObjectType objectType = attributeCom.GetAttribute<IAttribute_ObjectType>();
                switch (interaction_ObjectType.ObjectType)
                {
                    // 肉锤
                    case IAttribute_ObjectType.ObjectTypeEnum.RouChui:
                        // An item already processing toward the same target has no case here, so
                        // repeated steps skip the container call and only forward the interaction.
                        switch (objectType.ObjectType)
                        {
                            // 鸡肉
                            case IAttribute_ObjectType.ObjectTypeEnum.JiRou:
                                logic_ContainerMono.Container_JiRouToJiPai();
                                break;
                            // 鸡肉到鸡柳
                            case IAttribute_ObjectType.ObjectTypeEnum.JiRouToJiLiu:
                                logic_ContainerMono.Container_JiRouToJiPai();
                                break;
                        }
                        break;
                    // 刀子
                    case IAttribute_ObjectType.ObjectTypeEnum.DaoZi:
                        switch (objectType.ObjectType)
                        {
                            // 鸡肉
                            case IAttribute_ObjectType.ObjectTypeEnum.JiRou:
                                logic_ContainerMono.Container_JiRouToJiLiu();
                                break;
                            // 鸡肉到鸡排
                            case IAttribute_ObjectType.ObjectTypeEnum.JiRouToJiPai:
                                logic_ContainerMono.Container_JiRouToJiLiu();
                                break;
                        }
                        break;
                    
                }
                
                //将交互传递给肉
                attribute_Container.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().InteractionIng(_obj);
                // Re-read after forwarding, because the container calls and the item's own
                // interaction may have replaced or destroyed it. Unity's bool conversion is false
                // for both null and destroyed objects.
                if ( attribute_Container.Value)
                {
                    attributeCom = attribute_Container.Value.GetComponent<AttributeCom>();
                    objectType = attributeCom.GetAttribute<IAttribute_ObjectType>();
                    switch (objectType.ObjectType)
                    {
                        case IAttribute_ObjectType.ObjectTypeEnum.JiRouToJiPai:
                            // Board progress mirrors the item's "Attribute_InteractionProgress"
                            // only while the item is mid-processing. Raw or finished items leave
                            // the last copied value in place.
                            attribute_ContainerProgress.Value = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress").Value;
                            break;
                        case IAttribute_ObjectType.ObjectTypeEnum.JiRouToJiLiu:
                            attribute_ContainerProgress.Value = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress").Value;
                            break;
                    }
                        
                }
            }
        }
        
        
        
        /// <summary>
        /// Empty; the work of an interaction happens in InteractionIng and LostInteraction.
        /// </summary>
        public void EndInteraction(GameObject _obj)
        {
            
        }
        public void GainInteraction(GameObject _obj)
        {
        }
        /// <summary>
        /// Reads the type of _obj itself and moves the board on. A JiRouToJiPai or JiRouToJiLiu
        /// object finishes the board as JiPai or JiLiu. A JiPai or JiLiu object empties the board,
        /// which is refilled with JiRou at level 1. Other types change nothing. Assumes _obj has
        /// AttributeCom.
        /// </summary>
        public void LostInteraction(GameObject _obj)
        {
            IAttribute_ObjectType.ObjectTypeEnum objectType = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>().ObjectType;
            
            //切换为鸡排
            switch (objectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiRouToJiPai:
                    logic_ContainerMono.Container_JiPai();
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiRouToJiLiu:
                    logic_ContainerMono.Container_JiLiu();
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai:
                    switch (level)
                    {
                        case 0:
                            logic_ContainerMono.Container_None();
                            break;
                        case 1:
                            // Clearing before refilling empties the board first, then puts fresh
                            // JiRou on it.
                            logic_ContainerMono.Container_None();
                            logic_ContainerMono.Container_JiRou();
                            break;
                    } 
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu:
                    switch (level)
                    {
                        case 0:
                            logic_ContainerMono.Container_None();
                            break;
                        case 1:
                            logic_ContainerMono.Container_None();
                            logic_ContainerMono.Container_JiRou();
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Picks the outline colour from CanInteraction, so the player sees in advance whether the
        /// pending interaction would be accepted.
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
            // Restores the default outline once the interacting object leaves.
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
    }
}
