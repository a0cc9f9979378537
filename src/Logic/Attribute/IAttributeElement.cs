namespace MelriRo.Logic.Attribute
{
    /// <summary>
    /// 属性元素：AttributeCom 收集的组件
    /// </summary>
    public interface IAttributeElement
    {
    }

    /// <summary>
    /// 属性元素名：AttributeCom 按名字查找时使用
    /// </summary>
    public interface IAttributeElementName
    {
        string AttributeElementName { get; }
    }
}
