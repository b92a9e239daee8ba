/*
 * Internal Prism event whose payload wraps a KeyboardData reference, shared rather than copied,
 * for subscribers that run the virtual keyboard's slide animation.
 */
using PelreNor.Models;
using Prism.Events;

namespace PelreNor.Events
{
    /// <summary>
    /// 仮想キーボードのスライドアニメーションイベント
    /// </summary>
    class UpdateSlideAnimationEvent : PubSubEvent<UpdateSlideAnimationEventEntity>
    {
    }

    public class UpdateSlideAnimationEventEntity
    {
        public KeyboardData keyboardData;
        public UpdateSlideAnimationEventEntity(KeyboardData keyboardData)
        {
            this.keyboardData = keyboardData;
        }
    }
}
