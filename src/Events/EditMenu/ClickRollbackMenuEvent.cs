using Prism.Events;

namespace PelreNor.Events.EditMenu
{
    /// <summary>
    /// ヘルプメニューのRollbackクリックイベント
    /// </summary>
    class ClickRollbackMenuEvent : PubSubEvent
    {
    }
}
