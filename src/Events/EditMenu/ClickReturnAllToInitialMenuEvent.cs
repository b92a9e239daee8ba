using Prism.Events;

namespace PelreNor.Events.EditMenu
{
    /// <summary>
    /// ヘルプメニューのReturn all to initialクリックイベント
    /// </summary>
    class ClickReturnAllToInitialMenuEvent : PubSubEvent
    {
    }
}
