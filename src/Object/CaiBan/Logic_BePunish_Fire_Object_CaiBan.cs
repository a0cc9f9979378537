/*
 * Punishes the board with a ten-second fire. BePunish switches the component on, shows the
 * particle effect and plays a sound, and Update then counts the timer down. While the component
 * runs, any object held in its container attribute is recycled, and the board is reset to empty
 * through Logic_Container_Object_CaiBan.Container_None.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.CaiBan
{
    public class Logic_BePunish_Fire_Object_CaiBan : MonoBehaviour, ILogic_BePunish, ILogicElement
    {
        //组件
        [Header("组件")]
        [SerializeField] private ParticleSystem effectObj;


        //属性
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerBoxMono;

        //逻辑
        [Header("逻辑")]
        [SerializeField] private Logic_Container_Object_CaiBan logic_ContainerMono;

        //音效
        [Header("音效")]
        [SerializeField] private AudioClip punishAudioClip;

        //属性
        private IAttribute_GameObject attribute_Container;
        // 逻辑/组件
        private ILogic_Interaction logic_Interaction;
        // 时间
        private float timer;

        private void Awake()
        {
            attribute_Container = attribute_ContainerBoxMono as IAttribute_GameObject;
        }

        public void BePunish()
        {
            // Unity calls Update only while the component is enabled, so this starts the
            // countdown, and a second call restarts it at 10 seconds.
            enabled = true;
            timer = 10;
            effectObj.gameObject.SetActive(true);
            AudioSystem.PlayAudio(punishAudioClip, 0.3f);
        }

        private void Update()
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                enabled = false;
                effectObj.gameObject.SetActive(false);
            }

            // This check still runs on the frame the timer ends. A meat that is still in its show
            // animation holds no object yet, so it is caught only once its callback has stored it.
            if (attribute_Container.Value != null)
            {
                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
                // Container_None only clears the attributes and recycles nothing, which is why the
                // object is recycled here first.
                logic_ContainerMono.Container_None();
            }
        }
    }
}
