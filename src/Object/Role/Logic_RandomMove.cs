/*
 * Makes a role wander. Each frame a timer grows, and once it passes a wait drawn from
 * waitTimeRange (5 to 10 by default), the role walks to a random position and a new wait is drawn.
 * Switching this object off elsewhere stops Update, and waitTimer keeps its value until it is
 * switched back on.
 */
using MelriRo.Logic.Logic;

using UnityEngine;

namespace MelriRo.Object.Role
{
    public class Logic_RandomMove : MonoBehaviour, ILogicElement
    {
        [Header("逻辑")]
        [SerializeField] private Logic_Move logic_MoveMono;

        [Header("私有")]
        [SerializeField] private Vector2 waitTimeRange = new Vector2(5, 10);
        private float waitTime;
        private float waitTimer;

        private void Awake()
        {
            waitTime = UnityEngine.Random.Range(waitTimeRange.x, waitTimeRange.y);
        }

        private void Update()
        {
            waitTimer += Time.deltaTime;
            if (waitTimer >= waitTime)
            {
                Vector3 nextPos = logic_MoveMono.GetRandomPosition();
                logic_MoveMono.MoveToWards(nextPos, null);
                waitTimer = 0;
                waitTime = UnityEngine.Random.Range(waitTimeRange.x, waitTimeRange.y);
            }
        }
    }
}
