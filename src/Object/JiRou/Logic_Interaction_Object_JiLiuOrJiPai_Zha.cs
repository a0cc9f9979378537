/*
 * Implements a draggable item in Unity that can be moved from one holder to another and advanced
 * through cooking stages while it sits in a holder. Awake resolves the serialized MonoBehaviour
 * fields into interfaces and subscribes to input events. Start caches the main camera, which the
 * pointer handlers need for raycasts. Pressing lifts an outside copy of the body to follow the
 * pointer, and moving raycasts to outline whichever interaction logic lies under it. Releasing
 * puts everything back and may hand the item to a ShuaJiangPan or JiPaiGe that accepts it. As an
 * ILogic_Interaction itself, the item advances its progress on each InteractionIng call, moving
 * its object type from Zha to Perfect and then to Destroy.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using System;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    public class Logic_Interaction_Object_JiLiuOrJiPai_Zha : MonoBehaviour, ILogic_Interaction
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        [SerializeField] private Transform bodyTransform;
        [SerializeField] private Transform body_OutSideTransform;
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private GameObject ghostRendererObj;
        /// <summary>
        /// Kept as a MonoBehaviour so the Inspector can hold it. Awake casts it to
        /// IObjectRecycleCom; a component that does not implement the interface leaves the
        /// interface field null.
        /// </summary>
        [SerializeField] private MonoBehaviour objectRecycleMono;
        IObjectRecycleCom objectRecycleCom;
        
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField] private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;
        [SerializeField] private MonoBehaviour attribute_InteractionProgressMono;
        [SerializeField] private MonoBehaviour attribute_ObjectTypeMono;
        /// <summary>
        /// Holds the GameObject that currently contains this item. On a successful drop, this
        /// holder is told it lost the item.
        /// </summary>
        IAttribute_GameObject attribute_ContainerParent;
        IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        /// <summary>
        /// Accumulates toward 1; reaching 1 advances the object type one stage.
        /// </summary>
        IAttribute_Float attribute_InteractionProgress;
        IAttribute_ObjectType attribute_ObjectType;

        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineOutSideMono;
        [SerializeField] private MonoBehaviour logic_SortLayerHightMono;
        /// <summary>
        /// These four objects carry the colour-change logic for each stage. Promotion switches
        /// them: Zha ones off and Perfect ones on, then all off at Destroy.
        /// </summary>
        [SerializeField] private GameObject logic_SpriteRenderer_ChangeColor_ZhaObj;
        [SerializeField] private GameObject logic_SpriteRenderer_ChangeColor_ZhaOutSideObj;
        [SerializeField] private GameObject logic_SpriteRenderer_ChangeColor_Zha_PerfectObj;
        [SerializeField] private GameObject logic_SpriteRenderer_ChangeColor_Zha_PerfectOutSideObj;
        [Header("私有")]
        [SerializeField] private LayerMask gameLayerMask;
        [SerializeField] private Texture2D jiPai_Zha_PerfectMainTex;
        [SerializeField] private Texture2D jiLiu_Zha_PerfectMainTex;
        [SerializeField] private Texture2D outlineTex;
        [SerializeField] private Texture2D noneOutlineTex;
        ILogic_InputDetection logic_InputDetection;
        ILogic_RendererOutline logic_RendererOutline;
        ILogic_RendererOutline logic_RendererOutlineOutSide;
        ILogic_SortLayerHigh logic_SortLayerHigh;
        Camera mainCamera;
        /// <summary>
        /// The interaction logic hovered during the current drag, or null. Keeping it lets only one
        /// target be outlined at a time.
        /// </summary>
        ILogic_Interaction objectInInteraction;
        /// <summary>
        /// True between press and release. InteractionIng returns early while it is set, so
        /// progress stops while the item is being dragged.
        /// </summary>
        bool isTake;

        [Header("音效")]
        [SerializeField] private AudioClip takeAudioClip;
        [SerializeField] private AudioClip putAudioClip;

        private void Awake()
        {
            // The `as` casts give null for components lacking the interface. A null
            // logic_InputDetection makes the subscriptions below throw NullReferenceException.
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;

            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;
            attribute_ObjectType = attribute_ObjectTypeMono as IAttribute_ObjectType;

            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_RendererOutlineOutSide = logic_RendererOutlineOutSideMono as ILogic_RendererOutline;
            logic_SortLayerHigh = logic_SortLayerHightMono as ILogic_SortLayerHigh;

            // Handlers are attached once here, so input events reach this item from creation on.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonMove += OnMouseButtonMove;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;

            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }
        void Start()
        {
            // OnMouseButtonMove and OnMouseButtonUp both use this camera for ScreenPointToRay.
            mainCamera = Camera.main;
        }
        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            // Clears the hover outline set by OnMouseIn.
            logic_RendererOutline.SetOutlineTex(noneOutlineTex);
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineTex(outlineTex);
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }
        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            isTake = true;

            // Detaching to the scene root lets the outside body follow the pointer in world space,
            // independent of mainObject.
            body_OutSideTransform.SetParent(null);
            body_OutSideTransform.gameObject.SetActive(true);
            body_OutSideTransform.position = _touchInfo.worldPosition;

            // Disabling the collider's object removes this item's own collider from the raycasts
            // made while dragging and on release.
            bodyTransform.gameObject.SetActive(false);
            colliderCom.gameObject.SetActive(false);
            ghostRendererObj.SetActive(true);
            // Raises the drawing order while dragging; OnMouseButtonUp calls ResetDefault to undo
            // it.
            logic_SortLayerHigh.HighLight();
            AudioSystem.PlayAudio(takeAudioClip,0.5f);
        }
        private void OnMouseButtonMove(InputManager.TouchInfo _touchInfo)
        {
            body_OutSideTransform.position = _touchInfo.worldPosition;

            // 射线信息
            var ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            // Takes the first collider on the masked layers within 200 units along the camera ray.
            var rayInfo = Physics2D.Raycast(ray.origin, ray.direction, 200.0f, gameLayerMask);
            // Nothing under the pointer, so end any current hover and stop.
            if (rayInfo.collider == null)
            {
                if(objectInInteraction != null)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = null;
                }
                return;
            }
            // The nearest LogicCom in the hit collider's parents supplies the target's interaction
            // logic.
            var logicCom = rayInfo.collider.GetComponentInParent<LogicCom>();
            var interactionLogic = logicCom.GetLogic<ILogic_Interaction>();
            // Staying over the same target does nothing, so InInteraction is not resent every
            // move. Switching calls OutInteraction on the old target before InInteraction on the
            // new one.
            if (objectInInteraction != null)
            {
                if (objectInInteraction != interactionLogic)
                {
                    objectInInteraction.OutInteraction(mainObject);
                    objectInInteraction = interactionLogic;
                    objectInInteraction.InInteraction(mainObject);
                }
            }
            else
            {
                objectInInteraction = interactionLogic;
                objectInInteraction.InInteraction(mainObject);
            }
        }
        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {
            AudioSystem.PlayAudio(putAudioClip, 0.5f);
            isTake = false;

            // Passing false with a zero local position puts the outside body back exactly on
            // mainObject before hiding it.
            body_OutSideTransform.SetParent(mainObject.transform, false);
            body_OutSideTransform.localPosition = Vector3.zero;
            body_OutSideTransform.gameObject.SetActive(false);

            bodyTransform.gameObject.SetActive(true);
            bodyTransform.localPosition = Vector3.zero;
            colliderCom.gameObject.SetActive(true);

            ghostRendererObj.SetActive(false);

            logic_SortLayerHigh.ResetDefault();

            // Ends the hover before the drop is resolved, so the target's outline is reset in
            // every case.
            if (objectInInteraction != null)
            {
                objectInInteraction.OutInteraction(mainObject);
                objectInInteraction = null;
            }

            // 射线信息
            var ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            var rayInfo = Physics2D.Raycast(ray.origin, ray.direction, 200.0f, gameLayerMask);
            if (rayInfo.collider == null)
            {
                return;
            }
            // The drop target is identified by the object type from the AttributeCom in the hit
            // collider's parents.
            var attributeCom = rayInfo.collider.GetComponentInParent<AttributeCom>();
            var objectType = attributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType;

            // Only these two types accept drops. Anything else leaves the item restored in its old
            // place.
            switch (objectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.ShuaJiangPan:
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiGe:
                    // GetComponent is called on the AttributeCom's own GameObject, so the target's
                    // LogicCom must sit on that same object.
                    var logicInteraction = attributeCom.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    if (logicInteraction.CanInteraction(mainObject))
                    {
                        // The old holder is notified first, then the new target gains mainObject,
                        // and only then is this instance recycled.
                        attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                        logicInteraction.GainInteraction(mainObject);
                        objectRecycleCom.Recycle();
                    }
                    break;
            }
        }
        #region 交互逻辑
        /// <summary>
        /// Any object may interact with this item.
        /// </summary>
        public bool CanInteraction(GameObject _obj)
        {
            return true;
        }
        /// <summary>
        /// Called repeatedly by a holder. Because the step is scaled by Time.deltaTime, progress
        /// grows per second rather than per call.
        /// </summary>
        public void InteractionIng(GameObject _obj)
        {
            if (isTake)
            {
                return;
            }
            // Speeds are read by attribute name from the interacting object. The Perfect stages
            // use the "2" attributes.
            var attributeCom = _obj.GetComponent<AttributeCom>();
            float addProgressSpeed;
            IAttribute_Float interactionSpeed;
            IAttribute_Float interactionSpeedAdd;
            // Types not listed, such as the Destroy types, add no progress.
            switch (attribute_ObjectType.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha:
                    interactionSpeed = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionSpeed");
                    interactionSpeedAdd = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionSpeedAdd");
                    // The step rate is 1/(speed+add) per second. For example, a speed of 3 with an
                    // add of 1 gives 0.25 per second, which reaches 1 in 4 seconds. A sum of zero
                    // gives an infinite step under float division.
                    addProgressSpeed = 1.0f / (interactionSpeed.Value + interactionSpeedAdd.Value);
                    attribute_InteractionProgress.Value = attribute_InteractionProgress.Value + addProgressSpeed * Time.deltaTime;
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha:
                    interactionSpeed = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionSpeed");
                    interactionSpeedAdd = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionSpeedAdd");
                    addProgressSpeed = 1.0f / (interactionSpeed.Value + interactionSpeedAdd.Value);
                    attribute_InteractionProgress.Value = attribute_InteractionProgress.Value + addProgressSpeed * Time.deltaTime;
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha_Perfect:
                    interactionSpeed = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionSpeed2");
                    interactionSpeedAdd = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionSpeed2Add");
                    addProgressSpeed = 1.0f / (interactionSpeed.Value + interactionSpeedAdd.Value);
                    // The Perfect stage grows at half rate. For example, a speed of 4 with an add
                    // of 0 gives 0.125 per second, which takes 8 seconds.
                    attribute_InteractionProgress.Value = attribute_InteractionProgress.Value + addProgressSpeed * Time.deltaTime / 2.0f;
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha_Perfect:
                    interactionSpeed = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionSpeed2");
                    interactionSpeedAdd = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionSpeed2Add");
                    addProgressSpeed = 1.0f / (interactionSpeed.Value + interactionSpeedAdd.Value);
                    attribute_InteractionProgress.Value = attribute_InteractionProgress.Value + addProgressSpeed * Time.deltaTime / 2.0f;
                    break;
            }

            // Reaching 1 promotes the item by exactly one stage per call, even if the progress is
            // well above 1.
            if (attribute_InteractionProgress.Value >= 1)
            {
                switch (attribute_ObjectType.ObjectType)
                {
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha:
                        attribute_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha_Perfect;
                        // Subtracting 1 keeps the overshoot. For example, 1.03 becomes 0.03, which
                        // counts toward the Perfect stage.
                        attribute_InteractionProgress.Value = attribute_InteractionProgress.Value - 1;

                        // Both the in-place renderer and the dragged outside renderer get the
                        // Perfect texture, so they stay alike.
                        logic_RendererOutline.SetMainTex(jiLiu_Zha_PerfectMainTex);
                        logic_RendererOutlineOutSide.SetMainTex(jiLiu_Zha_PerfectMainTex);

                        logic_SpriteRenderer_ChangeColor_ZhaObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_ZhaOutSideObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_Zha_PerfectObj.SetActive(true);
                        logic_SpriteRenderer_ChangeColor_Zha_PerfectOutSideObj.SetActive(true);

                        break;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha:
                        attribute_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha_Perfect;

                        logic_RendererOutline.SetMainTex(jiPai_Zha_PerfectMainTex);
                        logic_RendererOutlineOutSide.SetMainTex(jiPai_Zha_PerfectMainTex);

                        attribute_InteractionProgress.Value = attribute_InteractionProgress.Value - 1;

                        logic_SpriteRenderer_ChangeColor_ZhaObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_ZhaOutSideObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_Zha_PerfectObj.SetActive(true);
                        logic_SpriteRenderer_ChangeColor_Zha_PerfectOutSideObj.SetActive(true);

                        break;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha_Perfect:
                        // Perfect moves to Destroy with progress reset to 0 and the overshoot
                        // dropped. With all colour objects off, further InteractionIng calls add
                        // nothing.
                        attribute_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha_Destroy;
                        attribute_InteractionProgress.Value = 0;

                        logic_SpriteRenderer_ChangeColor_ZhaObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_ZhaOutSideObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_Zha_PerfectObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_Zha_PerfectOutSideObj.SetActive(false);

                        break;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha_Perfect:
                        attribute_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha_Destroy;
                        attribute_InteractionProgress.Value = 0;

                        logic_SpriteRenderer_ChangeColor_ZhaObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_ZhaOutSideObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_Zha_PerfectObj.SetActive(false);
                        logic_SpriteRenderer_ChangeColor_Zha_PerfectOutSideObj.SetActive(false);

                        break;
                }
            }
        }
        /// <summary>
        /// Records the new holder and copies its object type into this item's attributes.
        /// OnMouseButtonUp later reads this holder to send LostInteraction.
        /// </summary>
        public void GainInteraction(GameObject _obj)
        {
            var containerParentAttributeCom = _obj.GetComponent<AttributeCom>();
            attribute_ContainerParent_ObjectType.ObjectType = containerParentAttributeCom.GetAttribute<IAttribute_ObjectType>().ObjectType;
            attribute_ContainerParent.Value = _obj;
        }
        public void LostInteraction(GameObject _obj)
        {
        }
        /// <summary>
        /// Shown while another dragged item hovers over this one. OutInteraction restores the same
        /// default as OnMouseOut.
        /// </summary>
        public void InInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineTex(outlineTex);
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
        }
        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineTex(noneOutlineTex);
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        #endregion
    }
}
