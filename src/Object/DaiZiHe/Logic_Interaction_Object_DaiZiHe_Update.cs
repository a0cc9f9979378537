/*
 * Makes the packaging box clickable. Hovering swaps its outline between the mouse-in and default
 * colors, and a mouse press raises a ShowBuyInfoDialog event that carries purchase details. The
 * dialog's result comes back through WaitBuyFinish, which only logs which answer was given.
 */
using MelriRo.Common.Event;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Scene.Update;
using System;
using UnityEngine;

namespace MelriRo.Object.DaiZiHe
{
    public class Logic_Interaction_Object_DaiZiHe_Update : MonoBehaviour, ILogicElement
    {
        //组件
        [Header("组件")]
        [SerializeField] private GameObject mainObject;

        //逻辑
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;

        //逻辑
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;

        private void Awake()
        {
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;

            // Handlers are attached once in Awake, and logic_InputDetectionMono must implement
            // ILogic_InputDetection or this line throws.
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseButtonUp += OnMouseButtonUp;

            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // A new args object is built on every press, so each dialog reports only to its own
            // subscription.
            EventArgs_BuyInfo buyInfo = new()
            {
                contentText = "包装：用来包装炸制好的食物。",
                money = 1,
                isMax = true
            };
            // The callback is subscribed before the event is raised, so it is in place before any
            // listener handles the dialog.
            buyInfo.onDialogFinish += WaitBuyFinish;

            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", buyInfo);
        }

        private void OnMouseButtonUp(InputManager.TouchInfo _touchInfo)
        {

        }

        //购买成功
        public void WaitBuyFinish(bool _args)
        {
            // True and false go to separate log lines, and nothing else happens for either answer.
            if (_args)
            {
                Debug.Log(123);
            }
            else
            {
                Debug.Log(456);
            }
        }
    }
}
