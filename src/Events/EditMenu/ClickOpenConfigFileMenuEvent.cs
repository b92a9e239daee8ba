using Prism.Events;

namespace PelreNor.Events.EditMenu
{
    /// <summary>
    /// ヘルプメニューのOpenボタンクリックイベント
    /// </summary>
    class ClickOpenConfigFileMenuEvent : PubSubEvent
    {
    }
}
