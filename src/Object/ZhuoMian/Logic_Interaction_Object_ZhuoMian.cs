/*
 * An interaction handler that refuses every item: CanInteraction returns false for any object, and
 * the gain, loss, hover and per-frame calls leave all state unchanged.
 */
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.ZhuoMian
{
    public class Logic_Interaction_Object_ZhuoMian : MonoBehaviour, ILogic_Interaction
    {
        private void Awake()
        {
        }

        private void Update()
        {
        }

        public bool CanInteraction(GameObject _obj)
        {
            return false;
        }

        public void GainInteraction(GameObject _obj)
        {
        }

        public void InInteraction(GameObject _obj)
        {
        }

        public void InteractionIng(GameObject _obj)
        {
        }

        public void LostInteraction(GameObject _obj)
        {
        }

        public void OutInteraction(GameObject _obj)
        {
        }
    }
}
