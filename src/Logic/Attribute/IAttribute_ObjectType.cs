using System.Collections.Generic;

namespace MelriRo.Logic.Attribute
{
    /// <summary>
    /// 物体类型
    /// </summary>
    public interface IAttribute_ObjectType : IAttributeElement, IAttributeElementName
    {
        public enum ObjectTypeEnum
        {
            None,
            Role,
            CaiBan,
            DaoZi,
            RouChui,
            GuoFenHe,
            RouHe_JiPai,
            RouHe_JiLiu,
            YouGuo,
            ShuaJiangPan,
            TiaoLiao_LaJiao,
            TiaoLiao_ZiRan,
            JiangHe_FanQieJiang,
            JiangHe_TianMianJiang,
            DaiZiHe,
            DaiZi,
            ChenLieZhuo,
            QianZhuo,
            JiPaiGe,
            JiRou,
            JiRouToJiPai,
            JiRouToJiLiu,
            JiPai,
            JiLiu,
            JiPaiToGuoFen,
            JiLiuToGuoFen,
            JiPai_GuoFen,
            JiLiu_GuoFen,
            JiPai_He,
            JiLiu_He,
            JiPai_Zha,
            JiLiu_Zha,
            JiPai_Zha_Perfect,
            JiLiu_Zha_Perfect,
            JiPai_Zha_Destroy,
            JiLiu_Zha_Destroy,
            JiPai_ShuaJiang,
            JiLiu_ShuaJiang,
            JiPai_DaiZi,
            JiLiu_DaiZi
        }

        ObjectTypeEnum ObjectType { get; set; }
    }

    /// <summary>
    /// 物体类型集合
    /// </summary>
    public interface IAttribute_ObjectTypeHashSet : IAttributeElement, IAttributeElementName
    {
        HashSet<IAttribute_ObjectType.ObjectTypeEnum> ObjectTypes { get; set; }
    }
}
