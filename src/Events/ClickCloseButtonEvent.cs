using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// 終了ボタンクリックイベント
    /// </summary>
    class ClickCloseButtonEvent : PubSubEvent
    {
    }
}
