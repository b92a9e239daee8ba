/*
 * Payload-free Prism event; publishing it only notifies subscribers, passing them no data.
 */
using Prism.Events;

namespace PelreNor.Events
{
    public class ClickControlZEvent : PubSubEvent
    {
    }
}
