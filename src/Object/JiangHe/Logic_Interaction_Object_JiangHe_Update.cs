/*
 * Handles an upgrade point for a sauce box. Hover tints the outline. A click raises the
 * ShowBuyInfoDialog event with the text, price and max flag, and passes WaitBuyInfo as the
 * callback. On confirmation the new level is written into the save data for the configured object
 * type, the SceneObjectsManager found in the parents builds the box at that level, the save is
 * written and mainObject is destroyed.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using UnityEngine;
using MelriRo.Logic.Save;
using MelriRo.Common.Event;
using MelriRo.Scene.Update;

namespace MelriRo.Object.JiangHe {
    public class Logic_Interaction_Object_JiangHe_Update : MonoBehaviour, ILogicElement {
        [Header("组件")]
        [SerializeField]
        private GameObject mainObject;

        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour Logic_InputDetectionMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;

        [Header("私有")]
        [SerializeField]
        private IAttribute_ObjectType.ObjectTypeEnum objectType;
        [SerializeField]
        private int updateMoney;
        /// <summary>
        /// The level that is written and built on confirmation, not an increment.
        /// </summary>
        [SerializeField]
        private int updatedLevel;
        [SerializeField]
        private bool isMax;
        [SerializeField, TextArea]
        private string updateContentText;

        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;

        private SceneObjectsManager sceneObjectsManager;

        private void Awake() {
            logic_InputDetection = Logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;


            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start() {
            // Looked up in the parents once at Start. WaitBuyInfo relies on it to rebuild the box.
            sceneObjectsManager = GetComponentInParent<SceneObjectsManager>();
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo) {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }


        private void OnMouseIn(InputManager.TouchInfo _touchInfo) {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo) {
            // A new args object is made on each click, so the onDialogFinish subscription belongs
            // to that one dialog only.
            EventArgs_BuyInfo eventArgs_BuyInfo = new EventArgs_BuyInfo {
                contentText = updateContentText,
                isMax = isMax,
                money = updateMoney,
            };
            eventArgs_BuyInfo.onDialogFinish += WaitBuyInfo;
            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", eventArgs_BuyInfo);
        }

        public void WaitBuyInfo(bool _args) {
            // A false answer leaves the save and the scene unchanged and keeps this object.
            if (_args) {
                switch (objectType) {
                    case IAttribute_ObjectType.ObjectTypeEnum.JiangHe_TianMianJiang:
                        SaveInfoSystem.Instance.SaveInfo_ObjectLevel.jiangHe_TianMianJiangLevel = updatedLevel;
                        sceneObjectsManager.BuildJiangHe_TianMianJiang(updatedLevel);
                        break;
                    case IAttribute_ObjectType.ObjectTypeEnum.JiangHe_FanQieJiang:
                        SaveInfoSystem.Instance.SaveInfo_ObjectLevel.jiangHe_FanQieJiangLevel = updatedLevel;
                        sceneObjectsManager.BuildJiangHe_FanQieJiang(updatedLevel);
                        break;
                }
                // The save and the destroy sit outside the switch, so they run for any confirmed
                // objectType, even one the switch does not handle.
                SaveInfoSystem.Instance.SaveObjectLevel();
                Destroy(mainObject);
            }

        }
    }
}
