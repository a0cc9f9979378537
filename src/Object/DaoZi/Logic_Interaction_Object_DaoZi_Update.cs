/*
 * Offers an upgrade of the DaoZi tool through a purchase dialog. A press raises the
 * "ShowBuyInfoDialog" event with the price, the description text and the isMax flag, and registers
 * WaitBuyInfo as the dialog's callback. A confirmed purchase saves the new level, destroys this
 * object and asks the parent SceneObjectsManager to build the DaoZi at that level. A declined
 * purchase changes nothing.
 */
using System;
using MelriRo.Common.Event;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using MelriRo.Scene.Battle;
using MelriRo.Scene.Update;
using UnityEngine;

namespace MelriRo.Object.DaoZi
{
    public class Logic_Interaction_Object_DaoZi_Update : MonoBehaviour
    {
        [Header("组件")]
        [SerializeField]GameObject mainObject;
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour Logic_InputDetectionMono;
        private ILogic_InputDetection logic_InputDetection;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        private ILogic_RendererOutline logic_RendererOutline;
        [Header("私有")]
        [SerializeField] int updateMoney;
        [SerializeField] int updatedLevel;
        [SerializeField] bool isMax;
        [SerializeField][TextArea]string updateContentText;
        private SceneObjectsManager sceneObjectsManager;
        void Awake()
        {
            logic_InputDetection = Logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        void Start()
        {
            sceneObjectsManager = GetComponentInParent<SceneObjectsManager>();
        }

        private void OnMouseOut(InputManager.TouchInfo obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }

        private void OnMouseIn(InputManager.TouchInfo obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            // A new argument object is created on each press, so each dialog carries its own
            // callback.
            EventArgs_BuyInfo eventArgsBuy= new EventArgs_BuyInfo()
            {
                contentText =updateContentText,
                isMax = isMax,
                money =updateMoney,
            };
            // The dialog reports its outcome through this callback: true for a confirmed purchase,
            // false otherwise.
            eventArgsBuy.onDialogFinish += WaitBuyInfo;
            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog",eventArgsBuy);
        }

        public void WaitBuyInfo(bool _args)
        {
            if (_args)
            {
                // The level is saved before the swap. Destroy takes effect at the end of the
                // frame, so BuildDaoZi runs while this object still exists.
                SaveInfoSystem.Instance.SaveInfo_ObjectLevel.daoZiLevel = updatedLevel;
                SaveInfoSystem.Instance.SaveObjectLevel();
                Destroy(mainObject);
                sceneObjectsManager.BuildDaoZi(updatedLevel);
            }
        }
    }
}
