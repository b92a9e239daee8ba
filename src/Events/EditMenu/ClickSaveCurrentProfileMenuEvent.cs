using Prism.Events;

namespace PelreNor.Events.EditMenu
{
    /// <summary>
    /// ヘルプメニューのSave current profileクリックイベント
    /// </summary>
    class ClickSaveCurrentProfileMenuEvent : PubSubEvent
    {
    }
}
