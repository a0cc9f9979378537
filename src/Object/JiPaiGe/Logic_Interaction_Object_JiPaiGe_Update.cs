/*
 * Lets the player upgrade this object by clicking it. A click raises "ShowBuyInfoDialog" with the
 * serialized text, price and max flag, and attaches WaitBuyInfo as the dialog's finish callback. A
 * true result stores the new level, destroys the current object and has the parent
 * SceneObjectsManager build the upgraded one.
 */
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using MelriRo.Scene.Battle;
using MelriRo.Scene.Update;
using UnityEngine;

namespace MelriRo.Object.JiPaiGe
{
    public class Logic_Interaction_Object_JiPaiGe_Update : MonoBehaviour, ILogicElement
    {
        #region 组件
        [Header("组件")]
        [SerializeField] GameObject mainObject;
        #endregion

        #region 逻辑
        [Header("逻辑")]
        [SerializeField] MonoBehaviour Logic_InputDetectionMono;
        [SerializeField] MonoBehaviour logic_RendererOutlineMono;
        #endregion

        #region 公有
        #endregion

        #region 私有
        [Header("私有")]
        [SerializeField]
        int updateMoney;
        [SerializeField]
        int updatedLevel;
        [SerializeField]
        bool isMax;
        [SerializeField]
        [TextArea]
        string updateContentText;
        #endregion

        #region 事件
        #endregion

        ILogic_InputDetection logic_InputDetection;
        ILogic_RendererOutline logic_RendererOutline;

        //父类挂载的物体脚本
        SceneObjectsManager sceneObjectsManager;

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

        #region MouseInput
        void OnMouseOut(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        void OnMouseIn(InputManager.TouchInfo _touchInfo)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.MouseInColor);
        }
        void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            var _args = new EventArgs_BuyInfo { contentText = updateContentText, isMax = isMax, money = updateMoney };
            // Each click builds fresh args, so the callback is attached once per dialog request.
            _args.onDialogFinish += WaitBuyInfo;
            Common.Event.EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", _args);
        }
        public void WaitBuyInfo(bool _args)
        {
            // A false result leaves the save and the scene untouched.
            if (_args)
            {
                // 存储升级后的等级
                SaveInfoSystem.Instance.SaveInfo_ObjectLevel.jiPaiGeLevel = updatedLevel;
                // The level is saved before anything is torn down; Unity's Destroy takes effect at
                // the end of the frame, so the following BuildJiPaiGe call still runs, using the
                // manager found in a parent during Start.
                SaveInfoSystem.Instance.SaveObjectLevel();
                // 销毁原来的
                Destroy(mainObject);
                // 生成更新的
                sceneObjectsManager.BuildJiPaiGe(updatedLevel);
            }
        }
        #endregion
    }
}
