/*
 * Stores a Vector3 that can be set in the Inspector or through Value; its lookup name is the
 * GameObject's name.
 */
using UnityEngine;

namespace MelriRo.Logic.Attribute
{
    public class Attribute_Vector3 : MonoBehaviour, IAttribute_Vector3
    {
        [SerializeField] private Vector3 value;
        public string AttributeElementName { get => name; }
        public Vector3 Value { get => value; set => this.value = value; }
    }
}
