using System;
using MelriRo.Logic.Save;
using UnityEngine;

namespace MelriRo.Scene.Update
{
    /// <summary>
    /// 场景物体管理：按等级在各物体的位置下创建预制体（商店为升级标记，战斗为摊位物体），开始时按存档等级创建全部
    /// </summary>
    public class SceneObjectsManager : MonoBehaviour
    {
        /// <summary>
        /// 一个物体的位置和各等级的预制体，下标为等级 + 1（-1 为未购买）
        /// </summary>
        [Serializable]
        public class SceneObjectInfo
        {
            public Transform parent;
            public GameObject[] levelPrefabs = new GameObject[0];
        }

        [SerializeField] private SceneObjectInfo caiBan;
        [SerializeField] private SceneObjectInfo daoZi;
        [SerializeField] private SceneObjectInfo rouChui;
        [SerializeField] private SceneObjectInfo guoFenHe;
        [SerializeField] private SceneObjectInfo youGuo1;
        [SerializeField] private SceneObjectInfo youGuo2;
        [SerializeField] private SceneObjectInfo rouHe_JiPai;
        [SerializeField] private SceneObjectInfo rouHe_JiLiu;
        [SerializeField] private SceneObjectInfo tiaoLiao_LaJiao;
        [SerializeField] private SceneObjectInfo tiaoLiao_ZiRan;
        [SerializeField] private SceneObjectInfo jiangHe_TianMianJiang;
        [SerializeField] private SceneObjectInfo jiangHe_FanQieJiang;
        [SerializeField] private SceneObjectInfo shuaJiangPan;
        [SerializeField] private SceneObjectInfo jiPaiGe;

        private void Start()
        {
            SaveInfo_ObjectLevel objectLevel = SaveInfoSystem.Instance.SaveInfo_ObjectLevel;
            BuildCaiBan(objectLevel.caiBanLevel);
            BuildDaoZi(objectLevel.daoZiLevel);
            BuildRouChui(objectLevel.rouChuiLevel);
            BuildGuoFenHe(objectLevel.guoFenHeLevel);
            BuildYouGuo1(objectLevel.youGuo1Level);
            BuildYouGuo2(objectLevel.youGuo2Level);
            BuildRouHe_JiPai(objectLevel.rouHe_JiPaiLevel);
            BuildRouHe_JiLiu(objectLevel.rouHe_JiLiuLevel);
            BuildTiaoLiao_LaJiao(objectLevel.tiaoLiao_LaJiaoLevel);
            BuildTiaoLiao_ZiRan(objectLevel.tiaoLiao_ZiRanLevel);
            BuildJiangHe_TianMianJiang(objectLevel.jiangHe_TianMianJiangLevel);
            BuildJiangHe_FanQieJiang(objectLevel.jiangHe_FanQieJiangLevel);
            BuildShuaJiangPan(objectLevel.shuaJiangPanLevel);
            BuildJiPaiGe(objectLevel.jiPaiGeLevel);
        }

        public void BuildCaiBan(int _level) => Build(caiBan, _level);
        public void BuildDaoZi(int _level) => Build(daoZi, _level);
        public void BuildRouChui(int _level) => Build(rouChui, _level);
        public void BuildGuoFenHe(int _level) => Build(guoFenHe, _level);
        public void BuildYouGuo1(int _level) => Build(youGuo1, _level);
        public void BuildYouGuo2(int _level) => Build(youGuo2, _level);
        public void BuildRouHe_JiPai(int _level) => Build(rouHe_JiPai, _level);
        public void BuildRouHe_JiLiu(int _level) => Build(rouHe_JiLiu, _level);
        public void BuildTiaoLiao_LaJiao(int _level) => Build(tiaoLiao_LaJiao, _level);
        public void BuildTiaoLiao_ZiRan(int _level) => Build(tiaoLiao_ZiRan, _level);
        public void BuildJiangHe_TianMianJiang(int _level) => Build(jiangHe_TianMianJiang, _level);
        public void BuildJiangHe_FanQieJiang(int _level) => Build(jiangHe_FanQieJiang, _level);
        public void BuildShuaJiangPan(int _level) => Build(shuaJiangPan, _level);
        public void BuildJiPaiGe(int _level) => Build(jiPaiGe, _level);

        /// <summary>
        /// 该等级没有预制体时不创建
        /// </summary>
        private void Build(SceneObjectInfo _info, int _level)
        {
            int index = _level + 1;
            if (index < 0 || index >= _info.levelPrefabs.Length || _info.levelPrefabs[index] == null)
            {
                return;
            }
            Instantiate(_info.levelPrefabs[index], _info.parent, false);
        }
    }
}
