using System;
using UnityEngine;

namespace MelriRo.Logic.Save
{
    /// <summary>
    /// 金钱存档信息
    /// </summary>
    [Serializable]
    public class SaveInfo_Money
    {
        /// <summary>
        /// 拥有金钱
        /// </summary>
        public int moeny;
    }
}
