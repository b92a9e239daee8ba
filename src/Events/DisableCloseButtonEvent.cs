using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// 終了ボタン無効イベント
    /// </summary>
    class DisableCloseButtonEvent : PubSubEvent
    {
    }
}
