/*
 * Applies a ten-second penalty to two interaction speeds. BePunish writes minus half of each base
 * speed into its matching add attribute, shows a fire effect, plays a sound and enables the
 * component. Update then counts the timer down and, once it reaches zero, resets both adds to 0,
 * hides the effect and disables itself.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.YouGuo
{
    public class Logic_BePunish_Fire_Object_YouGuo : MonoBehaviour, MelriRo.Logic.Logic.ILogic_BePunish
    {
        [Header("组件")]
        [SerializeField] private ParticleSystem effectObj;
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_IntercationSpeedMono;
        [SerializeField] private MonoBehaviour attribute_IntercationSpeed2Mono;
        [SerializeField] private MonoBehaviour attribute_IntercationSpeedAddMono;
        [SerializeField] private MonoBehaviour attribute_IntercationSpeed2AddMono;
        [Header("音效")]
        [SerializeField] private AudioClip bePunishAudioClip;

        private IAttribute_Float attribute_IntercationSpeed;
        private IAttribute_Float attribute_IntercationSpeed2;
        private IAttribute_Float attribute_IntercationSpeedAdd;
        private IAttribute_Float attribute_IntercationSpeed2Add;
        private float timer;

        private void Awake()
        {
            attribute_IntercationSpeed = attribute_IntercationSpeedMono as IAttribute_Float;
            attribute_IntercationSpeed2 = attribute_IntercationSpeed2Mono as IAttribute_Float;

            attribute_IntercationSpeedAdd = attribute_IntercationSpeedAddMono as IAttribute_Float;
            attribute_IntercationSpeed2Add = attribute_IntercationSpeed2AddMono as IAttribute_Float;
        }

        public void BePunish()
        {
            // A repeat call restarts the full ten seconds and recomputes the adds from the current
            // base speeds.
            timer = 10;
            // Example: a base speed of 4 gives an add of -2.
            attribute_IntercationSpeedAdd.Value = -attribute_IntercationSpeed.Value / 2f;
            attribute_IntercationSpeed2Add.Value = -attribute_IntercationSpeed2.Value / 2f;

            effectObj.gameObject.SetActive(true);
            // Enabling the component is what starts Update, so the timer only runs after BePunish.
            this.enabled = true;

            AudioSystem.PlayAudio(bePunishAudioClip, 0.5f);
        }

        private void Update()
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                this.enabled = false;
                attribute_IntercationSpeedAdd.Value = 0;
                attribute_IntercationSpeed2Add.Value = 0;
                effectObj.gameObject.SetActive(false);
            }
        }
    }
}
