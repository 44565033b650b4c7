using UnityEngine;
using System.Collections.Generic;

public class TreeFireSpot : FireSpot
{
    private const string FIRE_STEP_0 = "none";
    private const string FIRE_STEP_1 = "Step01";
    private const string FIRE_STEP_2 = "Step02";
    private const string FIRE_STEP_3 = "Step03";

    private const float MINIMUM_TREE_INTENSITY = 0.05f;
    private const float TIER_1_TREE_INTENSITY = 0.33f;
    private const float TIER_2_TREE_INTENSITY = 0.66f;

    [SerializeField]
    protected List<LandanoAnimatedSprite> m_TreeFires = new List<LandanoAnimatedSprite>();
    [SerializeField]
    protected Renderer m_FlawlessTree;
    [SerializeField]
    protected Renderer m_SemiBurnedTree;
    [SerializeField]
    protected Renderer m_SemiBurnedTree2;
    [SerializeField]
    protected Renderer m_BurnedTree;
    [SerializeField]
    protected DynamicFire m_DynamicFire;
    [SerializeField]
    protected bool m_UseDynamicFire;

    private List<TreeVisual> m_TreeVisuals = new List<TreeVisual>();
    private TreeVisual m_Flawless;
    private TreeVisual m_SemiBurned1;
    private TreeVisual m_SemiBurned2;
    private TreeVisual m_Burned;

    /// <summary>
    /// Start GameObject.
    /// </summary>
    public override void Start()
    {
        base.Start();
        InitializeTrees();
    }

    /// <summary>
    /// Updates the visual representation of the fire.
    /// </summary>
    protected override void UpdateVisual()
    {
        // The tree alphas are updated before the fire sprites, and both read the m_IntensityRatio
        // that the base update sets.
        base.UpdateVisual();
        UpdateTreeVisual();
        UpdateAllFireVisuals();
    }

    /// <summary>
    /// Update the visual representation of fires.
    /// </summary>
    protected void UpdateAllFireVisuals()
    {
        // Only one of the two systems is driven: the sprite list, or the DynamicFire when
        // m_UseDynamicFire is set.
        if (!m_UseDynamicFire)
        {
            foreach (LandanoAnimatedSprite _anim in m_TreeFires)
            {
                UpdateFireVisual(_anim, m_IntensityRatio);
            }
        }
        else if (m_DynamicFire != null)
        {
            m_DynamicFire.Ratio = m_IntensityRatio;
        }
    }

    /// <summary>
    /// Update tree visual based on the current ratio.
    /// </summary>
    protected void UpdateTreeVisual()
    {
        foreach (TreeVisual _visual in m_TreeVisuals)
        {
            _visual.UpdateVisual(m_IntensityRatio);
        }
    }

    /// <summary>
    /// Updates the fire visual.
    /// </summary>
    /// <param name="sprite">Sprite.</param>
    /// <param name="ratio">Ratio.</param>
    protected void UpdateFireVisual(LandanoAnimatedSprite sprite, float ratio)
    {
        string _anim = GetFireAnimationFromRatio(ratio);
        if (_anim == FIRE_STEP_0)
		{
            sprite.Stop();
            sprite.gameObject.SetActive(false);
		}
        else if (sprite.CurrentClip == null || sprite.CurrentClip.ClipName != _anim)
		{
            sprite.gameObject.SetActive(true);
			sprite.Play(_anim, false);
		}
	}

    protected override void OnIntensityReachLevel0()
    {
        base.OnIntensityReachLevel0();
        bool _hasOpaque = false;

        // The first visual in list order that has not locked is made opaque. Any later visual, or
        // one that is already locked, switches off every flame sprite, so the flames also go out
        // when that later visual is reached.
        foreach (TreeVisual _visual in m_TreeVisuals)
        {
            if (!_hasOpaque && _visual.m_CanUpdateVisual)
            {
                _hasOpaque = true;
                _visual.SetOpaque();
            }
            else 
            {
                foreach (LandanoAnimatedSprite _anim in m_TreeFires)
                {
                    _anim.gameObject.SetActive(false);
                }
            }
        }
        // If every visual is locked, the last one added (the burned tree) is made opaque, so
        // m_TreeVisuals must not be empty here.
        if (!_hasOpaque)
        {
            m_TreeVisuals[m_TreeVisuals.Count - 1].SetOpaque();
        }
    }

	/// <summary>
	/// Gets the fire animation from ratio.
	/// </summary>
	/// <returns>The fire animation from ratio.</returns>
    /// <param name="ratio">Ratio.</param>
    private string GetFireAnimationFromRatio(float ratio)
    {
        // Ranges share their boundaries, so exactly 0.33 picks Step01 and exactly 0.66 picks
        // Step02, because the earlier test wins. Ratios below 0.05 fall through to "none".
        if (ratio >= MINIMUM_TREE_INTENSITY && ratio <= TIER_1_TREE_INTENSITY)
		{
			return FIRE_STEP_1;
		}
        if (ratio >= TIER_1_TREE_INTENSITY && ratio <= TIER_2_TREE_INTENSITY)
		{
			return FIRE_STEP_2;
		}
        if (ratio >= TIER_2_TREE_INTENSITY)
		{
			// Step03 is the only stage that sets m_MaxFireReached true, and any ratio under 0.05
			// clears it. A ratio from 0.05 up to below 0.66 leaves it unchanged.
			m_MaxFireReached = true;
			return FIRE_STEP_3;
		}
        m_MaxFireReached = false;
        return FIRE_STEP_0;
    }
    /// <summary>
    /// Initializes the trees.
    /// </summary>
    private void InitializeTrees()
    {
        // The flawless tree starts visible (Init(false)) but is never reversed. It turns fully
        // opaque at ratio 0.5, then locks and hides itself.
        m_Flawless = new TreeVisual();
        m_Flawless.m_HideOnMax = true;
        m_Flawless.m_MinRatio = TIER_1_TREE_INTENSITY;
        m_Flawless.m_MaxRatio = 0.5f;
        m_Flawless.m_Renderer = m_FlawlessTree;
        // Each visual gets its own material copy so that alpha changes do not affect other
        // renderers that share the original material.
        m_Flawless.m_TreeMaterial = new Material(m_FlawlessTree.material);
        m_Flawless.Init(false);

        m_SemiBurned1 = new TreeVisual();
        m_SemiBurned1.m_ReverseRatio = false;
        m_SemiBurned1.m_HideOnMax = true;
        m_SemiBurned1.m_MinRatio = TIER_1_TREE_INTENSITY;
        m_SemiBurned1.m_MaxRatio = 0.5f;
        m_SemiBurned1.m_Renderer = m_SemiBurnedTree;
        m_SemiBurned1.m_TreeMaterial = new Material(m_SemiBurnedTree.material);
        m_SemiBurned1.Init();

        m_SemiBurned2 = new TreeVisual();
        m_SemiBurned2.m_ReverseRatio = true;
        m_SemiBurned2.m_MinRatio = 0.5f;
        m_SemiBurned2.m_MaxRatio = 0.85f;
        m_SemiBurned2.m_Renderer = m_SemiBurnedTree2;
        m_SemiBurned2.m_TreeMaterial = new Material(m_SemiBurnedTree2.material);
        m_SemiBurned2.Init();

        m_Burned = new TreeVisual();
        m_Burned.m_ReverseRatio = false;
        m_Burned.m_MinRatio = 0.5f;
        m_Burned.m_MaxRatio = 1.0f;
        m_Burned.m_Renderer = m_BurnedTree;
        m_Burned.m_TreeMaterial = new Material(m_BurnedTree.material);
        m_Burned.Init();

        // The order in this list matters: OnIntensityReachLevel0 makes the first unlocked visual
        // opaque, and falls back to the last one.
        m_TreeVisuals.Add(m_Flawless);
        m_TreeVisuals.Add(m_SemiBurned1);
        m_TreeVisuals.Add(m_SemiBurned2);
        m_TreeVisuals.Add(m_Burned);
    }

    #region TreeVisual class

    /// <summary>
    /// Represents a visual tree.
    /// </summary>
    private class TreeVisual
    {
        /// <summary>
        /// Minimum ratio that will show this tree.
        /// </summary>
        public float m_MinRatio;

        /// <summary>
        /// Maximum ratio that will show this tree.
        /// </summary>
        public float m_MaxRatio = 1;
        /// <summary>
        /// Whether this tree is ready to update its visual.
        /// </summary>
        public bool m_CanUpdateVisual = true;
        /// <summary>
        /// Whether we should hide this tree when max ratio is achieved.
        /// </summary>
        public bool m_HideOnMax;
        /// <summary>
        /// Reverse the ratio. The closest to min, the fastest we show it (alpha increases faster).
        /// Else, the closest to max, the fastest we show it.
        /// </summary>
        public bool m_ReverseRatio = true;
        
        /// <summary>
        /// The material of the tree.
        /// </summary>
        public Material m_TreeMaterial;
        /// <summary>
        /// The reference to the renderer.
        /// </summary>
        public Renderer m_Renderer;

        
        /// <summary>
        /// Initialize the TreeVisual.
        /// </summary>
        /// <param name="isHiddenAtStart">Whether this tree is hidden at start of scene.</param>
        public void Init(bool isHiddenAtStart = true)
        {
            if (isHiddenAtStart)
            {
                Color _hideColor = m_TreeMaterial.color;
                _hideColor.a = 0;
                m_TreeMaterial.color = _hideColor;
                m_Renderer.material = m_TreeMaterial;
            }
        }

        /// <summary>
        /// Updates the visual alpha from the given ratio.
        /// </summary>
        public void UpdateVisual(float ratio)
        {
            // Below the visual's own range its alpha is left as it was, not reset to its starting
            // value.
            if (ratio < m_MinRatio)
            {
                return;
            }

            if (m_CanUpdateVisual)
            {
                // A tree becomes visible at m_MinRatio. For the burned tree (0.5 to 1.0) a ratio
                // of 0.75 gives alpha 0.5. For SemiBurned2 (reversed, 0.5 to 0.85) a ratio of
                // 0.675 gives alpha 0.5, and it fades out as the ratio rises.
                float _alpha = (ratio - m_MinRatio) / (m_MaxRatio - m_MinRatio);
                if (m_ReverseRatio)
                {
                    _alpha = 1 - _alpha;
                }
                Color _color = m_TreeMaterial.color;
                _color.a = _alpha;
                m_TreeMaterial.color = _color;
                m_Renderer.material = m_TreeMaterial;

                // A reversed visual locks at alpha 0 and a forward one locks at alpha 1. After
                // that, ratio changes no longer affect it, so a fire that dies down does not bring
                // back a faded or hidden tree.
                if (_alpha >= 1 || (_alpha <= 0 && m_ReverseRatio))
                {
                    m_CanUpdateVisual = false;
                    if (m_HideOnMax)
                    {
                        m_Renderer.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the visual opaque.
        /// </summary>
        public void SetOpaque()
        {
            Color _color = m_TreeMaterial.color;
            _color.a = 1;
            m_TreeMaterial.color = _color;
            m_Renderer.material = m_TreeMaterial;
        }
    }

    #endregion
}
