/*
 * Handles a click on the pan that offers to replace it with a higher-level one. A press builds buy
 * info from the serialized price, text and max flag, subscribes WaitBuyInfo to the dialog's finish
 * callback, and raises the dialog event by name. Only a confirmed result saves the new level,
 * destroys this pan's main object and asks the scene's object manager to build a pan at that
 * level. Hover events only change the outline colour.
 */
using MelriRo.Common.Event;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using MelriRo.Scene.Update;
using UnityEngine;

namespace MelriRo.Object.ShuaJiangPan
{
    public class Logic_Interaction_Object_ShuaJiangPan_Update : MonoBehaviour, ILogicElement
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour Logic_InputDetectionMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        
        [Header("私有")]
        [SerializeField] private int updateMoney;
        /// <summary>
        /// The level written to save data and passed to the scene manager when a purchase is
        /// confirmed.
        /// </summary>
        [SerializeField] private int updatedLevel;
        [SerializeField] private bool isMax;
        [SerializeField,TextArea] private string updateContentText;
        
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;
        private SceneObjectsManager sceneObjectsManager;

        #region  获取属性
        private void Awake()
        {
            logic_InputDetection =  Logic_InputDetectionMono as ILogic_InputDetection;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;
            logic_InputDetection.onMouseIn += OnMouseIn;
            logic_InputDetection.onMouseOut += OnMouseOut;
        }

        private void Start()
        {
            // Looked up among the parents in Start, so the pan must sit under a
            // SceneObjectsManager for a confirmed upgrade to build its replacement.
            sceneObjectsManager = GetComponentInParent<SceneObjectsManager>();
        }
        #endregion

        
        #region  逻辑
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
            EventArgs_BuyInfo args = new EventArgs_BuyInfo()
            {
                contentText = updateContentText,
                isMax = isMax,
                money = updateMoney
            };
            
            // The callback is attached before the event fires, so the dialog can call it whenever
            // it finishes. Each click creates new args with their own subscription.
            args.onDialogFinish += WaitBuyInfo;
            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", args);
        }

        public void WaitBuyInfo(bool _args)
        {
            if (_args)
            {
                // The level is saved and persisted before the object is removed. Unity's Destroy
                // takes effect at the end of the frame, so the old pan still exists when the
                // replacement is built.
                SaveInfoSystem.Instance.SaveInfo_ObjectLevel.shuaJiangPanLevel = updatedLevel;
                SaveInfoSystem.Instance.SaveObjectLevel();
                Destroy(mainObject);
                sceneObjectsManager.BuildShuaJiangPan(updatedLevel);
            }
        }
        #endregion
    }
}
