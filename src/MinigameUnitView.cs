/*
 * Shows the hazard minigame buttons for one disaster and launches the one that is clicked. On load
 * it reads the disaster passed under "DISASTER". It hides and drops any button whose name is not a
 * hazard type, or whose hazard is listed by GameEnums.GetHazardExceptions for that disaster. It
 * then observes the remaining buttons. A click builds a minigame key from the disaster and hazard
 * names and triggers the "GO_TO_MINI_GAME" action.
 */
using TelraTia.Extensions;
using RescueBots.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MinigameUnitView : View {

    GameEnums.eDisasterType m_DisasterType;
    [SerializeField]
    List<UIButton> m_MinigameButtons = new List<UIButton>();

    protected override void OnDestroy() {
        base.OnDestroy();
        foreach (var element in m_MinigameButtons) {
            element.UnregisterObserver(this);
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters) {
        base.OnViewLoaded(parameters);

        // The indexer throws if the caller supplied no "DISASTER" entry.
        m_DisasterType = (GameEnums.eDisasterType)parameters["DISASTER"];

        var blacklist = GameEnums.GetHazardExceptions(m_DisasterType);

        // The loop walks backwards so that RemoveAt only shifts entries already visited. For
        // example, removing index 3 of 5 leaves indices 0 to 2 in place.
        for (int i = m_MinigameButtons.Count - 1; i >= 0; i--) {
            var assetName = m_MinigameButtons[i].gameObject.name.AssetNameToEnum();
            if (Enum.IsDefined(typeof(GameEnums.eHazardType), assetName)) {
                var type = (GameEnums.eHazardType)Enum.Parse(typeof(GameEnums.eHazardType), assetName);
                if (!blacklist.Contains(type)) {
                    // Only a defined hazard absent from the exception list reaches this continue
                    // and is kept.
                    continue;
                }
            }
           
            m_MinigameButtons[i].gameObject.SetActive(false);
            m_MinigameButtons.RemoveAt(i);
        }

        m_MinigameButtons.ForEach(delegate (UIButton button) {
            button.RegisterObserver(this);
        });
    }

    public override void OnNotify(ISubject subject, object args) {
        if (subject is UIButton && ((UIButton)subject).IsFired(subject, args)) {
            var assetName = ((UIButton)subject).gameObject.name;
            assetName = assetName.AssetNameToEnum();
            if (Enum.IsDefined(typeof(GameEnums.eHazardType), assetName)) {
                var type = (GameEnums.eHazardType)Enum.Parse(typeof(GameEnums.eHazardType), assetName);
                var parameters = new Dictionary<string, object>();
                // The key joins the disaster name and the hazard name with an underscore, disaster
                // first.
                parameters.Add("MINIGAME_KEY", m_DisasterType.ToString() + "_" + type.ToString());
                SingletonComponent<FlowManager>.Instance.TriggerAction(
                    "GO_TO_MINI_GAME",
                    parameters
                );
            }
        }
    }
}
