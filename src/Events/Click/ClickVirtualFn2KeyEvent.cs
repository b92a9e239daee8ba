/*
 * Prism event for a click on the virtual Fn2 key; its payload only carries the FnMode passed in.
 */
using PelreNor.Models;
using Prism.Events;

namespace PelreNor.Events.Click
{
    public class ClickVirtualFn2KeyEvent : PubSubEvent<ClickVirtualFn2KeyEventEntity>
    {

    }

    public class ClickVirtualFn2KeyEventEntity
    {
        public FnMode fnMode;

        public ClickVirtualFn2KeyEventEntity(FnMode fnMode)
        {
            this.fnMode = fnMode;
        }
    }
}
