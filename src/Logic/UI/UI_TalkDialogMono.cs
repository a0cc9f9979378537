/*
 * Spawns a speech bubble: a free object is taken from talkInfoPool, given its target and text,
 * placed under mainAreaTransform and then activated.
 */
using TMPro;
using UnityEngine;

namespace MelriRo.Logic.UI
{
    public class UI_TalkDialogMono: MonoBehaviour
    {
        [Header("组件")]
        [SerializeField] private ObjectPoolManager talkInfoPool;
        [SerializeField] private Transform mainAreaTransform;


        public void ShowTalkInfo(Transform _followTransform, string _talkContent)
        {
            GameObject talkInfoObj = talkInfoPool.GetFreeObject;
            talkInfoObj.GetComponent<UI_TalkDialog_TalkInfoMono>().SetFollowTransform(_followTransform);
            talkInfoObj.GetComponent<UI_TalkDialog_TalkInfoMono>().SetContent(_talkContent);
            // With worldPositionStays false the local position is kept, so the world position set
            // just before may shift; LateUpdate puts the bubble back on its target each frame.
            talkInfoObj.transform.SetParent(mainAreaTransform, false);
            // Activating last lets the bubble's OnEnable reset its timer after setup.
            talkInfoObj.SetActive(true);
        }
    }
}
