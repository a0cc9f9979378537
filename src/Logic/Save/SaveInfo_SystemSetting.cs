using System;
using UnityEngine;

namespace MelriRo.Logic.Save
{
    /// <summary>
    /// 系统设置存档
    /// </summary>
    [Serializable]
    public class SaveInfo_SystemSetting
    {
        /// <summary>
        /// 背景音量
        /// </summary>
        public float bgmVolume = 0.5f;

        /// <summary>
        /// 音效音量
        /// </summary>
        public float audioVolume = 0.5f;
    }
}
