/*
 * Subscribes or unsubscribes a callback for the press or the release of one action; an unsubscribe
 * must name the same action and kind that were used to subscribe.
 */
using System;

namespace TellaDor.Services
{
    public interface IInputService
    {
        void SubscribeButtonPressed(Action<InputEventData> callback, VPP_MappingManager.EnumAction action);
        void SubscribeButtonReleased(Action<InputEventData> callback, VPP_MappingManager.EnumAction action);
        void UnsubscribeButtonPressed(Action<InputEventData> callback, VPP_MappingManager.EnumAction action);
        void UnsubscribeButtonReleased(Action<InputEventData> callback, VPP_MappingManager.EnumAction action);
    }
}
