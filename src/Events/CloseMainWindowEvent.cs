using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// メインウィンドウをクローズするイベント
    /// </summary>
    class CloseMainWindowEvent : PubSubEvent
    {
    }
}
