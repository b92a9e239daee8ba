/*
 * Prism event whose payload type, DragAndDropEventEntity, declares no members, so subscribers
 * receive no data.
 */
using Prism.Events;

namespace PelreNor.Events
{
    public class DragAssignKeyEvent : PubSubEvent<DragAndDropEventEntity>
    {
    }

    /// <summary>
    /// IDroppablePropertyのプロパティを操作するイベント
    /// </summary>
    public class DragAndDropEventEntity
    {
    }
}
