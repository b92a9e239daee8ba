using Prism.Events;

namespace PelreNor.Events.EditMenu
{
    /// <summary>
    /// ヘルプメニューのRollback allクリックイベント
    /// </summary>
    class ClickRollbackAllMenuEvent : PubSubEvent
    {
    }
}
