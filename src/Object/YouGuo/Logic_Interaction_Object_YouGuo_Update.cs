/*
 * Upgrades one of two fryers on click. Clicking sends a "ShowBuyInfoDialog" event carrying the
 * price, text and max flag. When the dialog confirms, the fryer index attribute picks whether the
 * first or second fryer's level is saved and rebuilt. The save is then written and this object
 * destroyed. An index other than 0 or 1 still saves and destroys without building anything.
 */
using System;
using MelriRo.Common.Event;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using MelriRo.Scene.Update;
using UnityEngine;

namespace MelriRo.Object.YouGuo
{
    public class Logic_Interaction_Object_YouGuo_Update : MonoBehaviour, ILogicElement
    {
        //组件
        [Header("组件")]
        [SerializeField]
        private GameObject mainObject;

        //属性
        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_YouGuoIndexMono;

        //逻辑
        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour Logic_InputDetectionMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;

        //私有
        [Header("私有")]
        [SerializeField]
        private int updateMoney;
        [SerializeField]
        private int updatedLevel;
        [SerializeField]
        private bool isMax;
        [SerializeField,TextArea]
        private string updateContentText;

        /// <summary>
        /// Cast in Awake from the serialized MonoBehaviour. It must implement IAttribute_Int for
        /// WaitBuyInfo to read the index.
        /// </summary>
        private IAttribute_Int attribute_YouGuoIndex;
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;

        /// <summary>
        /// Looked up in Start among the parents and used only on a confirmed upgrade.
        /// </summary>
        private SceneObjectsManager sceneObjectsManager;
        private void Awake()
        {
            attribute_YouGuoIndex = attribute_YouGuoIndexMono as IAttribute_Int;
            logic_InputDetection = Logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            sceneObjectsManager = GetComponentInParent<SceneObjectsManager>();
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
            // New arguments per click, so each dialog carries its own subscription to WaitBuyInfo.
            var  _args = new EventArgs_BuyInfo
            {
                contentText = updateContentText,
                isMax = isMax,
                money = updateMoney
            };
            _args.onDialogFinish+= WaitBuyInfo;
            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", _args);
        }

        public void WaitBuyInfo(bool _args)
        {
            // Only a true result from the dialog changes anything.
            if (_args)
            {
                // Index 0 maps to the first fryer's save field and build call, index 1 to the
                // second.
                switch (attribute_YouGuoIndex.Value)
                {
                    case 0:
                        SaveInfoSystem.Instance.SaveInfo_ObjectLevel.youGuo1Level = updatedLevel;
                        sceneObjectsManager.BuildYouGuo1(updatedLevel);
                        break;
                    case 1:
                        SaveInfoSystem.Instance.SaveInfo_ObjectLevel.youGuo2Level = updatedLevel;
                        sceneObjectsManager.BuildYouGuo2(updatedLevel);
                        break;
                }
                // The new fryer is built before the save is written and before this object is
                // destroyed.
                SaveInfoSystem.Instance.SaveObjectLevel();
                Destroy(mainObject);
            }
        }
    }
}
