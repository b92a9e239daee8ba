using PelreNor.Models;
using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// キーマップページのステート変更イベント
    /// </summary>
    public class ChangeKeymapPageStateEvent : PubSubEvent<KeymapPageState>
    {
    }
}
