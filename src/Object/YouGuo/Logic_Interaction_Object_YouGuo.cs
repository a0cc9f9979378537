/*
 * Handles interaction between this container object and items brought to it. CanInteraction
 * accepts an item only while the container is empty and the item is one of four object types, two
 * of which must also have reached full progress. InInteraction and OutInteraction color the
 * outline to show that answer. GainInteraction fills the container through the container logic to
 * match the item's type, and LostInteraction empties it. Every frame InteractionIng passes the
 * interaction on to the held object and restarts a use sound whenever it ends, fading that sound
 * out once the slot is empty.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using System;
using UnityEngine;

namespace MelriRo.Object.YouGuo
{
    public class Logic_Interaction_Object_YouGuo : MonoBehaviour, MelriRo.Logic.Logic.ILogic_Interaction
    {
        [Header("属性")]
        [SerializeField] GameObject mainObject;
        [SerializeField] private MonoBehaviour attribute_ContainerMono;
        [SerializeField] private MonoBehaviour attribute_Container_ObjectTypeMono;

        [Header("逻辑")]
        [SerializeField] Logic_Container_Object_YouGuo logic_ContainerMono;
        [SerializeField] MonoBehaviour logic_RendererOutlineMono;

        [Header("私有")]
        [SerializeField] LayerMask gameLayerMask;

        [Header("音效")]
        [SerializeField] AudioClip gainAudioClip;
        [SerializeField] AudioClip useAudioClip;
        /// <summary>
        /// True from the start of the use sound until its end callback runs or the fade-out begins,
        /// and it blocks starting a second copy.
        /// </summary>
        bool useAudioIsPlay;
        AudioSource useAudioSource;

        private IAttribute_GameObject attribute_Container;
        private IAttribute_ObjectType attribute_Container_ObjectType;
        private ILogic_RendererOutline logic_RendererOutline;

        private void Awake()
        {
            attribute_Container = attribute_ContainerMono as IAttribute_GameObject;
            attribute_Container_ObjectType = attribute_Container_ObjectTypeMono as IAttribute_ObjectType;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
        }

        private void Update()
        {
            // Runs every frame whether or not an item is present, passing this object itself as
            // the partner.
            InteractionIng(mainObject);
        }

        public bool CanInteraction(GameObject _obj)
        {
            // A container that already holds something refuses any item.
            if (attribute_Container_ObjectType.ObjectType != IAttribute_ObjectType.ObjectTypeEnum.None)
            {
                return false;
            }

            // Expects _obj to carry an AttributeCom with an object-type attribute.
            var obj_com = _obj.GetComponent<AttributeCom>();
            switch (obj_com.GetAttribute<IAttribute_ObjectType>().ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiToGuoFen:
                    // The two ToGuoFen types are accepted only once the attribute named
                    // Attribute_InteractionProgress reaches 1; for example, 0.99 is refused.
                    if (obj_com.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress").Value >= 1)
                    {
                        return true;
                    }
                    return false;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiuToGuoFen:
                    if (obj_com.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress").Value >= 1)
                    {
                        return true;
                    }
                    return false;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_He:
                    return true;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_He:
                    return true;
                default:
                    return false;
            }
        }

        public void InteractionIng(GameObject _obj)
        {
            //实际交互
            if (attribute_Container_ObjectType.ObjectType == IAttribute_ObjectType.ObjectTypeEnum.None)
            {
                // Empty container: if the use sound was started, fade it out over 0.2 seconds and
                // clear the flag, so the next fill starts the sound again.
                if (useAudioIsPlay)
                {
                    useAudioIsPlay = false;
                    AudioSystem.FadeOut(useAudioSource, 0.2f);
                }
                return;
            }
            else
            {
                // Relies on attribute_Container holding an object whenever the type is not None,
                // which the container logic keeps true by writing both values together.
                attribute_Container.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().InteractionIng(mainObject);

                if (!useAudioIsPlay)
                {
                    useAudioIsPlay = true;

                    // The end callback clears the flag, so the next frame that still holds an
                    // object starts the sound again.
                    useAudioSource = AudioSystem.PlayAudio(useAudioClip, () =>
                    {
                        useAudioIsPlay = false;
                    }, 0.5f);
                }
            }
        }

        public void GainInteraction(GameObject _obj)
        {
            // JiPai types fill the container with JiPai_Zha and JiLiu types with JiLiu_Zha; any
            // other type changes nothing, but the gain sound still plays.
            switch (_obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>().ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiPaiToGuoFen:
                    logic_ContainerMono.Container_JiPai_Zha();
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiuToGuoFen:
                    logic_ContainerMono.Container_JiLiu_Zha();
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_He:
                    logic_ContainerMono.Container_JiPai_Zha();
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_He:
                    logic_ContainerMono.Container_JiLiu_Zha();
                    break;
            }
            AudioSystem.PlayAudio(gainAudioClip, 0.5f);
        }

        public void LostInteraction(GameObject _obj)
        {
            // Clears only the container attributes; _obj is not used.
            logic_ContainerMono.Container_None();
        }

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
    }
}
