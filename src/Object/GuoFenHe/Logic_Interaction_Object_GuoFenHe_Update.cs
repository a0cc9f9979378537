/*
 * Upgrades the box through a purchase dialog. Awake casts the input and outline components and
 * subscribes to click and hover events. Hover changes the outline colour. A click raises the
 * ShowBuyInfoDialog event with the price, text and max flag. On confirmation, WaitBuyInfo saves
 * the new level, destroys the current box and asks the scene manager to build the box at that
 * level.
 */
using System;
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Common.Event;
using MelriRo.Scene.Update;
using MelriRo.Logic.Save;
using MelriRo.Logic.Logic;

namespace MelriRo.Object.GuoFenHe
{
    public class Logic_Interaction_Object_GuoFenHe_Update : MonoBehaviour, ILogicElement
    {
        #region 组件
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        #endregion

        #region 逻辑
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour Logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        #endregion

        #region 私有
        [Header("私有")]
        [SerializeField] private int updateMoney;
        /// <summary>
        /// This is the level written to the save data and passed to BuildGuoFenHe once the purchase
        /// is confirmed.
        /// </summary>
        [SerializeField] private int updatedLevel;
        [SerializeField] private bool isMax;
        [SerializeField, TextArea] private string updateContentText;
        #endregion

        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;
        private SceneObjectsManager sceneObjectsManager;

        private void Awake()
        {
            logic_InputDetection = Logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;

            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            // The manager is looked up in the parents, so the box must sit under a
            // SceneObjectsManager before any dialog is confirmed.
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
            EventArgs_BuyInfo _eventArgs_BuyInfo = new EventArgs_BuyInfo()
            {
                contentText = updateContentText,
                isMax = isMax,
                money = updateMoney,
            };
            // A fresh args object is made on each click, so each callback is bound to its own
            // dialog.
            _eventArgs_BuyInfo.onDialogFinish += WaitBuyInfo;
            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", _eventArgs_BuyInfo);
        }

        public void WaitBuyInfo(bool _args)
        {
            if (_args == true)
            {
                // The level is saved before the old box is removed, so the new level persists.
                SaveInfoSystem.Instance.SaveInfo_ObjectLevel.guoFenHeLevel = updatedLevel;
                SaveInfoSystem.Instance.SaveObjectLevel();
                // Unity applies Destroy after the current frame's update, so the build call below
                // still runs.
                Destroy(mainObject);
                sceneObjectsManager.BuildGuoFenHe(updatedLevel);
            }
        }
    }
}
