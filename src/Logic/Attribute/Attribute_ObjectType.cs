/*
 * Stores one ObjectTypeEnum value, set in the Inspector or through ObjectType; AttributeCom finds
 * it by the GameObject's name.
 */
using UnityEngine;

namespace MelriRo.Logic.Attribute
{
    public class Attribute_ObjectType : MonoBehaviour, IAttribute_ObjectType
    {
        [SerializeField] private IAttribute_ObjectType.ObjectTypeEnum objectType;
        public IAttribute_ObjectType.ObjectTypeEnum ObjectType { get => objectType; set => objectType = value; }
        public string AttributeElementName { get => name; }
    }
}
