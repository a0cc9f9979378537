/*
 * Scores one submitted task object from its interaction progress and its set of seasoning types,
 * adding to the stored reward and marking the task finished.
 */
using MelriRo.Logic.Attribute;
using System.Linq;
using UnityEngine;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;

/// <summary>
/// 具体任务信息
/// </summary>
[CreateAssetMenu(fileName = "SO_TaskInfo_", menuName = "Custom/TaskInfo")]
public class SO_TaskInfo : ScriptableObject
{
    public bool isFinish;

    public ObjectTypeEnum taskObjectType = ObjectTypeEnum.JiLiu_DaiZi;

    public System.Action onFinish;

    public ObjectTypeEnum[] containsTiaoLiaoObjectTypes = new ObjectTypeEnum[]
        { ObjectTypeEnum.TiaoLiao_LaJiao, ObjectTypeEnum.TiaoLiao_ZiRan };
    public int reward;

    /// <summary>
    /// 提交任务物体
    /// </summary>
    /// <param name="_obj"></param>
    public void SubmitTaskObject(GameObject _obj) 
    {
        isFinish = true;
        // Reward builds on its stored value rather than starting at zero, with one point for
        // submitting.
        reward++;
        //获取属性组件
        AttributeCom attributeCom = _obj.GetComponent<AttributeCom>();
        //接触等级分
        IAttribute_Float progressField = attributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress");
        // Progress bands: below 0.25 adds nothing, the next three add 1, 4 and 1, and a value of 1
        // or more clears the reward to 0 before seasoning counts.
        if (progressField.Value < 0.25f) { }
        else if (progressField.Value < 0.5f)
        {
            reward += 1;
        }
        else if (progressField.Value < 0.75f)
        {
            reward += 4;
        }
        else if (progressField.Value < 1f)
        {
            reward += 1;
        }
        else
        {
            reward = 0;
        }
        //评价物体是否含有调料
        IAttribute_ObjectTypeHashSet containsObjectTypes = attributeCom.GetAttribute<IAttribute_ObjectTypeHashSet>("Attribute_ObjectTypeHashSet_ShuaJiang");
        // Each listed seasoning adds 4 and each other type takes 4, and a set whose size differs
        // from the list loses 4 more. E.g. from 0, progress 0.6 with both listed seasonings gives
        // 1+4+8 = 13, while only TiaoLiao_LaJiao gives 1+4+4-4 = 5.
        if (containsObjectTypes.ObjectTypes.Count == containsTiaoLiaoObjectTypes.Length)
        {
            //遍历是否包含调料
            foreach (var item in containsObjectTypes.ObjectTypes)
            {
                if (containsTiaoLiaoObjectTypes.Contains(item))
                {
                    reward += 4;
                }
                else
                {
                    reward -=4;
                }
            }
        }
        else 
        {
            foreach (var item in containsObjectTypes.ObjectTypes)
            {
                if (containsTiaoLiaoObjectTypes.Contains(item))
                {
                    reward += 4;
                }
                else
                {
                    reward -= 4;
                }
            }
            reward -= 4; //没刷匀有2次4
        }
        //最少得1分
        if (reward < 1) 
        {
            // The floor applies last, after any clearing or penalties.
            reward = 1;
        }
    }
}
