using Prism.Events;

namespace PelreNor.Events.Click
{
    /// <summary>
    /// Fn3キー割り当て機能の説明欄をクリックするイベント
    /// </summary>
    class ClickAssignFn3KeyEvent : PubSubEvent
    {
    }
}
