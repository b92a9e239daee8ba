using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// 終了ボタン有効イベント
    /// </summary>
    class EnableCloseButtonEvent : PubSubEvent
    {
    }
}
