/*
 * MissionData holds one mission's disaster type, requirement strings, bot overrides, upsell flag
 * and ID, and round-trips them through a Hashtable keyed by the constants below. Serialize writes
 * the concrete class name, and ParseMission uses it to rebuild the same subclass through its
 * (Hashtable, int) constructor, which runs the virtual Deserialize. CharacterRequirementCount is
 * never stored; Deserialize recomputes it from the loaded requirements. IDs are assigned
 * afterwards by SetMissionId, which advances counters the caller owns, or by SetPostProgressionId.
 */
using TelraTia.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.Progression
{
    [Serializable]
    public class MissionData : ISerializable
    {
        private const string MISSION_TYPE = "MissionType";
        private const string DISASTER_TYPE = "DisasterType";
        private const string REQUIREMENTS = "Requirements";
        private const string OVERRIDES = "Overrides";
        private const string IS_UPSELL = "IsUpsell";
        private const string MISSION_ID = "MissionId";
        /// <summary>
        /// Separator for alternatives packed into one requirement string; MissionDefinition splits
        /// on it and takes the first usable part.
        /// </summary>
        public const char REQUIREMENT_SPLIT = ',';

        [SerializeField]
        private GameEnums.eDisasterType m_DisasterType = GameEnums.eDisasterType.NONE;
        [SerializeField]
        private List<string> m_Requirements = new List<string>();
        /// <summary>
        /// Neither field is marked for Unity serialization, so they persist only through Serialize
        /// and Deserialize.
        /// </summary>
        private List<string> m_BotOverrides = new List<string>();
        private bool m_IsUpsell;

        public MissionData()
        {}

        public MissionData(GameEnums.eDisasterType disasterType, int requirementCount)
        {
            m_DisasterType = disasterType;
            for (int i = 0; i < requirementCount; ++i)
            {
                // Random.Range with int bounds excludes the upper bound, so each requirement is
                // the eBotForm whose value is 0 or 1, stored as its name.
                GameEnums.eBotForm form = (GameEnums.eBotForm)UnityEngine.Random.Range(0, 2);
                m_Requirements.Add(form.ToString());
            }
            // Set directly rather than through RefreshRequirementCount, so here it always equals
            // the number of requirements.
            CharacterRequirementCount = requirementCount;
        }

        public MissionData(Hashtable serialization, int serializedVersion)
        {
            // A subclass override of Deserialize runs here, before the subclass's own constructor
            // body.
            Deserialize(serialization, serializedVersion);
        }

        public GameEnums.eDisasterType DisasterType { get { return m_DisasterType; } }
        public IList<string> Requirements { get { return m_Requirements.AsReadOnly(); } }
        public int CharacterRequirementCount { get; set; }
        public IList<string> BotOverrides { get { return m_BotOverrides.AsReadOnly(); } }
        public bool IsBossFight { get { return m_DisasterType == GameEnums.eDisasterType.MORBOTS; } }
        public bool DidReveal { get; set; }
        public string MissionId { get; private set; }

        public static MissionData ParseMission(Hashtable serialization, int serializedVersion)
        {
            MissionData data = null;
            string missionType = string.Empty;

            // Returns null when the table is null or the type key is missing or empty; an
            // unresolvable name is logged and also yields null.
            if (serialization != null && serialization.TryGetValue(MISSION_TYPE, ref missionType) && !string.IsNullOrEmpty(missionType))
            {
                System.Type type = System.Type.GetType(missionType);
                if (type != null)
                {
                    // The resolved type needs a constructor taking (Hashtable, int); otherwise
                    // Activator throws.
                    data = (MissionData)Activator.CreateInstance(type, serialization, serializedVersion);
                }
                else
                {
                    Debug.LogError(missionType + " is not a valid class type.");
                }
            }
            return data;
        }

        /// <summary>
        /// Upsell IDs count on from the current mission counter without advancing it and bump only
        /// the upsell counter. With missionCounter 3, an upsell gets "UPM3", the next upsell
        /// "UPM4", and the next normal mission still gets "M3".
        /// </summary>
        public void SetMissionId(ref int missionCounter, ref int upsellCounter)
        {
            if (m_IsUpsell)
            {
                MissionId = "UPM" + (missionCounter + upsellCounter);
                upsellCounter++;
            }
            else if (IsBossFight)
            {
                // Boss fights share the main counter, so with missionCounter 3 this gives "BF3"
                // and the next normal mission gets "M4".
                MissionId = "BF" + missionCounter;
                missionCounter++;
            }
            else
            {
                MissionId = "M" + missionCounter;
                missionCounter++;
            }
        }

        public void SetPostProgressionId(int generationNb)
        {
            MissionId = "R" + generationNb;
        }

        private void RefreshRequirementCount()
        {
            // A boss fight needs one character per requirement.
            if(IsBossFight)
            {
                CharacterRequirementCount = m_Requirements.Count;
            }
            else
            {
                CharacterRequirementCount = 0;
                HashSet<GameEnums.eBotType> bots = new HashSet<GameEnums.eBotType>();
                for (int i = 0; i < m_Requirements.Count; ++i)
                {
                    GameEnums.sOwner? owner = GameEnums.GetHazardOwner(m_Requirements[i]);
                    // Requirements without an owner each count, while owned ones count once per
                    // bot type. For example, two hazards of the same bot plus one form string give
                    // 2.
                    if(owner == null || bots.Add(owner.Value.Type))
                    {
                        CharacterRequirementCount++;
                    }
                }
            }
        }

        public virtual Hashtable Serialize()
        {
            Hashtable hash = new Hashtable();
            // ParseMission resolves this name to recreate the same subclass.
            hash.Add(MISSION_TYPE, GetType().ToString());
            hash.Add(DISASTER_TYPE, m_DisasterType.ToString());
            ArrayList tempArray = new ArrayList();
            for (int i = 0; i < m_Requirements.Count; i++)
            {
                tempArray.Add(m_Requirements[i]);
            }
            hash.Add(REQUIREMENTS, tempArray);
            tempArray = new ArrayList();

            for (int i = 0; i < m_BotOverrides.Count; i++)
            {
                tempArray.Add(m_BotOverrides[i]);
            }
            hash.Add(OVERRIDES, tempArray);
            hash.Add(IS_UPSELL, m_IsUpsell);
            hash.Add(MISSION_ID, MissionId);
            return hash;
        }

        public virtual void Deserialize(Hashtable serialization, int serializedVersion)
        {
            string decoded = string.Empty;
            // A missing or unrecognised name leaves the current disaster type unchanged, which is
            // NONE on a new instance.
            if (serialization.TryGetValue(DISASTER_TYPE, ref decoded) && Enum.IsDefined(typeof(GameEnums.eDisasterType), decoded))
            {
                m_DisasterType = (GameEnums.eDisasterType)Enum.Parse(typeof(GameEnums.eDisasterType), decoded);
            }
            // Clearing first makes a repeated Deserialize replace the requirement list rather than
            // append to it.
            m_Requirements.Clear();
            ArrayList tempArray = null;

            if (serialization.TryGetValue(REQUIREMENTS, ref tempArray) && tempArray != null)
            {
                // Each element is cast to string, so a non-string entry throws
                // InvalidCastException.
                foreach (string decodedString in tempArray)
                {
                    m_Requirements.Add(decodedString);
                }
            }

            // Must run after the requirements are loaded, because the count is derived from them.
            RefreshRequirementCount();

            m_BotOverrides.Clear();

            if (serialization.TryGetValue(OVERRIDES, ref tempArray) && tempArray != null)
            {
                foreach (string decodedString in tempArray)
                {
                    m_BotOverrides.Add(decodedString);
                }
            }

            serialization.TryGetValue(IS_UPSELL, ref m_IsUpsell);

            string missionId = string.Empty;
            // MissionId is replaced only when the lookup succeeds, so a table without the key
            // keeps any existing ID.
            if (serialization.TryGetValue(MISSION_ID, ref missionId))
            {
                MissionId = missionId;
            }
        }
    }
}
