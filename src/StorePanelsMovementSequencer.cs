/*
 * Runs the store's opening reveal as a chain of callbacks. The left pack panel animates in, then
 * the right one; then both titles show and every child StoreRevealer starts its wipe. A 0.35
 * second timer ticked in Update then tells the store view the sequence is done and shows the
 * discount panels. StartSequence sets the timer's callback, so it must run before the timer fires.
 */
using TelraTia.Extensions;
using UnityEngine;
using Debug = TelraTia.Utils.LogErrorUtility;

public class StorePanelsMovementSequencer : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_LeftPackPanel, m_LeftPackPanelTitle, m_RightPackPanel, m_RightPackPanelTitle;
    [SerializeField]
    private CustomStoreView m_StoreView;

    [SerializeField] 
    UIPanel[] m_DiscountPanels;
    private Timer m_RevealTimer = new Timer(0);

    public virtual void StartSequence()
    {
        if (m_LeftPackPanel != null)
        {
            m_LeftPackPanel.PanelAnimationComplete = OnLeftPanelRevealed;
            m_LeftPackPanel.Show(false, true);
        }

        m_RevealTimer.m_OnDone = OnSequenceEnded;
    }

    protected virtual void Update()
    {
        m_RevealTimer.Update();
    }

    void OnLeftPanelRevealed(bool isHidden)
    {
        if (m_RightPackPanel != null)
        {
            m_RightPackPanel.PanelAnimationComplete = OnRightPanelRevealed;
            m_RightPackPanel.Show(false, true);
        }
    }

    void OnRightPanelRevealed(bool isHidden)
    {
        m_LeftPackPanelTitle.Show(false, true);
        m_RightPackPanelTitle.Show(false, true);

        var revealers = GetComponentsInChildren<StoreRevealer>();


        m_RevealTimer.Start(0.35f);
        revealers.ForEach(storeRevealer => storeRevealer.StartReveal());
    }


    void OnSequenceEnded()
    {
        m_StoreView.OnStartSequenceFinished();


        // Each discount panel's renderers are switched on before the panel is shown, so its
        // contents are visible.
        m_DiscountPanels.ForEach(panel =>
        {
            panel.GetComponentsInChildren<Renderer>()
                .ForEach(renderer => { renderer.enabled = true; });

            panel.Show(true, true);
        });
    }
}
