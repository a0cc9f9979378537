/*
 * Drives dragging a brush out of the box onto other objects. Awake subscribes to the input events.
 * Hover tints both outlines, and a press with stock left detaches a take brush that follows the
 * pointer. While dragging, a raycast under the pointer keeps one hovered target and tells it
 * InInteraction or OutInteraction as the pointer crosses objects. On release the brush is
 * restored, and if the target is a ShuaJiang type that accepts the box, the interaction is
 * applied, an effect is spawned and the container is used. canTake links the press to the move and
 * release handlers. As a target itself, the box never accepts interaction and only recolours.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.JiangHe {
    /// <summary>
    /// 酱盒的交互
    /// </summary>
    public class Logic_Interaction_Object_JiangHe : MonoBehaviour, ILogic_Interaction {
        [Header("组件")]
        [SerializeField]
        private GameObject mainObject;
        [SerializeField]
        private Transform mainShuaZiTransform;
        [SerializeField]
        private Transform ghostShuaZiTransform;
        [SerializeField]
        private Transform takeShuaZiTransform;
        [SerializeField]
        private Transform takeShuaZiParentTransform;
        [SerializeField]
        private Collider2D colliderCom;
        [SerializeField]
        private ObjectPoolManager effect_TiaoLiaoPool;
        [SerializeField]
        private Animator animatorCom;

        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_StockCountMono;
        [SerializeField]
        private MonoBehaviour attribute_UseExpenseMono;

        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour logic_InputDetectionMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutline_JiangHeMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutline_JiangShuaMono;
        [SerializeField]
        private MonoBehaviour logic_SortLayerHightMono;
        /// <summary>
        /// Called after a successful application to deduct one use of stock.
        /// </summary>
        [SerializeField]
        private Logic_Container_Object_JiangHe logic_ContainerMono;

        [Header("私有")]
        [SerializeField]
        private LayerMask gameLayerMask;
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
        private ILogic_RendererOutline logic_RendererOutline_JiangHe;
        private ILogic_RendererOutline logic_RendererOutline_JiangShua;
        private ILogic_SortLayerHigh logic_SortLayerHigh;

        private Camera mainCamera;

        /// <summary>
        /// The target currently under the dragged brush. Holding it ensures OutInteraction is sent
        /// once when the pointer leaves it or the brush is released.
        /// </summary>
        private ILogic_Interaction objectInInteraction;
        /// <summary>
        /// Set only by a press with stock left. Move and release do nothing while it is false, so
        /// pressing an empty box never picks up the brush.
        /// </summary>
        private bool canTake;

        private void Awake() {
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
            attribute_UseExpense = attribute_UseExpenseMono as IAttribute_Float;

            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline_JiangHe = logic_RendererOutline_JiangHeMono as ILogic_RendererOutline;
            logic_RendererOutline_JiangShua = logic_RendererOutline_JiangShuaMono as ILogic_RendererOutline;
            logic_SortLayerHigh = logic_SortLayerHightMono as ILogic_SortLayerHigh;

            // Handlers for down, move, up, in and out are all attached here. mainCamera, which the
            // move and up handlers use, is set later in Start.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;

        }

        private void Start() {
            // Cached for turning screen positions into rays during the drag.
            mainCamera = Camera.main;
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo) {
            logic_RendererOutline_JiangHe.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
            logic_RendererOutline_JiangShua.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        private void OnMouseIn(InputManager.TouchInfo _touchInfo) {
            // An empty box shows the UnInteraction colour on hover instead of the hover colour.
            if (attribute_StockCount.Value <= 0f) {
                logic_RendererOutline_JiangHe.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
                logic_RendererOutline_JiangShua.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
                return;
            }

            logic_RendererOutline_JiangHe.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
            logic_RendererOutline_JiangShua.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo) {
            if (attribute_StockCount.Value <= 0f) {
                // On an empty box a press only plays the UnInteraction animation and sound, and
                // clears canTake.
                animatorCom.Play("UnInteraction");
                canTake = false;
                AudioSystem.PlayAudio(unTakeAudioClip, 0.5f);
                return;
            }
            canTake = true;
            // The main brush is hidden and the ghost shown in its place, while the take brush
            // becomes the one that follows the pointer.
            mainShuaZiTransform.gameObject.SetActive(false);
            ghostShuaZiTransform.gameObject.SetActive(true);
            takeShuaZiTransform.gameObject.SetActive(true);
            // Detaching the take brush lets its world position follow the pointer without being
            // affected by the box's transform.
            takeShuaZiTransform.SetParent(null);
            takeShuaZiTransform.position = _touchInfo.worldPosition;
            // Turning off the box's own collider during the drag stops the drag raycasts from
            // hitting the box itself.
            colliderCom.gameObject.SetActive(false);
            // Raises the sort layer during the drag. ResetDefault on release undoes it.
            logic_SortLayerHigh.HighLight();
            AudioSystem.PlayAudio(takeAudioClip, 0.5f);
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo) {
            if (!canTake) { return; }
            takeShuaZiTransform.transform.position = _touchInfo.worldPosition;

            // Casts from the camera through the pointer, up to 200 units, against gameLayerMask
            // only.
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 200f, gameLayerMask);
            // Over empty space, any previous target gets OutInteraction and is forgotten.
            if (hit2D.collider == null) {
                if (objectInInteraction != null) {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
                return;
            }

            ILogic_Interaction _logicInteraction = hit2D.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();
            // Moving from target A to B sends A.OutInteraction and then B.InInteraction. Staying
            // over the same target sends nothing, so each target gets one In and one Out per
            // visit.
            if (objectInInteraction != null) {
                if (objectInInteraction != _logicInteraction) {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = _logicInteraction;
                    objectInInteraction.InInteraction(mainObject);
                    return;
                }
            } else {
                objectInInteraction = _logicInteraction;
                objectInInteraction.InInteraction(mainObject);
            }
        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo) {
            if (!canTake) { return; }
            AudioSystem.PlayAudio(putAudioClip, 0.5f);
            mainShuaZiTransform.gameObject.SetActive(true);
            ghostShuaZiTransform.gameObject.SetActive(false);
            // With worldPositionStays true the brush keeps its world position when reparented.
            // Setting localPosition to zero then snaps it back onto its parent.
            takeShuaZiTransform.SetParent(takeShuaZiParentTransform,true);
            takeShuaZiTransform.localPosition = Vector3.zero;
            takeShuaZiTransform.gameObject.SetActive(false);
            colliderCom.gameObject.SetActive(true);
            logic_SortLayerHigh.ResetDefault();

            // Release always ends the hover on the last target before the drop is checked.
            if (objectInInteraction != null) {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }

            // Stock is checked again at drop time, and an empty box applies nothing.
            if (attribute_StockCount.Value <= 0f) { return; }
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 200f, gameLayerMask);
            if (hit2D.collider == null) { return; }
            AttributeCom _attributeCom = hit2D.collider.GetComponentInParent<AttributeCom>();
            ILogic_Interaction _logic_Interaction;
            // Only JiLiu_ShuaJiang and JiPai_ShuaJiang targets can take a drop. Every other type
            // is ignored and no stock is used.
            switch (_attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType) {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_ShuaJiang:
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_ShuaJiang:
                    _logic_Interaction = _attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    // The target decides through CanInteraction. Only on true is InteractionIng
                    // applied, the effect placed at the target and one use deducted.
                    if (_logic_Interaction.CanInteraction(mainObject)) {
                        _logic_Interaction.InteractionIng(mainObject);
                        GameObject _effect = effect_TiaoLiaoPool.GetFreeObject;
                        _effect.transform.position = _attributeCom.transform.position;
                        _effect.SetActive(true);
                        logic_ContainerMono.UseContainer();
                    }
                    break;
            }
        }


        /// <summary>
        /// 是否可以交互
        /// </summary>
        public bool CanInteraction(GameObject _obj) { return false; }

        /// <summary>
        /// 交互中
        /// </summary>
        public void InteractionIng(GameObject _obj) { }

        /// <summary>
        /// 交互结束
        /// </summary>
        public void EndInteraction(GameObject _obj) { }

        /// <summary>
        /// 获取交互
        /// </summary>
        public void GainInteraction(GameObject _obj) { }

        /// <summary>
        /// 失去交互
        /// </summary>
        public void LostInteraction(GameObject _obj) { }

        /// <summary>
        /// 进入交互
        /// </summary>
        public void InInteraction(GameObject _obj) {
            // Shown when another dragged object hovers this box, signalling that it cannot accept
            // the drop.
            logic_RendererOutline_JiangHe.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
            logic_RendererOutline_JiangShua.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }

        /// <summary>
        /// 离开交互
        /// </summary>
        /// <param name="_obj"></param>
        public void OutInteraction(GameObject _obj) {
            // Restores the default outline when that dragged object leaves or is released.
            logic_RendererOutline_JiangHe.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
            logic_RendererOutline_JiangShua.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

    }
}
