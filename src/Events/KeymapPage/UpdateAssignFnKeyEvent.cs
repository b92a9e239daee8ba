using PelreNor.Models;
using Prism.Events;

namespace PelreNor.Events.KeymapPage
{
    /// <summary>
    /// Fnキー割り当て機能を更新するイベント
    /// </summary>
    public class UpdateAssignFnKeyEvent : PubSubEvent<FnMode>
    {
    }
}
