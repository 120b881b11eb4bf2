/*
 * Keeps two maps from action to a multicast delegate, one for presses and one for releases.
 * Subscribe and Unsubscribe combine a callback into, or remove it from, the delegate stored for
 * that action. ButtonChanged picks the map by isPressed and calls every callback for the action
 * with a new InputEventData that carries the action.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// The input layer tells it when a button changes; it calls that action's subscribers.
    /// </summary>
    public class InputService : IInputService
    {
        private readonly Dictionary<VPP_MappingManager.EnumAction, Action<InputEventData>> pressed = new Dictionary<VPP_MappingManager.EnumAction, Action<InputEventData>>();
        private readonly Dictionary<VPP_MappingManager.EnumAction, Action<InputEventData>> released = new Dictionary<VPP_MappingManager.EnumAction, Action<InputEventData>>();

        public void SubscribeButtonPressed(Action<InputEventData> callback, VPP_MappingManager.EnumAction action)
        {
            // A missing key reads as null, and null + callback is the callback itself, so no setup
            // is needed; subscribing the same callback twice calls it twice.
            pressed[action] = Get(pressed, action) + callback;
        }

        public void SubscribeButtonReleased(Action<InputEventData> callback, VPP_MappingManager.EnumAction action)
        {
            released[action] = Get(released, action) + callback;
        }

        public void UnsubscribeButtonPressed(Action<InputEventData> callback, VPP_MappingManager.EnumAction action)
        {
            // Removing the last callback stores null under the key, which ButtonChanged treats as
            // having no subscribers; removing a callback that was never added leaves the delegate
            // unchanged.
            pressed[action] = Get(pressed, action) - callback;
        }

        public void UnsubscribeButtonReleased(Action<InputEventData> callback, VPP_MappingManager.EnumAction action)
        {
            released[action] = Get(released, action) - callback;
        }

        public void ButtonChanged(VPP_MappingManager.EnumAction action, bool isPressed)
        {
            // If one callback throws, the later callbacks in the delegate are not called and the
            // exception leaves ButtonChanged.
            Get(isPressed ? pressed : released, action)?.Invoke(new InputEventData { action = action });
        }

        private static Action<InputEventData> Get(Dictionary<VPP_MappingManager.EnumAction, Action<InputEventData>> handlers, VPP_MappingManager.EnumAction action)
        {
            handlers.TryGetValue(action, out Action<InputEventData> handler);
            return handler;
        }
    }
}
