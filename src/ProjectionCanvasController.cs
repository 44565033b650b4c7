/*
 * Paints the projection mask onto a drawing canvas, mapping world points through a camera's
 * viewport into canvas coordinates. FollowPath draws a line behind a probe in LateUpdate until the
 * probe reaches its generator, then stamps the generator and tells the sonar controller. ErasePath
 * reruns the same probe with the erase brush, after which the path is reported hidden and the
 * probe dropped. The reveals tween a full-screen brush up around the boulder, hold, tween it back
 * down and then report to the controller.
 */
using System.Collections;
using UnityEngine;
using TelraTia.Drawing;
using Canvas = TelraTia.Drawing.Canvas;

public class ProjectionCanvasController : MonoBehaviour
{
    /// <summary>
    /// The size of the brush when drawing the path between probes and generator.
    /// </summary>
    private const float PATH_BRUSH_SIZE = 0.1f;

    /// <summary>
    /// The size of the brush when drawing the generator.
    /// </summary>
    private const float GENERATOR_BRUSH_SIZE = 0.25f;

    /// <summary>
    /// The size of the brush when revealing the boulder.
    /// </summary>
    private const float BOULDER_REVEAL_BRUSH_SIZE = 0.3f;

    /// <summary>
    /// The size of the brush when revealing the entire screen.
    /// </summary>
    private const float FULL_SCREEN_BRUSH_SIZE = 4f;

    /// <summary>
    /// How much bigger should the brush be when erasing.
    /// </summary>
    private const float ERASE_BRUSH_SIZE_RATIO = 1.3f;

    private const float CLEAR_BRUSH_SIZE_RATIO = 1024f;

    /// <summary>
    /// How much time should the animation take to reveal the boulder?
    /// </summary>
    private const float FINAL_REVEAL_SCALE_TIME = 1f;

    private const float INITIAL_REVEAL_HOLD_TIME = 2f;

    private const float FINAL_REVEAL_HOLD_TIME = 0.5f;

    [SerializeField]
    private Canvas m_Canvas = null;
    [SerializeField]
    private Texture m_DrawStamp = null;
    [SerializeField]
    private Texture m_ClearStamp = null;
    [SerializeField]
    private Camera m_Camera = null;

    /// <summary>
    /// Erase strokes are 1.3 times wider than blend strokes, so the 0.1 path is erased at 0.13 and
    /// the 0.25 generator dot at 0.325.
    /// </summary>
    float BrushModeSize
    {
        get { return m_Canvas.m_BrushMode == Canvas.eBrushMode.BLEND ? 1f : ERASE_BRUSH_SIZE_RATIO; }
    }

    private Probe m_ProbeToFollow = null;
    private bool m_DoFollowProbe = false;
    /// <summary>
    /// Holds a world position while following a probe but a canvas position during reveals.
    /// </summary>
    private Vector3 m_PreviousFollowPosition = Vector3.zero;

    private Timer m_InitialRevealHoldTimer = new Timer(INITIAL_REVEAL_HOLD_TIME);
    private Timer m_FinalRevealHoldTimer = new Timer(FINAL_REVEAL_HOLD_TIME);

    private void Awake()
    {
        CameraManager.Instance.ApplyAspect(m_Camera);

        m_InitialRevealHoldTimer.IsHandlingPauseManager = true;
        // When a hold ends, the brush tweens back down to boulder size.
        m_InitialRevealHoldTimer.m_OnDone = ()=> { DoInitialScaling(false); };

        m_FinalRevealHoldTimer.IsHandlingPauseManager = true;
        m_FinalRevealHoldTimer.m_OnDone = ()=> { DoFinalScaling(false); };
    }

    private void Update()
    {
        m_InitialRevealHoldTimer.Update();
        m_FinalRevealHoldTimer.Update();
    }

    /// <summary>
    /// Runs after every Update of the frame, so each segment ends at the probe's position for this
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        if (null != m_ProbeToFollow && m_DoFollowProbe)
        {
            if (!m_ProbeToFollow.HasReachedGenerator)
            {
                // Viewport coordinates run from 0 to 1, so scaling by the canvas size gives canvas
                // pixels; viewport x 0.5 on a 1024-wide canvas becomes 512.
                Vector2 previousUVPosition = m_Camera.WorldToViewportPoint(m_PreviousFollowPosition) * m_Canvas.m_CanvasSize;
                Vector2 followUVPosition = m_Camera.WorldToViewportPoint(m_ProbeToFollow.transform.position) * m_Canvas.m_CanvasSize;
                m_Canvas.RenderLine(previousUVPosition, followUVPosition);
                m_PreviousFollowPosition = m_ProbeToFollow.transform.position;
            }
            else
            {
                // Following stops first, so the generator is stamped and the controller notified
                // only once per pass.
                m_DoFollowProbe = false;
                DrawGenerator();

                // The brush mode tells which pass ended: a drawing pass reports the arrival, and
                // an erasing pass reports the path hidden.
                if (m_Canvas.m_BrushMode == Canvas.eBrushMode.BLEND)
                {
                    ((BoulderSonarController)MinigameController.Instance).OnProbeReachedGenerator();
                }
                else
                {
                    ((BoulderSonarController)MinigameController.Instance).OnProjectionPathHidden(m_ProbeToFollow.Generator);
                    // The probe is kept after the drawing pass because ErasePath reuses it, and is
                    // cleared only once the erase pass is done.
                    m_ProbeToFollow = null;
                }
            }
        }
    }

    /// <summary>
    /// Follows the specified path.
    /// </summary>
    /// <param name="probeToFollow">Probe to follow.</param>
    public void FollowPath(Probe probeToFollow)
    {
        m_ProbeToFollow = probeToFollow;
        m_Canvas.SwitchBrushMode(Canvas.eBrushMode.BLEND);

        DoFollowPath();
    }

    /// <summary>
    /// Erases the projection path.
    /// </summary>
    public void ErasePath()
    {
        // Requires the probe from the preceding FollowPath to still be set, since DoFollowPath
        // moves it again.
        m_Canvas.SwitchBrushMode(Canvas.eBrushMode.ERASE);

        DoFollowPath();
    }

    /// <summary>
    /// Activates the initial reveal.
    /// </summary>
    /// <param name="boulderPosition">Boulder position.</param>
    public void InitialReveal(Vector3 boulderPosition)
    {
        // Stored in canvas coordinates, which OnUpdateFinalReveal stamps directly.
        m_PreviousFollowPosition = m_Camera.WorldToViewportPoint(boulderPosition) * m_Canvas.m_CanvasSize;

        DoInitialScaling(true);
    }

    public void FinalReveal(Vector3 boulderPosition)
    {
        m_PreviousFollowPosition = m_Camera.WorldToViewportPoint(boulderPosition) * m_Canvas.m_CanvasSize;

        DoFinalScaling(true);
    }

    private void DoFollowPath()
    {
        m_DoFollowProbe = true;
        m_Canvas.BrushScale = PATH_BRUSH_SIZE * BrushModeSize;
        m_ProbeToFollow.StartMoving(m_Canvas.m_BrushMode == Canvas.eBrushMode.ERASE);
        // Resets the line start to the probe so the first segment does not begin at an old point.
        m_PreviousFollowPosition = m_ProbeToFollow.transform.position;
    }

    void DrawGenerator()
    {
        m_Canvas.BrushScale = GENERATOR_BRUSH_SIZE * BrushModeSize;
        Vector2 generatorPosition = m_Camera.WorldToViewportPoint(m_ProbeToFollow.Generator.Position) * m_Canvas.m_CanvasSize;
        // A line with equal ends stamps a single dot at the generator.
        m_Canvas.RenderLine(generatorPosition, generatorPosition);
    }

    void DoInitialScaling(bool scaleUp)
    {
        // Scale up the reveal.
        Hashtable scaleHash = new Hashtable();
        // Scaling up grows the brush from 0.3 to 4 with easeInCirc over 1 second, then starts the
        // hold timer. Scaling down reverses this with easeOutCirc and ends the reveal.
        scaleHash.Add("from", scaleUp ? BOULDER_REVEAL_BRUSH_SIZE : FULL_SCREEN_BRUSH_SIZE);
        scaleHash.Add("to", scaleUp ? FULL_SCREEN_BRUSH_SIZE : BOULDER_REVEAL_BRUSH_SIZE);
        scaleHash.Add("time", FINAL_REVEAL_SCALE_TIME);
        scaleHash.Add("easetype", scaleUp ? iTween.EaseType.easeInCirc : iTween.EaseType.easeOutCirc);
        // iTween calls OnUpdateFinalReveal by name each frame, passing the tweened size.
        scaleHash.Add("onupdate", "OnUpdateFinalReveal");
        scaleHash.Add("onupdatetarget", gameObject);
        scaleHash.Add("oncomplete", scaleUp ? "OnInitialRevealScaledUp" : "OnInitialRevealCompleted");
        scaleHash.Add("oncompletetarget", gameObject);

        iTween.ValueTo(gameObject, scaleHash);
    }

    void DoFinalScaling(bool scaleUp)
    {
        // Scale up the reveal.
        Hashtable scaleHash = new Hashtable();
        scaleHash.Add("from", scaleUp ? BOULDER_REVEAL_BRUSH_SIZE : FULL_SCREEN_BRUSH_SIZE);
        scaleHash.Add("to", scaleUp ? FULL_SCREEN_BRUSH_SIZE : BOULDER_REVEAL_BRUSH_SIZE);
        scaleHash.Add("time", FINAL_REVEAL_SCALE_TIME);
        scaleHash.Add("easetype", scaleUp ? iTween.EaseType.easeInCirc : iTween.EaseType.easeOutCirc);
        scaleHash.Add("onupdate", "OnUpdateFinalReveal");
        scaleHash.Add("onupdatetarget", gameObject);
        scaleHash.Add("oncomplete", scaleUp ? "OnFinalRevealScaledUp" : "OnFinalRevealCompleted");
        scaleHash.Add("oncompletetarget", gameObject);

        iTween.ValueTo(gameObject, scaleHash);
    }

    void OnUpdateFinalReveal(float brushSize)
    {
        // Redraws from a cleared canvas every frame: first a blend dot of the tweened size, then
        // an erased hole at the boulder.
        m_Canvas.Clear(Color.clear);

        // Draw the entire screen reveal.
        m_Canvas.SwitchBrushMode(Canvas.eBrushMode.BLEND);
        m_Canvas.BrushScale = brushSize * BrushModeSize;
        m_Canvas.RenderLine(m_PreviousFollowPosition, m_PreviousFollowPosition);

        // Cut a hole for the boulder.
        m_Canvas.SwitchBrushMode(Canvas.eBrushMode.ERASE);
        // The hole is 0.3 × 1.3 = 0.39, so at the tween's 0.3 start it erases the whole dot. At a
        // size of 4, only the boulder area stays uncovered.
        m_Canvas.BrushScale = BOULDER_REVEAL_BRUSH_SIZE * BrushModeSize;
        m_Canvas.RenderLine(m_PreviousFollowPosition, m_PreviousFollowPosition);
    }

    void OnInitialRevealScaledUp()
    {
        m_InitialRevealHoldTimer.Start();
    }

    void OnFinalRevealScaledUp()
    {
        m_FinalRevealHoldTimer.Start();
    }

    /// <summary>
    /// Hands control back to the controller, which advances the minigame to its next state.
    /// </summary>
    void OnInitialRevealCompleted()
    {
        ((BoulderSonarController)MinigameController.Instance).OnInitialRevealCompleted();
    }
    
    /// <summary>
    /// The controller then marks the current state done and plays the boulder's victory.
    /// </summary>
    void OnFinalRevealCompleted()
    {
        ((BoulderSonarController)MinigameController.Instance).OnFinalRevealCompleted();
    }
}
