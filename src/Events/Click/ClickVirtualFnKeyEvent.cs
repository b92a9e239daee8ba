/*
 * Prism event for a click on the virtual Fn key; its payload only carries the FnMode passed in.
 */
using PelreNor.Models;
using Prism.Events;

namespace PelreNor.Events.Click
{
    public class ClickVirtualFnKeyEvent : PubSubEvent<ClickVirtualFnKeyEventEntity>
    {

    }

    public class ClickVirtualFnKeyEventEntity
    {
        public FnMode fnMode;

        public ClickVirtualFnKeyEventEntity(FnMode fnMode)
        {
            this.fnMode = fnMode;
        }
    }
}
