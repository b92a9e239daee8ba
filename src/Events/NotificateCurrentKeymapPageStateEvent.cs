/*
 * Prism event that publishes a KeymapPageState wrapped in an entity, unlike
 * ChangeKeymapPageStateEvent, which carries KeymapPageState directly as its payload.
 */
using PelreNor.Models;
using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// キーマップページのステートを通知するイベント
    /// </summary>
    public class NotificateCurrentKeymapPageStateEvent : PubSubEvent<NotificateCurrentKeymapPageStateEventEntity>
    {
    }

    public class NotificateCurrentKeymapPageStateEventEntity
    {
        public KeymapPageState keymapPageState;
        public NotificateCurrentKeymapPageStateEventEntity(KeymapPageState keymapPageState)
        {
            this.keymapPageState = keymapPageState;
        }
    }
}
