/*
 * Prism pub/sub event whose payload holds one flag, IsInteractive, set once by the constructor and
 * read by subscribers.
 */
using Prism.Events;

namespace PelreNor.Events
{
    public class ChangeVirtualKeyboardInteractiveEvent : PubSubEvent<ChangeVirtualKeyboardInteractiveEventEntity>
    {
    }

    public class ChangeVirtualKeyboardInteractiveEventEntity
    {
        public bool IsInteractive;
        public ChangeVirtualKeyboardInteractiveEventEntity(bool isInteractive)
        {
            IsInteractive = isInteractive;
        }
    }
}
