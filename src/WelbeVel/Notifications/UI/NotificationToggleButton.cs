/*
 * Mirrors the notification handler's enabled state onto the toggle each time it is enabled. It
 * then writes the user's later changes back through the OnValueChanged hook that ToggleBase wires
 * up.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Common.Api;
using WelbeVel.UI.Api;
using WelbeVel.Notifications.Api;

namespace WelbeVel.Notifications.UI
{
    /// <summary>
    /// A UI element to control the "notifications" section of this plugin.
    /// </summary>
    public class NotificationToggleButton : ToggleBase
    {

        private INotificationHandler _notificationsHandler;

        protected override void OnEnable()
        {
            // The handler is fetched once from WelbeVelManager and reused on later enables.
            if(_notificationsHandler == null)
                _notificationsHandler = WelbeVelManager.NotificationHandler;

            // Set before base.OnEnable adds the listeners, so syncing the display does not call
            // SetEnabledState back.
            _toggle.isOn = _notificationsHandler.GetEnabledState();

            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void OnValueChanged(bool isEnabled)
        {
            _notificationsHandler.SetEnabledState(isEnabled);
        }
    }
}
