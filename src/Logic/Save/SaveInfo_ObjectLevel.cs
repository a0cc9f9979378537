using System;
using UnityEngine;

namespace MelriRo.Logic.Save
{
    /// <summary>
    /// 游戏物体等级存档信息
    /// </summary>
    [Serializable]
    public class SaveInfo_ObjectLevel
    {
        /// <summary>
        /// 菜板等级
        /// </summary>
        public int caiBanLevel;

        /// <summary>
        /// 刀子等级
        /// </summary>
        public int daoZiLevel;

        /// <summary>
        /// 肉锤等级
        /// </summary>
        public int rouChuiLevel;

        /// <summary>
        /// 过粉盒的等级
        /// </summary>
        public int guoFenHeLevel;

        /// <summary>
        /// 油锅等级
        /// </summary>
        public int youGuo1Level;

        /// <summary>
        /// 调料-辣椒等级
        /// </summary>
        public int tiaoLiao_LaJiaoLevel;

        /// <summary>
        /// 调料-孜然等级
        /// </summary>
        public int tiaoLiao_ZiRanLevel;

        /// <summary>
        /// 刷酱盘等级
        /// </summary>
        public int shuaJiangPanLevel;

        /// <summary>
        /// 鸡排哥等级
        /// </summary>
        public int jiPaiGeLevel;

        /// <summary>
        /// 肉盒-鸡排等级
        /// </summary>
        public int rouHe_JiPaiLevel = -1;

        /// <summary>
        /// 肉盒-鸡翅等级
        /// </summary>
        public int rouHe_JiLiuLevel = -1;

        /// <summary>
        /// 油锅2 鸡翅
        /// </summary>
        public int youGuo2Level = -1;

        /// <summary>
        /// 酱盒-甜面酱
        /// </summary>
        public int jiangHe_TianMianJiangLevel = -1;

        /// <summary>
        /// 酱盒-番茄酱
        /// </summary>
        public int jiangHe_FanQieJiangLevel = -1;
    }
}
