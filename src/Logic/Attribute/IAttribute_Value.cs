using UnityEngine;

namespace MelriRo.Logic.Attribute
{
    public interface IAttribute_Bool : IAttributeElement, IAttributeElementName
    {
        bool Value { get; set; }
    }

    public interface IAttribute_Int : IAttributeElement, IAttributeElementName
    {
        int Value { get; set; }
    }

    public interface IAttribute_Float : IAttributeElement, IAttributeElementName
    {
        float Value { get; set; }
    }

    public interface IAttribute_Vector3 : IAttributeElement, IAttributeElementName
    {
        Vector3 Value { get; set; }
    }

    public interface IAttribute_GameObject : IAttributeElement, IAttributeElementName
    {
        GameObject Value { get; set; }
    }

    public interface IAttribute_GameObjects : IAttributeElement, IAttributeElementName
    {
        GameObject[] Value { get; set; }
    }
}
