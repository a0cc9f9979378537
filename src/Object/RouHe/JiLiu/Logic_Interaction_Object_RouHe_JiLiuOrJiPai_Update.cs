/*
 * Handles an upgrade offer for the RouHe, either its JiPai or its JiLiu form, in the update scene.
 * A click raises ShowBuyInfoDialog with the configured text, price and max flag, and subscribes
 * WaitBuyInfo to the dialog's finish callback. On confirmation, objectType picks which saved level
 * field to set and which SceneObjectsManager build method to call. The save is persisted, and the
 * current object is destroyed. Hovering only changes the outline color.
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

namespace MelriRo.Object.RouHe.JiLiu
{
    public class Logic_Interaction_Object_RouHe_JiLiuOrJiPai_Update : MonoBehaviour, ILogicElement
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
        private Logic.Attribute.IAttribute_ObjectType.ObjectTypeEnum objectType;

        [SerializeField]
        private int updateMoney;

        /// <summary>
        /// Written into whichever level field objectType picks, and used as the level of the new
        /// object.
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
        /// Found from the parents in Start. It is needed only when a purchase is confirmed.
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
            // Each click builds its own args object with its own callback, so earlier dialogs do
            // not share subscriptions.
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
        /// Acts only on a true result. Here the new object is built before the save is persisted,
        /// which differs from the RouChui upgrade.
        /// </summary>
        public void WaitBuyInfo(bool _args)
        {
            if (_args)
            {
                switch (objectType)
                {
                    case Logic.Attribute.IAttribute_ObjectType.ObjectTypeEnum.RouHe_JiPai:
                        SaveInfoSystem.Instance.SaveInfo_ObjectLevel.rouHe_JiPaiLevel = updatedLevel;
                        sceneObjectsManager.BuildRouHe_JiPai(updatedLevel);
                        break;

                    case Logic.Attribute.IAttribute_ObjectType.ObjectTypeEnum.RouHe_JiLiu:
                        SaveInfoSystem.Instance.SaveInfo_ObjectLevel.rouHe_JiLiuLevel = updatedLevel;
                        sceneObjectsManager.BuildRouHe_JiLiu(updatedLevel);
                        break;
                }

                // Runs after either branch, and also when objectType matches no case. Destroy
                // takes effect only at the end of the frame, so the calls above complete first.
                SaveInfoSystem.Instance.SaveObjectLevel();
                Destroy(mainObject);
            }
        }

        #endregion 方法
    }
}
