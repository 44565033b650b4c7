/*
 * Sends the player from the disaster menu to the minigame menu for whichever disaster's button was
 * pressed. Child buttons are collected and observed when the view loads and unregistered when it
 * is destroyed. A button is matched to a disaster by comparing its object name with each disaster
 * type's asset name.
 */
using TelraTia.Extensions;
using RescueBots.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DisasterUnitView : View {
    public const string DISASTER_TYPE_KEY = "DisasterType";
    public const string GO_TO_MINIGAME_MENU_ACTION = "MINIGAME_MENU";

    List<UIButton> m_DisasterButtons = new List<UIButton>();

    protected override void OnDestroy() {
        base.OnDestroy();
        foreach (var element in m_DisasterButtons) {
            element.UnregisterObserver(this);
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters) {
        base.OnViewLoaded(parameters);

        // Buttons are gathered from the children present at load time, so until then OnDestroy
        // walks an empty list.
        m_DisasterButtons = GetComponentsInChildren<UIButton>().ToList();
        m_DisasterButtons.ForEach(delegate (UIButton button) {
            button.RegisterObserver(this);
        });
    }

    public override void OnNotify(ISubject subject, object args) {
        if (subject is UIButton && ((UIButton)subject).IsFired(subject, args)) {
            var diasterTypes = Enum.GetValues(typeof(GameEnums.eDisasterType));
            foreach (GameEnums.eDisasterType value in diasterTypes) {
                // A button whose name matches no disaster type triggers nothing. The break stops
                // at the first match.
                if (value.ToString().EnumToAssetName().Equals(((UIButton)subject).gameObject.name)) {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    // MinigameUnitView reads this "DISASTER" entry back and casts it to the
                    // disaster enum.
                    parameters.Add("DISASTER", value);
                    SingletonComponent<FlowManager>.Instance.TriggerAction(
                        GO_TO_MINIGAME_MENU_ACTION,
                        parameters
                    );
                    break;
                }
            }
        }
    }
}
