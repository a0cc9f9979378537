/*
 * Draws one order row for a single SO_TaskInfo: a sprite for the bag type, an overlay for each
 * listed type the task does not contain, and a finished marker. Logic_Task binds a row through
 * SetTaskInfo, and the row listens to the task's onFinish so it turns grey when that task is done.
 * Rows come from a pool and are reused, so each new binding resets the colour and the finished
 * marker.
 */
using MelriRo.Logic.Attribute;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

namespace MelriRo.Object.Role
{
    public class UI_TaskDialog_TaskInfoMono : MonoBehaviour
    {
        [Header("组件")]
        [SerializeField] private Image mainImage;

        [SerializeField] private GameObject disableObject;

        [SerializeField] private GameObject disable_LaJiaoObject;
        [SerializeField] private GameObject disable_ZiRanObject;
        [SerializeField] private GameObject disable_TianMianJiangObject;
        [SerializeField] private GameObject disable_FanQieJiangObject;
        [SerializeField] private GameObject finishObject;

        [Header("资源")]
        [SerializeField] private Sprite jiPaiSprite;
        [SerializeField] private Sprite jiLiuSprite;

        [SerializeField] private SO_TaskInfo taskInfo;

        public void SetTaskInfo(SO_TaskInfo _taskInfo)
        {
            // Binding the same task again returns early, so a finished row keeps its grey look
            // instead of being reset to white.
            if (taskInfo == _taskInfo)
            {
                return;
            }
            // The old task's handler is removed, so a row reused for a new task follows only that
            // task.
            if (taskInfo != null)
            {
                taskInfo.onFinish -= TaskInfoFinish;
            }
            taskInfo = _taskInfo;
            taskInfo.onFinish += TaskInfoFinish;

            mainImage.color = Color.white;
            // Types other than JiLiu_DaiZi and JiPai_DaiZi keep whatever sprite the row had
            // before.
            switch (taskInfo.taskObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_DaiZi:
                    mainImage.sprite = jiLiuSprite;
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_DaiZi:
                    mainImage.sprite = jiPaiSprite;
                    break;
                default:
                    break;
            }

            // An overlay is active when the task lacks that type; a task containing
            // TiaoLiao_LaJiao hides disable_LaJiaoObject.
            if (taskInfo.containsTiaoLiaoObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_LaJiao))
            {
                disable_LaJiaoObject.SetActive(false);
            }
            else
            {
                disable_LaJiaoObject.SetActive(true);
            }
            if (taskInfo.containsTiaoLiaoObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_ZiRan))
            {
                disable_ZiRanObject.SetActive(false);
            }
            else
            {
                disable_ZiRanObject.SetActive(true);
            }

            // disableObject is hidden only when the task lists exactly 2 types for JiLiu_DaiZi or
            // exactly 4 for JiPai_DaiZi, so a JiPai_DaiZi task with 3 types shows it. JiLiu_DaiZi
            // rows always hide the two JiangHe overlays.
            switch (_taskInfo.taskObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_DaiZi:
                    if (taskInfo.containsTiaoLiaoObjectTypes.Length == 2)
                    {
                        disableObject.SetActive(false);
                    }
                    else
                    {
                        disableObject.SetActive(true);
                    }
                    disable_FanQieJiangObject.SetActive(false);
                    disable_TianMianJiangObject.SetActive(false);
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_DaiZi:
                    if (taskInfo.containsTiaoLiaoObjectTypes.Length == 4)
                    {
                        disableObject.SetActive(false);
                    }
                    else
                    {
                        disableObject.SetActive(true);
                    }
                    if (taskInfo.containsTiaoLiaoObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.JiangHe_FanQieJiang))
                    {
                        disable_FanQieJiangObject.SetActive(false);
                    }
                    else
                    {
                        disable_FanQieJiangObject.SetActive(true);
                    }
                    if (taskInfo.containsTiaoLiaoObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.JiangHe_TianMianJiang))
                    {
                        disable_TianMianJiangObject.SetActive(false);
                    }
                    else
                    {
                        disable_TianMianJiangObject.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
            // A reused row starts unfinished; onFinish later turns the marker on.
            finishObject.SetActive(false);
        }

        private void TaskInfoFinish()
        {
            // Hides disableObject as well, so a finished row shows only the finished marker over
            // the grey image.
            mainImage.color = Color.gray;
            finishObject.SetActive(true);
            disableObject.SetActive(false);
        }
    }
}
