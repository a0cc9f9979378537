/*
 * Handles a RouChui upgrade offer in the update scene. A click raises ShowBuyInfoDialog with the
 * inspector-set text, price and max flag, and hooks WaitBuyInfo to the dialog's finish callback.
 * On confirmation it stores updatedLevel as the saved RouChui level and persists it. It then
 * destroys the current object and asks the parent SceneObjectsManager to build the RouChui at the
 * new level. Hovering only changes the outline color.
 */
using MelriRo.Common.Event;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using MelriRo.Scene.Update;
using System;
using UnityEngine;
using static MelriRo.Logic.InputModule.InputManager;
using static MelriRo.Logic.Logic.ILogic_Interaction;
using static MelriRo.Scene.Update.EventArgs_BuyInfo;

namespace MelriRo.Object.RouChui
{
    public class Logic_Interaction_Object_RouChui_Update : MonoBehaviour, ILogicElement
    {
        #region 属性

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
        private int updateMoney;

        /// <summary>
        /// The level this offer raises the RouChui to. It is both saved and passed to BuildRouChui.
        /// </summary>
        [SerializeField]
        private int updatedLevel;

        [SerializeField]
        private bool isMax;

        [SerializeField]
        [TextArea]
        private string updateContentText;

        //点击检测
        private ILogic_InputDetection logic_InputDetection;

        //外描线
        private ILogic_RendererOutline logic_RendererOutline;

        /// <summary>
        /// Resolved in Start from the parents and used only after a confirmed purchase.
        /// </summary>
        private SceneObjectsManager sceneObjectsManager;

        #endregion 属性

        #region 方法

        private void Awake()
        {
            //点击检测
            logic_InputDetection = Logic_InputDetectionMono as ILogic_InputDetection;
            //外描线
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            sceneObjectsManager = GetComponentInParent<SceneObjectsManager>();
        }

        private void OnMouseOut(TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        private void OnMouseIn(TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseButtonDown(TouchInfo _touchInfo)
        {
            // A new args object is made on each click, so each dialog carries its own finish
            // callback.
            EventArgs_BuyInfo _buyInfo = new EventArgs_BuyInfo()
            {
                contentText = updateContentText,
                isMax = isMax,
                money = updateMoney,
            };
            _buyInfo.onDialogFinish += WaitBuyInfo;
            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", _buyInfo);
        }

        /// <summary>
        /// A false result does nothing. On true, the level is saved and persisted first, then the
        /// object is replaced. Unity's Destroy takes effect after the current frame, so
        /// BuildRouChui still runs after it.
        /// </summary>
        public void WaitBuyInfo(bool _args)
        {
            if (_args)
            {
                SaveInfoSystem.Instance.SaveInfo_ObjectLevel.rouChuiLevel = updatedLevel;
                SaveInfoSystem.Instance.SaveObjectLevel();
                Destroy(mainObject);
                sceneObjectsManager.BuildRouChui(updatedLevel);
            }
        }

        #endregion 方法
    }
}
