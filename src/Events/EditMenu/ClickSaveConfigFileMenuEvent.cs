using Prism.Events;

namespace PelreNor.Events.EditMenu
{
    /// <summary>
    /// ヘルプメニューのSaveボタンクリックイベント
    /// </summary>
    class ClickSaveConfigFileMenuEvent : PubSubEvent
    {
    }
}
