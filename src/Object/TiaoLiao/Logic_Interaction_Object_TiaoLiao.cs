/*
 * Drag-and-drop for the seasoning container. Pressing with stock lifts a dragged copy. Moving
 * makes it follow the pointer and tells whatever lies under it that it is being hovered. Releasing
 * restores the container and, if the drop hits a brush-type object that accepts it, spawns the
 * seasoning effect and spends one use of stock. canTake links the three handlers, so move and up
 * do nothing after a press that was refused. As a drop target itself, the container always
 * refuses: CanInteraction returns false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MelriRo.Logic.Logic;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Attribute;

namespace MelriRo.Object.TiaoLiao
{
    public class Logic_Interaction_Object_TiaoLiao :MonoBehaviour,ILogic_Interaction
    {
        //组件
        [Header("组件")]
        [SerializeField]
        private GameObject mainObject;
        [SerializeField]
        private Transform mainRendererTransform;
        [SerializeField]
        private Transform ghostRendererTransform;
        [SerializeField]
        private Transform takeRendererTransform;
        [SerializeField]
        private Collider2D colliderCom;
        [SerializeField]
        private GameObject shadowRendererObj;
        [SerializeField]
        private Animator animatorCom;
        [SerializeField]
        private ObjectPoolManager effect_TiaoLiaoPool;
        
        //属性
        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_StockCountMono;
        [SerializeField]
        private MonoBehaviour attribute_UseExpenseMono;
        //逻辑
        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour logic_InputDetectionMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField]
        private MonoBehaviour logic_SortLayerHightMono;
        [SerializeField]
        private Logic_Container_Object_TiaoLiao logic_ContainerMono;
        
        //私有
        [Header("私有")]
        [SerializeField]
        private LayerMask gameLayerMask;
        
        //音效
        [Header("音效")]
        [SerializeField]
        private AudioClip takeAudioClip;
        [SerializeField]
        private AudioClip putAudioClip;
        [SerializeField]
        private AudioClip unTakeAudioClip;
        

        private IAttribute_Float attribute_StockCount;
        private IAttribute_Float attribute_UseExpense;
        
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;
        private ILogic_SortLayerHigh logic_SortLayerHigh;

        private Camera mainCamera;

        /// <summary>
        /// The object currently under the drag. It is sent InInteraction on entry and
        /// OutInteraction when the pointer leaves it or the drag ends.
        /// </summary>
        private ILogic_Interaction objectInInteraction;

        /// <summary>
        /// Set only by OnMouseButtonDown: true when stock was available, false when the press was
        /// refused.
        /// </summary>
        private bool canTake;
        private void Awake()
        {
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
            attribute_UseExpense = attribute_UseExpenseMono as IAttribute_Float;
            
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_SortLayerHigh = logic_SortLayerHightMono as ILogic_SortLayerHigh;
            
            // Handlers are added once in Awake and never removed.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            // Cached in Start. Both raycasting handlers build their rays from this camera.
            mainCamera = Camera.main;
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            // An empty container is outlined with the non-interaction colour, telling the player
            // it cannot be picked up.
            if (attribute_StockCount.Value <= 0)
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
            }
            else
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
            }
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // The container clamps near-empty stock to exactly 0, so this check and its 0.001
            // margin agree once it has redrawn.
            if (attribute_StockCount.Value <= 0.00)
            {
                animatorCom.Play("UnInteraction");
                canTake = false;
                AudioSystem.PlayAudio(unTakeAudioClip, 0.5f);
                return;
            }
            canTake = true;
            // While dragging, the resting sprite is replaced by a ghost in place and a take sprite
            // at the pointer.
            mainRendererTransform.gameObject.SetActive(false);
            ghostRendererTransform.gameObject.SetActive(true);
            takeRendererTransform.gameObject.SetActive(true);
            takeRendererTransform.position = _touchInfo.worldPosition;
            // Switching off the container's own collider and shadow for the drag keeps the drag
            // raycasts from reporting the container itself.
            colliderCom.gameObject.SetActive(false);
            shadowRendererObj.SetActive(false);
            // HighLight raises the sort layer for the drag; OnMouseButtonUp undoes it with
            // ResetDefault.
            logic_SortLayerHigh.HighLight();
            AudioSystem.PlayAudio(takeAudioClip, 0.5f);
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            if (!canTake)
            {
                return;
            }
            takeRendererTransform.transform.position = _touchInfo.worldPosition;
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            // The 2D raycast starts at the ray origin, runs up to 200 units and only considers
            // layers in gameLayerMask.
            RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            // Nothing under the pointer: the previous hover target, if any, is told the drag has
            // left it.
            if (hitInfo.collider== null)
            {
                if (objectInInteraction != null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
                return;
            }
            // Every collider in gameLayerMask needs a LogicCom in its parents that returns an
            // ILogic_Interaction. This line dereferences both without a check.
            ILogic_Interaction _objectInInteraction = hitInfo.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();
            // When the target changes, the old one gets OutInteraction before the new one gets
            // InInteraction. Staying over the same target sends nothing.
            if (objectInInteraction != null)
            {
                if (objectInInteraction != _objectInInteraction)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = _objectInInteraction;
                    objectInInteraction.InInteraction(mainObject);
                }
            }
            else
            {
                objectInInteraction = _objectInInteraction;
                objectInInteraction.InInteraction(mainObject);
            }
        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            if (!canTake)
            {
                return;
            }
            // The visual reset below runs on every release, whether or not the drop lands on
            // anything.
            AudioSystem.PlayAudio(putAudioClip, 0.5f);
            mainRendererTransform.gameObject.SetActive(true);
            ghostRendererTransform.gameObject.SetActive(false);
            // The take sprite goes back to its local origin, so the next drag starts from a known
            // place.
            takeRendererTransform.localPosition = Vector3.zero;
            takeRendererTransform.gameObject.SetActive(false);
            colliderCom.gameObject.SetActive(true);
            shadowRendererObj.SetActive(true);
            logic_SortLayerHigh.ResetDefault();
            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }
            // With no stock, the drop ends here after the visuals are restored.
            if (attribute_StockCount.Value <= 0.00)
            {
                return;
            }
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            if (hitInfo.collider == null)
            {
                return;
            }
            // The hit object needs an AttributeCom in its parents with an IAttribute_ObjectType;
            // only the two brush types go on.
            AttributeCom _attributeCom = hitInfo.collider.GetComponentInParent<AttributeCom>();
            var _objectType = _attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType;
            if (_objectType != IAttribute_ObjectType.ObjectTypeEnum.JiLiu_ShuaJiang &&
                _objectType != IAttribute_ObjectType.ObjectTypeEnum.JiPai_ShuaJiang)
            {
                return;
            }
            ILogic_Interaction _logic_Interaction = _attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
            // The target decides whether it accepts the container.
            if (_logic_Interaction.CanInteraction(mainObject))
            {
                _logic_Interaction.InteractionIng(mainObject);
                GameObject effect = effect_TiaoLiaoPool.GetFreeObject;
                // The effect receives the stock before UseContainer lowers it, so it starts at the
                // old level. For example, stock 0.9 with cost 0.3: the effect starts at 0.9 and
                // steps down to 0.6, while the container drops straight to 0.6.
                effect.GetComponent<Effect_Object_TiaoLiaoMono>().SetStock(attribute_StockCount.Value, attribute_UseExpense.Value);
                effect.transform.position = _attributeCom.transform.position;
                // Position is set before activation, so the effect's OnEnable animation and sound
                // start at the target.
                effect.SetActive(true);
                logic_ContainerMono.UseContainer();
            }
        }

        public bool CanInteraction(GameObject _obj)
        {
            return false;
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
        /// Something dragged over this container is outlined with the non-interaction colour;
        /// OutInteraction restores the default.
        /// </summary>
        public void InInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
    }
}
