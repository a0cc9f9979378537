/*
 * Upgrades a seasoning station on click. Clicking sends a "ShowBuyInfoDialog" event carrying the
 * price, text and max flag. When the dialog reports confirmation, the new level is written to the
 * save data and a new station is built at that level. The save is then written and this object
 * destroyed. objectType picks which save field and build call are used; a type other than the two
 * listed still saves and destroys without building anything.
 */
using MelriRo.Common.Event;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using MelriRo.Scene.Update;
using UnityEngine;

namespace MelriRo.Object.TiaoLiao
{
    public class Logic_Interaction_Object_TiaoLiao_Update : MonoBehaviour, ILogicElement
    {
        //组件
        [Header("组件")]
        [SerializeField]
        private GameObject mainObject;

        //逻辑
        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour Logic_InputDetectionMono;
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;

        //私有
        [Header("私有")]
        [SerializeField]
        private IAttribute_ObjectType.ObjectTypeEnum objectType;
        /// <summary>
        /// updateMoney and isMax only go into the dialog arguments. updatedLevel is what is stored
        /// and built on confirmation.
        /// </summary>
        [SerializeField]
        private int updateMoney;
        [SerializeField]
        private int updatedLevel;
        [SerializeField]
        private bool isMax;
        [SerializeField,TextArea]
        private string updateContentText;
        
        private ILogic_InputDetection logic_InputDetection;
        private ILogic_RendererOutline logic_RendererOutline;

        /// <summary>
        /// Found in Start among the parents and used only when an upgrade is confirmed.
        /// </summary>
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
            // Each click makes new arguments, so each dialog carries its own callback to
            // WaitBuyInfo.
            var  _args = new EventArgs_BuyInfo
            {
                contentText = updateContentText,
                isMax = isMax,
                money = updateMoney
            };
            _args.onDialogFinish+= WaitBuyInfo;
            EventManager.Instance.Trigger_Event("ShowBuyInfoDialog", _args);
        }

        public void WaitBuyInfo(bool _args)
        {
            // A false result, meaning the dialog was not confirmed, leaves the save data and the
            // object unchanged.
            if (_args)
            {
                switch (objectType)
                {
                    case IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_ZiRan:
                        SaveInfoSystem.Instance.SaveInfo_ObjectLevel.tiaoLiao_ZiRanLevel = updatedLevel;
                        sceneObjectsManager.BuildTiaoLiao_ZiRan(updatedLevel);
                        break;
                    case IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_LaJiao:
                        SaveInfoSystem.Instance.SaveInfo_ObjectLevel.tiaoLiao_LaJiaoLevel = updatedLevel;
                        sceneObjectsManager.BuildTiaoLiao_LaJiao(updatedLevel);
                        break;
                }
                // The order is: set the save field, build the new station, write the save, then
                // destroy this object. mainObject is destroyed only after its replacement exists.
                SaveInfoSystem.Instance.SaveObjectLevel();
                Destroy(mainObject);
            }
        }
    }
}
