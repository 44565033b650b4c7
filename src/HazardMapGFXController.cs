/*
 * Shows per-hazard map visuals that match the current mission. Start builds a lookup from the
 * inspector list, then UpdateAllGFX checks each configured hazard type against the mission's
 * hazards. A missing hazard gives NO_DISASTER, a completed one COMPLETED, and any other
 * IN_PROGRESS. HazardGFXData then turns on the matching DisasterGFXData, turns the others off and
 * updates its common graphics.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HazardMapGFXController : MonoBehaviour
{
  public enum eCompletionType
  {
    NO_DISASTER = 0,
    IN_PROGRESS,
    COMPLETED
  }
  
  [Serializable]
  public class HazardGFXData
  {
    [SerializeField] public GameEnums.eHazardType m_HazardType;
    [SerializeField] public HazardCommonGFX m_HazardCommonGFX  = null;
    [SerializeField] public DisasterGFXData m_NoDisasterGFX     = null;
    [SerializeField] public DisasterGFXData m_InProgressGFX     = null;
    [SerializeField] public DisasterGFXData m_CompletedGFX      = null;

    /// <summary>
    /// Filled by InitializeHazardGFXData; a second call throws, because Dictionary.Add rejects a
    /// duplicate key.
    /// </summary>
    private Dictionary<eCompletionType, DisasterGFXData> m_Datas = new Dictionary<eCompletionType, DisasterGFXData>();

    public void InitializeHazardGFXData()
    {
      m_Datas.Add(eCompletionType.NO_DISASTER, m_NoDisasterGFX);
      m_Datas.Add(eCompletionType.IN_PROGRESS, m_InProgressGFX);
      m_Datas.Add(eCompletionType.COMPLETED  , m_CompletedGFX);
    }

    public void ActivateGFX(eCompletionType completionType)
    {
      foreach (KeyValuePair<eCompletionType, DisasterGFXData> entry in m_Datas)
      {
        // Null slots are skipped in both branches, so a state with no graphics leaves every other
        // state switched off.
        if (entry.Key == completionType && entry.Value != null)
        {
          entry.Value.ActivateDisasterGFX();
        }
        else
        {
          if (entry.Value != null)
          {
            entry.Value.ActivateDisasterGFX(isActive:false);
          } 
        }
      }

      if (m_HazardCommonGFX != null)
      {
        m_HazardCommonGFX.UpdateHazardCommonGFX(completionType);
      }
    }
  }

  [SerializeField] protected List<HazardGFXData> m_HazardGFX = new List<HazardGFXData>();

  private Dictionary<GameEnums.eHazardType, HazardGFXData> m_HazardDatas = new Dictionary<GameEnums.eHazardType, HazardGFXData>();

  #region MonoBehaviour

  protected void Start()
  {
    Initialize();
    UpdateAllGFX();
  }

  #endregion

  public void Initialize()
  {
    foreach(HazardGFXData data in m_HazardGFX)
    {
      data.InitializeHazardGFXData();
      // Each hazard type may appear only once in m_HazardGFX, and Initialize may run only once,
      // since Add throws on a repeated key.
      m_HazardDatas.Add(data.m_HazardType, data);
    }
  }

  public void UpdateAllGFX()
  {
    var hazards = MissionManager.Instance.CurrentMission.Hazards;

    foreach (KeyValuePair<GameEnums.eHazardType, HazardGFXData> entry in m_HazardDatas)
    {
      // Only the first mission hazard of this type decides its state.
      Hazard enterHazard = hazards.Find(x => { return entry.Key == x.HazardType; });

      if (enterHazard != null)
      {
        if (enterHazard.IsCompleted)
        {
          entry.Value.ActivateGFX(eCompletionType.COMPLETED);
        }
        else
        {
          entry.Value.ActivateGFX(eCompletionType.IN_PROGRESS);
        }
      }
      else
      {
        entry.Value.ActivateGFX(eCompletionType.NO_DISASTER);
      }
    }
  }
}
