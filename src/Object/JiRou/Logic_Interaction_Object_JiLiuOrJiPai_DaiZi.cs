/*
 * Gives this object the same drag-and-drop behaviour, but with three renderers. On press, the main
 * renderer hides, and a ghost and a take renderer appear, with the take renderer following the
 * pointer. While the pointer moves, a raycast tracks the target underneath for hover outlines
 * only. On release, the renderers are restored and a drop onto a JiPaiGe or Role target moves
 * ownership from the old container to the target before this object is recycled. As a target it
 * accepts any object but stores nothing on GainInteraction.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    public class Logic_Interaction_Object_JiLiuOrJiPai_DaiZi : MonoBehaviour, ILogic_Interaction
    {
        [Header("组件")] [SerializeField] private GameObject mainObject;

        /// <summary>
        /// The main renderer is hidden and the ghost renderer shown during a drag; the take
        /// renderer is the part that follows the pointer.
        /// </summary>
        [SerializeField] private Transform mainRendererTransform;
        [SerializeField] private Transform ghostRendererTransform;

        [SerializeField] private Transform takeRendererTransform;

        /// <summary>
        /// Disabled during a drag so the raycasts do not hit this object's own collider when it is
        /// on gameLayerMask.
        /// </summary>
        [SerializeField] private Collider2D colliderCom;

        [SerializeField] private MonoBehaviour objectRecycleMono;

        [Header("属性")] [SerializeField] private MonoBehaviour attribute_ContainerParentMono;

        [Header("逻辑")] [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;

        [Header("私有")] [SerializeField] private LayerMask gameLayerMask;

        [Header("音效")] [SerializeField] private AudioClip takeAudioClip;

        [SerializeField] private AudioClip putAudioClip;

        /// <summary>
        /// One clip is picked at random when the object is dropped on a Role.
        /// </summary>
        [SerializeField] private AudioClip[] eatAudioClips;

        private IObjectRecycleCom objectRecycleCom;

        private IAttribute_GameObject attribute_ContainerParent;

        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;

        private Camera mainCamera;
        /// <summary>
        /// The target currently under the pointer, so OutInteraction and InInteraction fire only
        /// when the target changes. It is cleared on release or when the pointer is over nothing.
        /// </summary>
        private ILogic_Interaction objectInInteraction;


        private void Awake()
        {
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;

            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;

            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        /// <summary>
        /// The camera is cached for the rays built in the move and release handlers.
        /// </summary>
        private void Start()
        {
            mainCamera = Camera.main;
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            AudioSystem.PlayAudio(takeAudioClip, 0.5f);

            mainRendererTransform.gameObject.SetActive(false);
            ghostRendererTransform.gameObject.SetActive(true);
            takeRendererTransform.gameObject.SetActive(true);

            // Placed at the pointer immediately so the shown take renderer does not flash at its
            // rest position.
            takeRendererTransform.position = _touchInfo.worldPosition;
            colliderCom.gameObject.SetActive(false);
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            takeRendererTransform.position = _touchInfo.worldPosition;

            var ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            var hits = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);

            if (hits.collider == null)
            {
                if (objectInInteraction != null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }

                return;
            }

            // Unlike the GuoFenHe-aware variant, moving here only updates hover outlines; no point
            // position is sent to the target.
            var interaction = hits.collider.GetComponentInParent<LogicCom>().GetLogic<ILogic_Interaction>();

            if (objectInInteraction != null)
            {
                if (objectInInteraction != interaction)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = interaction;
                    objectInInteraction.InInteraction(mainObject);
                }
            }
            else
            {
                objectInInteraction = interaction;
                objectInInteraction.InInteraction(mainObject);
            }
        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            AudioSystem.PlayAudio(putAudioClip, 0.5f);

            mainRendererTransform.gameObject.SetActive(true);
            ghostRendererTransform.gameObject.SetActive(false);
            takeRendererTransform.gameObject.SetActive(false);

            // Resets the take renderer to its parent's origin so the next drag starts from a known
            // place.
            takeRendererTransform.localPosition = Vector3.zero;
            colliderCom.gameObject.SetActive(true);

            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }

            var ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            var hits = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);

            if (hits.collider == null) return;

            var attributeCom = hits.collider.GetComponentInParent<AttributeCom>();
            // JiPaiGe and Role accept a drop; any other type, or a miss, leaves the object in its
            // container.
            switch (attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiGe:
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.Role:
                    // Random.Range with int bounds excludes the upper bound, so three clips give
                    // index 0, 1 or 2. The sound plays before CanInteraction is checked, so it is
                    // heard even if the drop is refused.
                    AudioSystem.PlayAudio(eatAudioClips[UnityEngine.Random.Range(0, eatAudioClips.Length)], 0.5f);
                    break;
                default:
                    return;
            }


            var interaction = attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
            // The old container loses the object before the target gains it, and the object is
            // recycled last.
            if (interaction.CanInteraction(mainObject))
            {
                attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>()
                    .LostInteraction(mainObject);
                interaction.GainInteraction(mainObject);
                objectRecycleCom.Recycle();
            }
        }


        /// <summary>
        /// Accepts every object dropped on it.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            return true;
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        public void GainInteraction(GameObject _obj)
        {
        }

        public void LostInteraction(GameObject _obj)
        {
        }

        /// <summary>
        /// Shown while another dragged object hovers over this one; OutInteraction restores the
        /// default outline.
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
