/*
 * Lets the player drag this object with the pointer and drop it into another container. On press,
 * the body jumps to the pointer, its collider is switched off and a ghost renderer is shown. While
 * the pointer moves, a 2D raycast finds the interaction logic of the object underneath, and
 * objectInInteraction tracks it so hover calls go only to the current target. Over a GuoFenHe
 * target, the pointer position is also pushed to that target on every move. On release, the
 * visuals reset and a drop onto one of four accepted types moves ownership from the old container
 * to the target, then recycles this object.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    public class Logic_Interaction_Object_JiLiuOrJiPaiToGuoFen : MonoBehaviour, ILogic_Interaction
    {
        /// <summary>
        /// Passed as the argument in every interaction call this script makes on other objects.
        /// </summary>
        [Header("组件")] [SerializeField] private GameObject mainObject;

        [SerializeField] private Transform bodyTransform;

        /// <summary>
        /// Turned off while dragging so the raycasts under the pointer do not return this object's
        /// own collider when it sits on gameLayerMask.
        /// </summary>
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private GameObject ghostRendererObj;

        [SerializeField] private MonoBehaviour objectRecycleMono;

        /// <summary>
        /// These fields are serialized as MonoBehaviour and cast to their interfaces in Awake; a
        /// component that lacks the interface leaves the field null.
        /// </summary>
        [Header("属性")] [SerializeField] private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField] private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;
        [SerializeField] private MonoBehaviour attribute_InteractionProgressMono;

        [Header("逻辑")] [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField] private MonoBehaviour logic_SortLayerHightMono;

        /// <summary>
        /// Restricts the press-move and release raycasts to these layers.
        /// </summary>
        [Header("私有")] [SerializeField] private LayerMask gameLayerMask;

        [Header("音频")] [SerializeField] private AudioClip takeAudioClip;

        [SerializeField] private AudioClip putAudioClip;

        private IObjectRecycleCom objectRecycleCom;

        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        private IAttribute_Float attribute_InteractionProgress;

        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;
        private ILogic_SortLayerHigh logic_SortLayerHigh;
        private Camera mainCamera;

        /// <summary>
        /// The target currently under the pointer during a drag. Keeping it lets each target get
        /// one InInteraction on entry and one OutInteraction on exit. It is cleared on release or
        /// when the pointer is over nothing.
        /// </summary>
        private ILogic_Interaction objectInInteraction;


        private void Awake()
        {
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;

            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;

            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_SortLayerHigh = logic_SortLayerHightMono as ILogic_SortLayerHigh;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        /// <summary>
        /// Cached here because the move and release handlers build their rays from this camera.
        /// </summary>
        private void Start()
        {
            mainCamera = Camera.main;
        }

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
            bodyTransform.transform.position = _touchInfo.worldPosition;

            colliderCom.gameObject.SetActive(false);
            ghostRendererObj.SetActive(true);

            logic_SortLayerHigh.HighLight();

            AudioSystem.PlayAudio(takeAudioClip, 0.5f);
        }

        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            bodyTransform.transform.position = _touchInfo.worldPosition;

            // Casts from the camera through the screen point for 200 units; hits.collider is null
            // when nothing on gameLayerMask is hit.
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

            // GetComponentInParent lets the hit collider sit on a child of the object that holds
            // the LogicCom.
            var target = hits.collider.GetComponentInParent<LogicCom>();
            var interaction = target.GetLogic<ILogic_Interaction>();

            // Moving from target A to B calls A.OutInteraction and then B.InInteraction; staying
            // over A makes no calls.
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


            // While over a GuoFenHe, every move writes the pointer world position into its
            // Attribute_PointPosition and calls InteractionIng, so the target is updated
            // continuously during the drag.
            var attributeCom = target.GetComponent<AttributeCom>();
            if (attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType ==
                IAttribute_ObjectType.ObjectTypeEnum.GuoFenHe)
            {
                attributeCom.GetAttribute<IAttribute_Vector3>("Attribute_PointPosition").Value =
                    _touchInfo.worldPosition;
                interaction.InteractionIng(mainObject);
            }
        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            AudioSystem.PlayAudio(putAudioClip, 0.5f);

            // Returns the body to its parent's origin after it followed the pointer in world
            // space.
            bodyTransform.transform.localPosition = Vector3.zero;
            colliderCom.gameObject.SetActive(true);
            ghostRendererObj.SetActive(false);

            logic_SortLayerHigh.ResetDefault();

            // The hover target is released before the drop check, so its outline is reset even
            // when the drop fails.
            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }

            var ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            var hits = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);

            if (hits.collider == null) return;

            var attributeCom = hits.collider.GetComponentInParent<AttributeCom>();

            // Only these four types accept a drop; any other type returns and leaves the object
            // with its current container.
            switch (attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.RouHe_JiPai:
                case IAttribute_ObjectType.ObjectTypeEnum.RouHe_JiLiu:
                case IAttribute_ObjectType.ObjectTypeEnum.YouGuo:
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiGe:
                    break;
                default:
                    return;
            }


            var interaction = attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
            // Order matters: the current container (attribute_ContainerParent.Value) gives the
            // object up, the target takes it, and only then is this object recycled.
            if (interaction.CanInteraction(mainObject))
            {
                attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>()
                    .LostInteraction(mainObject);
                interaction.GainInteraction(mainObject);
                objectRecycleCom.Recycle();
            }
        }

        public bool CanInteraction(GameObject _obj)
        {
            return true;
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        public void EndInteraction(GameObject _obj)
        {
        }

        /// <summary>
        /// Records the object dropped here and copies its type, which it reads from an AttributeCom
        /// on that object itself, not on a parent.
        /// </summary>
        public void GainInteraction(GameObject _obj)
        {
            var attributeCom = _obj.GetComponent<AttributeCom>();

            attribute_ContainerParent_ObjectType.ObjectType =
                attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType;
            attribute_ContainerParent.Value = _obj;
        }

        public void LostInteraction(GameObject _obj)
        {
        }

        /// <summary>
        /// Shown while another dragged object hovers over this one.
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
