using System;
using UnityEngine.SceneManagement;

namespace TelraTia.Settings
{
    /// <summary>
    /// Base of a settings menu action: holds the game's steps and runs them in order.
    /// </summary>
    public class SettingsFunctionHandler
    {
        private Action[] m_Actions;

        public SettingsFunctionHandler(params Action[] actions)
        {
            m_Actions = actions;
        }

        protected void InvokeActions()
        {
            foreach (Action action in m_Actions)
            {
                if (action != null)
                {
                    action();
                }
            }
        }

        protected static void TriggerFlowAction(string actionKey)
        {
            SingletonComponent<FlowManager>.Instance.TriggerAction(actionKey, null, null, LoadSceneMode.Additive);
        }
    }
}
