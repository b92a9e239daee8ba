/*
 * Prism event whose payload pairs a usage id with the AssignKey it was assigned to.
 */
using PelreNor.Models;
using PelreNor.Views;
using Prism.Events;

namespace PelreNor.Events.KeymapPage
{
    public class ClickAssignKeyEvent : PubSubEvent<ClickAssignKeyEventEntity>
    {
    }

    /// <summary>
    /// IClickablePropertyのプロパティを操作するイベント
    /// </summary>
    public class ClickAssignKeyEventEntity
    {
        /// <summary>
        /// UsageId
        /// </summary>
        public int UsageId;

        /// <summary>
        /// Usageを割り当てた AssignKey
        /// </summary>
        public AssignKey AssignKey;

        public ClickAssignKeyEventEntity(int usageId, AssignKey assignKey)
        {
            this.UsageId = usageId;
            this.AssignKey = assignKey;
        }

        /// <summary>
        /// Uses -1 and null as the empty values, so a subscriber must check for them before it
        /// reads UsageId or touches AssignKey.
        /// </summary>
        public ClickAssignKeyEventEntity()
        {
            UsageId = -1;
            AssignKey = null;
        }
    }
}
