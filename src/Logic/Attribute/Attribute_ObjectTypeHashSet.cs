/*
 * Holds a set of ObjectTypeEnum values, so each type appears at most once and membership checks
 * are direct. The setter replaces the whole set, and the lookup name is the GameObject's name.
 */
using MelriRo.Logic.Attribute;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRo.Logic.Attribute
{
    public class Attribute_ObjectTypeHashSet : MonoBehaviour, IAttribute_ObjectTypeHashSet
    {
        [SerializeField] private HashSet<IAttribute_ObjectType.ObjectTypeEnum> objectTypes = new HashSet<IAttribute_ObjectType.ObjectTypeEnum>();

        public string AttributeElementName => name;
        public HashSet<IAttribute_ObjectType.ObjectTypeEnum> ObjectTypes { get => objectTypes; set => objectTypes = value; }
    }
}
