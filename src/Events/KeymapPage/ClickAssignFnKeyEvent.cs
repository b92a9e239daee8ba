using Prism.Events;

namespace PelreNor.Events.KeymapPage
{
    /// <summary>
    /// Fnキー割り当て機能の説明欄をクリックするイベント
    /// </summary>
    class ClickAssignFnKeyEvent : PubSubEvent
    {
    }
}
