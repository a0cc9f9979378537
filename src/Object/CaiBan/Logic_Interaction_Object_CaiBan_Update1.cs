/*
 * Max-level counterpart of the upgrade prompt. It has the same hover outlines, but a click opens
 * the dialog with isMax true, a fixed price of 99999 and text stating the board is fully upgraded.
 * If the dialog still reports true, level 1 is written and saved again and mainObject is
 * destroyed, with no rebuild here.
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
    public class Logic_Interaction_Object_CaiBan_Update1 : MonoBehaviour,ILogicElement
    {
        [Header("组件")]
        [SerializeField] GameObject mainObject;
        [Header("逻辑")]
        [SerializeField] MonoBehaviour Logic_InputDetectionMono;
        [SerializeField] MonoBehaviour logic_RendererOutlineMono;
        
        ILogic_InputDetection logic_InputDetection;
        ILogic_RendererOutline logic_RendererOutline;

        private void Awake()
        {
            // Both fields must implement their interfaces, because the as casts give null
            // otherwise and the event subscription below would fail.
            logic_InputDetection = Logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            
            //事件注册
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;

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
            // A fresh args object per click, so the callback is subscribed once per dialog.
            EventArgs_BuyInfo eventArgs_BuyInfo = new EventArgs_BuyInfo();
            eventArgs_BuyInfo.contentText = "案板：将鸡肉加工为鸡排、鸡柳。\r\n升级：(已满级)";
            // isMax true tells the dialog this is the top level, and 99999 is passed as the price.
            eventArgs_BuyInfo.isMax = true;
            eventArgs_BuyInfo.money = 99999;
            eventArgs_BuyInfo.onDialogFinish += WaitBuyInfo;
            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", eventArgs_BuyInfo);
        }

        public void WaitBuyInfo(bool _args)
        {
            // A declined dialog changes nothing.
            if (_args)
            {
                SaveInfoSystem.Instance.SaveInfo_ObjectLevel.caiBanLevel = 1;
                SaveInfoSystem.Instance.SaveObjectLevel();

                Destroy(mainObject);
            }
        }
    }
}
