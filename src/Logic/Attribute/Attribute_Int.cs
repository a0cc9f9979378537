/*
 * Stores an int that can be set in the Inspector or through Value; its lookup name is the
 * GameObject's name.
 */
using UnityEngine;

namespace MelriRo.Logic.Attribute
{
    public class Attribute_Int: MonoBehaviour, IAttribute_Int
    {
        [SerializeField] private int value;
        public string AttributeElementName { get => name; }
        public int Value { get => value; set => this.value = value; }
    }
}
