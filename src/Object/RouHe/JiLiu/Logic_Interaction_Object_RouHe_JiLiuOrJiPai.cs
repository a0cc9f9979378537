/*
 * Lets the player drag boxes out of the row kept by the container logic, and drop accepted items
 * onto it to create new boxes. On a press it takes the highest occupied slot, records that box's
 * input and interaction logic under the touch ID, gives the box the take parent as holder and
 * relays the press. Moves and the release are relayed to the same box, and the release clears that
 * touch's entries. Dropped items are checked by CanInteraction against this holder's own object
 * type; GainInteraction then fills a slot from the matching pool and plays a sound.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Object.JiRou;
using UnityEngine;

namespace MelriRo.Object.RouHe.JiLiu
{
    public class Logic_Interaction_Object_RouHe_JiLiuOrJiPai : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_TakeContainerParentMono;
        [SerializeField] private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField] private MonoBehaviour attribute_ObjectTypeMono;
        
        [Header("逻辑")]
        [SerializeField] private Logic_Container_RouHe_JiLiuOrJiPai logic_ContainerMono;
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        
        [Header("私有")]
        [SerializeField] private LayerMask gameLayerMask;
        [SerializeField] private IAttribute_ObjectType.ObjectTypeEnum container_ObjectType; //是基鸡还是鸡派
        
        [Header("音频")]
        [SerializeField] private AudioClip gainAudioClip;

        
        private IAttribute_GameObject attribute_TakeContainerParent;
        private IAttribute_ObjectType attribute_ObjectType;
        
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;

        /// <summary>
        /// Per-touch state indexed by touch ID, so IDs must fall in 0 to 9. A non-null entry here
        /// marks a touch that is currently dragging a box, and the other three arrays hold that
        /// box's logic under the same ID.
        /// </summary>
        private GameObject[] takeContainer_Objects = new GameObject[10];
        private ILogic_InputDetection[] takeContainer_InputDetections = new ILogic_InputDetection[10];
        private ILogic_Interaction[] takeContainer_Interactions = new ILogic_Interaction[10]; 
        private IAttribute_Vector3[] takeContainer_Positions = new IAttribute_Vector3[10]; 

        private Camera mainCamera;

        #region  获取属性
        private void Awake()
        {
            attribute_TakeContainerParent =  attribute_TakeContainerParentMono as IAttribute_GameObject;
            attribute_ObjectType = attribute_ObjectTypeMono as IAttribute_ObjectType;
            
            logic_InputDetection =  logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            // Handlers are subscribed in Awake, so the input detection reference must be assigned
            // and cast successfully before any pointer event arrives.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            mainCamera = Camera.main;
        }
        #endregion

        #region  逻辑
        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // Passing null asks only whether any slot is occupied, that is, whether there is a box
            // to pick up.
            if (CanInteraction(null))
            {
                GameObject _objContainer = logic_ContainerMono.TakeContainer();
                takeContainer_Objects[_touchInfo.ID] = _objContainer;
                // GetComponentInChildren is used because TakeContainer returns the slot, and the
                // box's logic component sits on the slot's child.
                takeContainer_InputDetections[_touchInfo.ID] = _objContainer.GetComponentInChildren<LogicCom>().GetLogic<ILogic_InputDetection>();
                // The press is replayed on the box's own input detection, so the box starts its
                // drag as if it had been clicked directly.
                takeContainer_InputDetections[_touchInfo.ID].onMouseButtonDown?.Invoke(_touchInfo);
                takeContainer_Interactions[_touchInfo.ID] = _objContainer.GetComponentInChildren<LogicCom>().GetLogic<ILogic_Interaction>();
                // Hands the box to the take parent object as its new holder.
                takeContainer_Interactions[_touchInfo.ID].GainInteraction(attribute_TakeContainerParent.Value);
            }
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            // Moves from a touch that did not pick up a box are ignored.
            if (takeContainer_Objects[_touchInfo.ID] == null)
            {
                return;
            }
            takeContainer_InputDetections[_touchInfo.ID].onMouseButtonMove?.Invoke(_touchInfo);
        }
        
        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            if (takeContainer_Objects[_touchInfo.ID] == null)
            {
                return;
            }
            // Clears the touch's object entry first, then tells the box it lost interaction, and
            // finally relays the release so the box can finish its own drop handling. Every entry
            // for this ID is reset, so the next press with the same ID starts clean.
            takeContainer_Objects[_touchInfo.ID] = null;
            takeContainer_Interactions[_touchInfo.ID].LostInteraction(null);
            takeContainer_Interactions[_touchInfo.ID]= null;
            takeContainer_InputDetections[_touchInfo.ID].onMouseButtonUp?.Invoke(_touchInfo);
            takeContainer_InputDetections[_touchInfo.ID]=null;
        }
        public bool CanInteraction(GameObject _obj)
        {
            // Computed once for both branches. It is the highest occupied index plus one, not a
            // count of filled slots.
            int _containCount = logic_ContainerMono.GetContainerCount();
            // Null means a pick-up check from the press handler, which is allowed only when at
            // least one slot is occupied.
            if (_obj == null)
            {
                if (_containCount > 0)
                {
                    return true;
                }
                return false;
            }
            // A dropped item is refused when the value is 5 or more. For example, if slot 4 holds
            // a box the value is 5, and nothing more is accepted even if lower slots are empty.
            if (_containCount >= 5)
            {
                return false;
            }
            AttributeCom _attributeCom = _obj.GetComponent<AttributeCom>();
            if (_attributeCom == null)
            {
                Debug.LogError("游戏物体:" + _obj.name + "没有属性组件");
                return false;
            }
            IAttribute_ObjectType _objType  = _attributeCom.GetAttribute<IAttribute_ObjectType>();
            if (_objType == null)
            {
                Debug.LogError("游戏物体:" + _obj.name + "没有物体属性");
                return false;
            }
            
            // Accepted items depend on this holder's own type. The RouHe_JiPai holder takes
            // JiPaiToGuoFen only once its interaction progress reaches 1, or JiPai_GuoFen at any
            // progress, and the RouHe_JiLiu holder mirrors this with the JiLiu types. Every other
            // combination falls through to false.
            switch (attribute_ObjectType.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.RouHe_JiPai:
                    switch (_objType.ObjectType)
                    {
                        case IAttribute_ObjectType.ObjectTypeEnum.JiPaiToGuoFen:
                            // Progress is read by attribute name: a value of 0.99 is refused and
                            // 1.0 is accepted.
                            if (_attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress").Value >= 1)
                            {
                                return true;
                            }
                            return false;
                        case IAttribute_ObjectType.ObjectTypeEnum.JiPai_GuoFen:
                            return true;
                    }
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.RouHe_JiLiu:
                    switch (_objType.ObjectType)
                    {
                        case IAttribute_ObjectType.ObjectTypeEnum.JiLiuToGuoFen:
                            if (_attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress").Value >= 1)
                            {
                                return true;
                            }
                            return false;
                        case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_GuoFen:
                            return true;
                    }
                    break;
            }
            return false;
        }

        public void InteractionIng(GameObject _obj)
        {}

        public void EndInteraction(GameObject _obj)
        {}

        public void GainInteraction(GameObject _obj)
        {
            // Chooses the pool by the dropped item's type, not by this holder's type. Both JiPai
            // item types produce a JiPai box and both JiLiu types a JiLiu box. The sound plays
            // after the switch even when no case matched.
            var _objAttribute = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>();
            switch (_objAttribute.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiToGuoFen:
                    logic_ContainerMono.Container_RouHe_JiPai();
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiuToGuoFen:
                    logic_ContainerMono.Container_RouHe_JiLiu();
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_GuoFen:
                    logic_ContainerMono.Container_RouHe_JiPai();
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_GuoFen:
                    logic_ContainerMono.Container_RouHe_JiLiu();
                    break;
            }
            AudioSystem.PlayAudio(gainAudioClip, 0.5f);
        }
        public void LostInteraction(GameObject _obj)
        {}

        /// <summary>
        /// Sets the outline to the interaction or non-interaction colour, using the same
        /// CanInteraction check that governs drops.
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
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        #endregion
        
    }
}
