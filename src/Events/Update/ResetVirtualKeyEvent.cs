/*
 * Payload-free Prism event; subscribers receive only the notification, no data.
 */
using Prism.Events;

namespace PelreNor.Events.Update
{
    public class ResetVirtualKeyEvent : PubSubEvent
    {
    }
}
