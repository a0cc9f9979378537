/*
 * Stores a bool that can be set in the Inspector or through Value; its lookup name is the
 * GameObject's name.
 */
using UnityEngine;

namespace MelriRo.Logic.Attribute
{
    public class Attribute_Bool: MonoBehaviour, IAttribute_Bool
    {
        [SerializeField] private bool value;
        public string AttributeElementName { get => name; }
        public bool Value { get => value; set => this.value = value; }
    }
}
