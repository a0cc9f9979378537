/*
 * Restores the body to its local origin and reactivates the collider's GameObject when
 * ObjectGetFree is called; ObjectActive does nothing.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    public class ObjectActive_Object_JiLiuMono : MonoBehaviour, IObjectActiveCom
    {
        #region 组件
        [SerializeField] Transform bodyTransform;
        [SerializeField] Collider2D colliderCom;
        #endregion

        #region 公有
        #endregion

        #region 私有
        #endregion

        #region 事件
        #endregion

        #region IObjectActiveCom继承
        public void ObjectActive()
        {

        }

        public void ObjectGetFree()
        {
            bodyTransform.localPosition = Vector3.zero;
            // The collider's GameObject is switched on again, so it takes part in collisions after
            // the reset.
            colliderCom.gameObject.SetActive(true);
        }
        #endregion
    }
}
