using TelraTia.Extensions;
using RescueBots.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.Progression
{
    /// <summary>
    /// Runtime state of the mission being played. StartMission sets the data,
    /// InitializeMissionSequence builds the hazards, and Clean resets everything.
    /// </summary>
    public class MissionDefinition : ScriptableObject
    {

        #region internal members
        private MissionData m_MissionData;
        private bool m_IsInitialized;
        private GameEnums.eDisasterType m_CurrentDisaster = GameEnums.eDisasterType.NONE;
        private string m_CurrentDisasterName = string.Empty;
        private HashSet<GameEnums.eBotType> m_SelectedBots = new HashSet<GameEnums.eBotType>();
        private List<Hazard> m_Hazards = new List<Hazard>();
        private Hazard m_CurrentHazard;
        private DateTime? m_StartTime = null;
        #endregion
        /// <summary>
        /// Indicates whether or not the Mission Definition has been prepared to run.
        /// </summary>
        public bool IsActive { get { return m_MissionData != null; } }

        /// <summary>
        /// Returns true if all hazards have been completed.
        /// </summary>
        public bool IsCompleted
        {
            // Not initialized counts as not completed, even with an empty hazard list. After
            // initialization, an empty list counts as completed.
            get
            {
                for (int i = 0; i < m_Hazards.Count; i++)
                {
                    if (!m_Hazards[i].IsCompleted)
                    {
                        return false;
                    }
                }
                return m_IsInitialized;
            }
        }

        /// <summary>
        /// Returns true if this is a Special mission.
        /// </summary>
        public bool IsBossFight { get { return m_MissionData != null && m_MissionData.IsBossFight; } }

        /// <summary>
        /// Returns true if this is the last special mission.
        /// </summary>
        public bool IsFinalBoss { get { return IsBossFight && MissionManager.Instance.HasReachedFinalBoss(); } }
        /// <summary>
        /// Type of the disaster being played.
        /// </summary>
        public GameEnums.eDisasterType CurrentDisaster { get { return m_CurrentDisaster; } }
        public string CurrentDisasterString { get { return m_CurrentDisasterName; } }        
        /// <summary>
        /// Gets the MissionData that this Mission Definition was started with.
        /// </summary>
        public MissionData MissionData { get { return m_MissionData; } }
        /// <summary>
        /// Number of base characters required to complete this definition.
        /// </summary>
        public int BotRequirement { get { return m_MissionData == null ? 0 : m_MissionData.CharacterRequirementCount; } }
        /// <summary>
        /// Characters that will compose this Mission.
        /// </summary>
        public HashSet<GameEnums.eBotType> SelectedBots { get { return m_SelectedBots; } }
        /// <summary>
        /// Gets the list of Hazards in this definition.
        /// </summary>
        public List<Hazard> Hazards { get { return m_Hazards; } }
        /// <summary>
        /// The current active hazard.
        /// </summary>
        public Hazard CurrentHazard { get { return m_CurrentHazard; } }
        /// <summary>
        /// The type of current active hazard, eHazardType.NONE if no active hazard.
        /// </summary>
        public GameEnums.eHazardType CurrentHazardType
        {
            get
            {
                if (m_CurrentHazard == null)
                    return GameEnums.eHazardType.NONE;
                else
                    return m_CurrentHazard.HazardType;
            }
        }
        /// <summary>
        /// The current hazard asset name.
        /// </summary>
        public string CurrentHazardName
        {
            get
            {
                if (m_CurrentHazard == null)
                    return string.Empty;
                else
                    return m_CurrentHazard.HazardTypeName;
            }
        }

        /// <summary>
        /// The last played hazard.
        /// </summary>
        public Hazard LastPlayedHazard { get; set; }

        /// <summary>
        /// Prepares the Mission Definition to be Completed.
        /// </summary>
        /// <param name="missionData">Data determining the requirements for the Mission.</param>
        public void StartMission(MissionData missionData)
        {
            // Clean first so hazards and selected bots from a previous mission never carry over.
            Clean();
            m_MissionData = missionData;
            m_CurrentDisaster = m_MissionData.DisasterType;
            m_CurrentDisasterName = m_CurrentDisaster.ToString().EnumToAssetName();

            Telemetry.Disaster_Started(m_CurrentDisasterName);
            Telemetry.Timer_Disaster_Start_Timer(m_CurrentDisasterName);
            //since the telemetry timer is not always accurate we have to calculate time ourselves
            m_StartTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Completes the initialization of the Mission Sequence.
        /// </summary>
        public bool InitializeMissionSequence(List<GameEnums.eBotType> bots = null)
        {
            // Callers must pass bots for non-boss missions. OnCharactersSelected copies the list,
            // and a null list throws there.
            if (!IsBossFight)
            {
                Telemetry.Disaster_Press_Play(m_CurrentDisasterName);
                OnCharactersSelected(bots);

                foreach (GameEnums.eBotType selectedBot in m_SelectedBots)
                {
                    Telemetry.Bots_Selected(selectedBot.ToString().EnumToAssetName());
                }
            }
            else
            {
                //no BotType selection for Boss Fights
                ForceCharacterSequence();
            }
            m_IsInitialized = true;
            // False signals that the selection could not meet the character requirement, for
            // example when required forms added extra bots.
            return m_SelectedBots.Count == m_MissionData.CharacterRequirementCount;
        }

        /// <summary>
        /// Ends the mission.
        /// </summary>
        public void CompleteMission()
        {
            if (m_StartTime != null)
            {
                var deltaTime = (DateTime.UtcNow - (DateTime)m_StartTime);
                Telemetry.Disaster_Completed(m_CurrentDisasterName, ((int)deltaTime.TotalSeconds).ToString());
            }

            OnMissionEnded();
        }

        /// <summary>
        /// Generic mission end clean up. Called from CompleteMission and when reloading Level.
        /// </summary>
        public void OnMissionEnded()
        {
            EndCurrentHazard();
            // The timer name comes from MissionManager's current disaster, not
            // m_CurrentDisasterName, so both must agree for the timer to close.
            Telemetry.Timer_Disaster_End_Timer(MissionManager.Instance.CurrentDisaster.ToString().EnumToAssetName());
        }

        /// <summary>
        /// Cleans up the Mission Definition.
        /// </summary>
        public void Clean()
        {
            m_MissionData = null;
            m_CurrentDisaster = GameEnums.eDisasterType.NONE;
            m_CurrentDisasterName = string.Empty;
            m_IsInitialized = false;
            m_SelectedBots.Clear();
            m_Hazards.Clear();
            m_CurrentHazard = null;
            LastPlayedHazard = null;
            m_StartTime = null;
        }

        /// <summary>
        /// Returns true if a hazard of input type exists.
        /// </summary>
        public bool HasHazardOfType(GameEnums.eHazardType hazardType)
        {
            Hazard hazard;
            return HasHazardOfType(hazardType, out hazard);
        }

        /// <summary>
        /// Returns true if a hazard of input type exists and outputs it.
        /// </summary>
        public bool HasHazardOfType(GameEnums.eHazardType hazardType, out Hazard hazard)
        {
            hazard = m_Hazards.Find(x => x.HazardType == hazardType);
            return hazard != null;
        }

        /// <summary>
        /// Sets current hazard to the first incomplete one of input type.
        /// </summary>
        /// <param name="hazardType">Type of hazard sent.</param>
        public void SetCurrentHazard(GameEnums.eHazardType hazardType)
        {
            // Only incomplete hazards are picked, so replaying a finished type leaves no current
            // hazard and sends no telemetry.
            m_CurrentHazard = m_Hazards.Find(x => x.IsCompleted == false && x.HazardType == hazardType);
            if (m_CurrentHazard != null)
            {
                Telemetry.Minigame_Selected(m_CurrentHazard.HazardTypeName, m_CurrentDisasterName);
            }
        }

        /// <summary>
        /// Sets current Hazard to the first in the sequence.
        /// </summary>
        public void SetCurrentHazard()
        {
            // Leaves the current hazard unchanged when every hazard is complete.
            for (int i = 0; i < m_Hazards.Count; i++)
            {
                if (!m_Hazards[i].IsCompleted)
                {
                    m_CurrentHazard = m_Hazards[i];
                    break;
                }
            }
        }

        /// <summary>
        /// Starts the current hazard.
        /// </summary>
        public void OnCurrentHazardStarted()
        {
            if (m_CurrentHazard != null)
            {
                m_CurrentHazard.StartHazard();
            }
        }

        /// <summary>
        /// Completes the current hazard.
        /// </summary>
        public void OnCurrentHazardCompleted()
        {
            if (m_CurrentHazard != null)
            {
                m_CurrentHazard.CompleteHazard();
                EndCurrentHazard();
            }
        }

        /// <summary>
        /// Ends the current hazard without completing it.
        /// </summary>
        public void EndCurrentHazard()
        {
            if (m_CurrentHazard != null)
            {
                m_CurrentHazard.EndHazard();
                LastPlayedHazard = m_CurrentHazard;
                m_CurrentHazard = null;
            }
        }

        /// <summary>
        /// Set all hazards to completed state.
        /// </summary>
        public void ForceComplete()
        {
            // Marks the mission initialized so IsCompleted can report true even if setup never
            // ran.
            m_IsInitialized = true;
            for (int i = 0; i < m_Hazards.Count; ++i)
            {
                m_Hazards[i].StartHazard();
                m_Hazards[i].CompleteHazard();
            }
            EndCurrentHazard();
        }

        #region internal functions
        /// <summary>
        /// Calculates which hazards are to be created based on the Characters the player owns and the MissionData calculated in the MapNode.
        /// </summary>
        /// <param name="bots">Characters that the player will use to complete the definition.</param>
        private void OnCharactersSelected(List<GameEnums.eBotType> bots)
        {
            // Assigns hazards in three passes: hazards named as requirements, then bot overrides,
            // then the remaining forms for the leftover bots. The set drops duplicate hazard
            // types.
            HashSet<GameEnums.eHazardType> hazards = new HashSet<GameEnums.eHazardType>();
            m_SelectedBots = new HashSet<GameEnums.eBotType>(bots);
            List<GameEnums.eBotType> botsNeedingHazards = new List<GameEnums.eBotType>(bots);
            List<string> requirements = new List<string>(m_MissionData.Requirements);
            GameEnums.sOwner? botOwner;

            //if we have a required form, make sure we add the type if we don't already have it
            for (int i = 0; i < requirements.Count; ++i)
            {
                // A requirement with an owner is a hazard name, not a form. It adds its bot even
                // if unselected, and Enum.Parse throws if the name is not an eHazardType.
                botOwner = GameEnums.GetHazardOwner(requirements[i]);
                if (botOwner != null)
                {
                    if (!m_SelectedBots.Contains(botOwner.Value.Type))
                    {
                        m_SelectedBots.Add(botOwner.Value.Type);
                    }

                    botsNeedingHazards.Remove(botOwner.Value.Type);
                    hazards.Add((GameEnums.eHazardType)Enum.Parse(typeof(GameEnums.eHazardType), requirements[i]));
                    requirements.RemoveAt(i);
                    // Steps back after RemoveAt so the next entry is not skipped.
                    i--;
                }
            }

            GameEnums.eHazardType assignedHazard;
            GameEnums.sOwner? hazardOwner;
            List<string> overridesToBeRemoved = new List<string>();
            string strHazardType;

            //get the Hazards required by the mission, match them with the selected bots if you can and remove them from reqs/bots
            for (int i = 0; i < m_MissionData.BotOverrides.Count; ++i)
            {
                hazardOwner = GameEnums.GetHazardOwner(m_MissionData.BotOverrides[i]);

                if (hazardOwner != null)
                {
                    if (botsNeedingHazards.Contains(hazardOwner.Value.Type))
                    {
                        strHazardType = hazardOwner.Value.Form.ToString();
                        // An override is used only if a requirement of its form remains. Otherwise
                        // it is retried in the next pass against any requirement.
                        if (requirements.Remove(strHazardType))
                        {

                            assignedHazard = (GameEnums.eHazardType)Enum.Parse(typeof(GameEnums.eHazardType), m_MissionData.BotOverrides[i]);
                            if (assignedHazard != GameEnums.eHazardType.NONE)
                            {
                                hazards.Add(assignedHazard);
                                botsNeedingHazards.Remove(hazardOwner.Value.Type);
                                continue;
                            }
                        }

                        overridesToBeRemoved.Add(m_MissionData.BotOverrides[i]);
                    }
                }
                else
                {
                    Debug.LogError("MissionDefinition: Undefined BotOverride " + m_MissionData.BotOverrides[i]);
                }
            }

            for (int i = 0; i < overridesToBeRemoved.Count; ++i)
            {
                if (requirements.Count == 0)
                {
                    Debug.LogError("MissionDefinition: Requirement list is empty, could not assign override " + overridesToBeRemoved[i]);
                    break;
                }

                hazardOwner = GameEnums.GetHazardOwner(overridesToBeRemoved[i]);
                if (hazardOwner != null)
                {
                    if (botsNeedingHazards.Contains(hazardOwner.Value.Type))
                    {
                        assignedHazard = (GameEnums.eHazardType)Enum.Parse(typeof(GameEnums.eHazardType), overridesToBeRemoved[i]);
                        if (assignedHazard != GameEnums.eHazardType.NONE)
                        {
                            // Uses up an arbitrary remaining requirement, the first one, because
                            // the form of the override did not match.
                            requirements.RemoveAt(0);
                            hazards.Add(assignedHazard);
                            botsNeedingHazards.Remove(hazardOwner.Value.Type);
                            overridesToBeRemoved.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }

            GameEnums.eBotForm form = GameEnums.eBotForm.BOT;
            int selectReqIndex = 0;

            for (int i = 0; i < botsNeedingHazards.Count; ++i)
            {
                if (requirements.Count == 0)
                {
                    Debug.LogError("MissionDefinition: Requirement list is empty, could not assign bot " + botsNeedingHazards[i].ToString());
                    break;
                }

                selectReqIndex = 0;
                assignedHazard = GameEnums.eHazardType.NONE;
                if (GameEnums.HasFormException(m_CurrentDisaster, botsNeedingHazards[i], ref form))
                {
                    //get the matching alternate form        
                    GameEnums.eBotForm alternateForm = (GameEnums.eBotForm)(1 - (int)form);
                    // A form exception makes the bot use the other of the two forms. If no
                    // requirement has that form, index 0 is consumed anyway through Max(0, -1).
                    selectReqIndex = Mathf.Max(0, requirements.FindIndex(x => { return string.Compare(x, alternateForm.ToString()) == 0; }));
                    assignedHazard = GameEnums.GetAssociatedHazard(botsNeedingHazards[i], alternateForm);
                }
                else
                {
                    //if no form exception just pick randomly
                    selectReqIndex = UnityEngine.Random.Range(0, requirements.Count);
                    // When no hazard exists for this pairing, the bot stays in the list and the
                    // loop moves on without consuming a requirement.
                    assignedHazard = GameEnums.GetAssociatedHazard(botsNeedingHazards[i].ToString(), requirements[selectReqIndex]);
                }

                if (assignedHazard != GameEnums.eHazardType.NONE)
                {
                    hazards.Add(assignedHazard);
                    requirements.RemoveAt(selectReqIndex);
                    botsNeedingHazards.RemoveAt(i);
                    i--;
                }
            }

            foreach (var hazard in hazards)
            {
                m_Hazards.Add(new Hazard(hazard, m_CurrentDisaster));
            }
        }

        /// <summary>
        /// Forces a set amount of characters depending on the boss type.
        /// </summary>
        private void ForceCharacterSequence()
        {
            // forceAll is always IsFinalBoss here, because this method is only called for boss
            // fights.
            bool forceAll = !IsBossFight || IsFinalBoss;

            HashSet<GameEnums.eHazardType> hazards = new HashSet<GameEnums.eHazardType>();

            for (int i = 0; i < m_MissionData.Requirements.Count; ++i)
            {
                // Each requirement lists alternative hazards split by commas. The first usable one
                // wins because of the break below.
                var reqParts = m_MissionData.Requirements[i].Split(MissionData.REQUIREMENT_SPLIT);
                for (var j = 0; j < reqParts.Length; j++)
                {
                    if (!Enum.IsDefined(typeof(GameEnums.eHazardType), reqParts[j]))
                    {
                        Debug.LogError("Excepting requirement entry to be eHazardType.");
                        continue;
                    }

                    var barierType = (GameEnums.eHazardType)Enum.Parse(typeof(GameEnums.eHazardType), reqParts[j]);
                    var hazardOwner = GameEnums.GetHazardOwner(reqParts[j]);
                    if (hazardOwner == null)
                    {
                        continue;
                    }

                    // Hazards whose bot is not purchased are skipped, so a requirement can produce
                    // no hazard at all.
                    if (!(StoreUtilities.IsItemPurchased(hazardOwner.Value.Type.ToString())))
                    {
                        continue;
                    }

                    // solved bosses are only played again on the final boss
                    if (forceAll || MissionManager.Instance.GetCompletionCount(m_MissionData.DisasterType, barierType) == 0)
                    {
                        m_SelectedBots.Add(hazardOwner.Value.Type);
                        hazards.Add(barierType);
                        break;
                    }
                }
            }

            // Creating hazards
            foreach (var hazard in hazards)
            {
                m_Hazards.Add(new Hazard(hazard, m_CurrentDisaster));
            }
        }
        #endregion
    }
}
