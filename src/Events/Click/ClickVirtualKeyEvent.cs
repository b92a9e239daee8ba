/*
 * Prism event for a click on a virtual key; the payload pairs the key number with the FnMode, both
 * stored as given with no range check.
 */
using PelreNor.Models;
using Prism.Events;

namespace PelreNor.Events.Click
{
    public class ClickVirtualKeyEvent : PubSubEvent<ClickVirtualKeyEventEntity>
    {

    }

    public class ClickVirtualKeyEventEntity
    {
        public int KeyNumber;
        public FnMode fnMode;

        public ClickVirtualKeyEventEntity(int keyNumber, FnMode fnMode)
        {
            this.KeyNumber = keyNumber;
            this.fnMode = fnMode;
        }
    }
}
