using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// プログレスバーを閉じるイベント
    /// </summary>
    public class StopProcessingEvent : PubSubEvent
    {
    }
}
