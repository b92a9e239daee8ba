/*
 * Prism event whose payload carries two detail label strings, an upper one and a bottom one,
 * stored as passed; StopProcessingEvent is its payload-free counterpart.
 */
using Prism.Events;

namespace PelreNor.Events
{
    public class StartProcessingEvent : PubSubEvent<StartProcessingEventEntity>
    {
    }

    public class StartProcessingEventEntity
    {
        public string detailLabelUp;
        public string detailLabelBottom;

        public StartProcessingEventEntity(string detailLabelUp, string detailLabelBottom)
        {
            this.detailLabelUp = detailLabelUp;
            this.detailLabelBottom = detailLabelBottom;
        }
    }
}
