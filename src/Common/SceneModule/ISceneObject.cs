using System;

namespace MelriRo.Common.SceneModule
{
    /// <summary>
    /// 场景物体：激活完成后回调
    /// </summary>
    public interface ISceneObject
    {
        /// <summary>
        /// Call _callBack once activation has finished, which may be frames later.
        /// </summary>
        void Active(Action _callBack);
    }
}
