/*
 * Stores a float that can be set in the Inspector or through Value; its lookup name is the
 * GameObject's name.
 */
using UnityEngine;

namespace MelriRo.Logic.Attribute
{
    public class Attribute_Float: MonoBehaviour, IAttribute_Float
    {
        [SerializeField] private float value;
        public string AttributeElementName { get => name; }
        public float Value { get => value; set => this.value = value; }
    }
}
