using Prism.Events;

namespace PelreNor.Events.Click
{
    /// <summary>
    /// Fn2キー割り当て機能の説明欄をクリックするイベント
    /// </summary>
    class ClickAssignFn2KeyEvent : PubSubEvent
    {
    }
}
