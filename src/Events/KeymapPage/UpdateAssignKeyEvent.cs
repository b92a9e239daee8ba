/*
 * Prism event whose payload pairs a ProfileData keymap with an FnMode; the constructor stores the
 * ProfileData reference as given, so the publisher and subscribers share one object.
 */
using PelreNor.Models;
using PelreNor.Models.Definitions;
using Prism.Events;

namespace PelreNor.Events.KeymapPage
{
    /// <summary>
    /// キー割り当て機能を更新するイベント
    /// </summary>
    public class UpdateAssignKeyEvent : PubSubEvent<UpdateAssignKeyEventEntity>
    {
    }

    /// <summary>
    /// キー割り当て機能を更新するイベントで利用するクラス
    /// </summary>
    public class UpdateAssignKeyEventEntity
    {
        public ProfileData ProfileKeymapData;
        public FnMode FnMode;

        public UpdateAssignKeyEventEntity(ProfileData profileKeymapData, FnMode fnMode)
        {
            this.ProfileKeymapData = profileKeymapData;
            this.FnMode = fnMode;
        }
    }
}
