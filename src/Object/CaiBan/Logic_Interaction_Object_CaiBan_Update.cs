/*
 * Offers a purchase that upgrades the board to level 1. Hovering changes the outline, and a click
 * raises "ShowBuyInfoDialog" with a description, the price updateMoney and WaitBuyInfo as the
 * result callback. When the dialog reports true, the level is saved as 1, mainObject is destroyed
 * and SceneObjectsManager builds the level-1 board. The manager is found among the parents in
 * Start, so this object must sit under one.
 */
using System;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Save;

using UnityEngine;
using MelriRo.Common.Event;
using MelriRo.Common.Tools;
using TMPro;
using MelriRo.Scene.Update;

namespace MelriRo.Object.CaiBan
{
    public class Logic_Interaction_Object_CaiBan_Update : MonoBehaviour,ILogicElement
    {
        [Header("组件")]
        [SerializeField] GameObject mainObject;
        [Header("逻辑")]
        [SerializeField] MonoBehaviour Logic_InputDetectionMono;
        [SerializeField] MonoBehaviour logic_RendererOutlineMono;
        [Header("私有")]
        [SerializeField] int updateMoney;
        
        ILogic_InputDetection logic_InputDetection;
        ILogic_RendererOutline logic_RendererOutline;

        SceneObjectsManager sceneObjectManager;

        private void Awake()
        {
            logic_InputDetection = Logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            
            //事件注册
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;

        }

        private void Start()
        {
            // WaitBuyInfo depends on this lookup, which returns null if no parent has the
            // component.
            sceneObjectManager = GetComponentInParent<SceneObjectsManager>();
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
            // A fresh args object per click, so each dialog has exactly one WaitBuyInfo
            // subscriber.
            EventArgs_BuyInfo eventArgs_BuyInfo = new EventArgs_BuyInfo();

            eventArgs_BuyInfo.contentText = "案板：将鸡肉加工为鸡排、鸡柳。\r\n升级：可自动添加鸡肉。";
            // isMax false marks the board as still upgradable, unlike the max-level variant.
            eventArgs_BuyInfo.isMax = false;
            eventArgs_BuyInfo.money = updateMoney;
            eventArgs_BuyInfo.onDialogFinish += WaitBuyInfo;
            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", eventArgs_BuyInfo);
        }

        /// <summary>
        /// Receives the dialog result; false changes nothing.
        /// </summary>
        public void WaitBuyInfo(bool _args)
        {
            if (_args)
            {
                // The new level is persisted first, and the current board is then replaced.
                SaveInfoSystem.Instance.SaveInfo_ObjectLevel.caiBanLevel = 1;
                SaveInfoSystem.Instance.SaveObjectLevel();

                // Destroy takes effect at the end of the frame, so this component is still running
                // and can call BuildCaiBan on the next line.
                Destroy(mainObject);

                sceneObjectManager.BuildCaiBan(1);
            }
        }
    }
}
