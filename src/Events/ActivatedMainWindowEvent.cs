using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// メインウィンドウをアクティブにするイベント
    /// </summary>
    class ActivatedMainWindowEvent : PubSubEvent
    {
    }
}
