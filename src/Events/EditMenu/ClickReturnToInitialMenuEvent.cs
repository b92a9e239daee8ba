using Prism.Events;

namespace PelreNor.Events.EditMenu
{
    /// <summary>
    /// ヘルプメニューのReturn to initialクリックイベント
    /// </summary>
    class ClickReturnToInitialMenuEvent : PubSubEvent
    {
    }
}
