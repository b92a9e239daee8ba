/*
 * Internal Prism event reporting progress as an int CompletedRate; the constructor stores the
 * value as passed, with no clamping to any range.
 */
using Prism.Events;

namespace PelreNor.Events
{
    class NortificateFirmupProgressEvent : PubSubEvent<NortificateFirmupProgressEventEntity>
    {
    }

    class NortificateFirmupProgressEventEntity
    {
        public int CompletedRate;
        public NortificateFirmupProgressEventEntity(int completedRate)
        {
            CompletedRate = completedRate;
        }
    }
}
