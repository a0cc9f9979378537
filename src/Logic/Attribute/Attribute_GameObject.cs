/*
 * Stores a GameObject reference that can be set in the Inspector or through Value; its lookup name
 * is the GameObject's own name.
 */
using UnityEngine;

namespace MelriRo.Logic.Attribute
{
    public class Attribute_GameObject : MonoBehaviour, IAttribute_GameObject
    {
        [SerializeField] private GameObject _value;
        public GameObject Value { get => _value; set => _value = value; }
        public string AttributeElementName { get => name; }
    }
}
