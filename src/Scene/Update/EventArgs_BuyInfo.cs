using System;
using MelriRo.Common.Event;

namespace MelriRo.Scene.Update
{
    /// <summary>
    /// 购买对话框的内容：文本、价格、是否满级，以及对话框关闭时的回调（是否购买）
    /// </summary>
    public class EventArgs_BuyInfo : IEventArgs
    {
        public string contentText;
        public int money;
        public bool isMax;
        public Action<bool> onDialogFinish;
    }
}
