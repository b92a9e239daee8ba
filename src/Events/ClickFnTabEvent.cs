using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// Fnキータブクリックイベント
    /// </summary>
    class ClickFnTabEvent : PubSubEvent
    {
    }
}
