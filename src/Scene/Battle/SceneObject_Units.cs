using MelriRo.Common.Event;
using MelriRo.Object.Role;
using UnityEngine;

namespace MelriRo.Scene.Battle
{
    /// <summary>
    /// 单位生成：一天之中每隔一段时间从角色池取出一个角色，顾客按概率带着订单或来蹭热度，一天结束时停止
    /// </summary>
    public class SceneObject_Units : MonoBehaviour
    {
        [SerializeField] private ObjectPoolManager[] rolePools;
        [SerializeField] private Vector2 spawnTimeRange;
        [SerializeField] private float hasTaskRate;
        [SerializeField] private int maxRoleCount;

        private float timer;

        private void Start()
        {
            timer = Random.Range(spawnTimeRange.x, spawnTimeRange.y);
            EventManager.Instance.Register_Event("BattleTimerFinish", Event_BattleTimerFinish);
        }

        private void Update()
        {
            timer -= Time.deltaTime;
            if (timer > 0)
            {
                return;
            }
            timer = Random.Range(spawnTimeRange.x, spawnTimeRange.y);

            int roleCount = 0;
            foreach (var pool in rolePools)
            {
                roleCount += pool.BusyCount;
            }
            if (roleCount >= maxRoleCount)
            {
                return;
            }

            GameObject role = rolePools[Random.Range(0, rolePools.Length)].GetFreeObject;
            Logic_Task logic_Task = role.GetComponentInChildren<Logic_Task>(true);
            if (logic_Task != null)
            {
                logic_Task.hasTask = Random.value < hasTaskRate;
            }
            role.SetActive(true);
        }

        private void Event_BattleTimerFinish(IEventArgs _args)
        {
            enabled = false;
        }
    }
}
