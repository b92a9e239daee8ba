/*
 * Prism event for a click on the virtual Fn3 key; its payload only carries the FnMode passed in.
 */
using PelreNor.Models;
using Prism.Events;

namespace PelreNor.Events.Click
{
    public class ClickVirtualFn3KeyEvent : PubSubEvent<ClickVirtualFn3KeyEventEntity>
    {

    }

    public class ClickVirtualFn3KeyEventEntity
    {
        public FnMode fnMode;

        public ClickVirtualFn3KeyEventEntity(FnMode fnMode)
        {
            this.fnMode = fnMode;
        }
    }
}
