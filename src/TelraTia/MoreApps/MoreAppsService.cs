/*
 * Tracks the More Apps button's current status and notifies listeners through
 * onMoreAppStatusChanged each time SetMoreAppsStatus is called.
 */
using System;

using TelraTia.Configurations;
using TelraTia.Telemetry;

namespace TelraTia.MoreApps
{
	public class MoreAppsService
	{
        public enum eMoreAppsButtonStatus
        {
            /// <summary>
            /// As the first member, this is the status until SetMoreAppsStatus is first called.
            /// </summary>
            UNKOWN,
            DISPLAYED,
            HIDDEN,
            WILL_DISPLAY,
            SLIDING_OUT,
            SLIDING_IN,
            ACTIVE,
            IN_ACTIVE,
            INTERNAL_ERROR,
            NO_APP_ICONS_FOUND,
            SWITCH_ICON
        }

        #region Event Listeners
        /// <summary>
        /// Starts as an empty handler so that Invoke needs no null check.
        /// </summary>
        public System.Action<eMoreAppsButtonStatus> onMoreAppStatusChanged = status => { };
        #endregion

        eMoreAppsButtonStatus m_CurrentStatus;
        public eMoreAppsButtonStatus CurrentStatus
        {
            get { return m_CurrentStatus; }
        }

        public void SetMoreAppsStatus(eMoreAppsButtonStatus status)
        {
            m_CurrentStatus = status;
            onMoreAppStatusChanged.Invoke(status);
        }
	}
}
