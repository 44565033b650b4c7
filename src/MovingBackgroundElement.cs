/*
 * Moves one background decoration from its spawn point toward a fixed target, growing its anchor
 * from unit scale toward a maximum as it travels down the screen. Spawn resets the anchor, applies
 * a random horizontal offset, optionally picks a random sprite from the atlas and randomizes the
 * fire ratio. From then on, Update moves the element on each unpaused frame until its owner clears
 * IsMoving. The pause state also pauses and resumes the optional fire.
 */
using UnityEngine;
using TelraTia.LandanoAnimations;

public class MovingBackgroundElement : MonoBehaviour
{

    [SerializeField]
    private float m_SpeedFactor;

    [SerializeField]
    private Transform m_Anchor;

    [SerializeField]
    private LandanoSprite m_Sprite;

    [SerializeField]
    private MinMaxFloat m_XOffset;

    [SerializeField]
    private Vector3 m_MaxScale;

    [Header("Fire")]
    [SerializeField]
    private DynamicFire m_Fire;

    [SerializeField]
    private bool m_RandomizeSprites = true;


    /// <summary>
    /// Set by Spawn and cleared from outside through the IsMoving setter; while it is false, Move
    /// leaves the element in place.
    /// </summary>
    private bool m_IsMoving;
    private Vector3 m_TargetPosition;
    private bool m_IsInitialized;

    private float m_GameSpeed = 1.0f;

    private float m_ScreenHeight = 1.0f;
    private float m_ScreenTopPositionY;

    public bool IsMoving
    {
        get
        {
            return m_IsMoving;
        }
        set
        {
            m_IsMoving = value;
        }
    }

    public float GameSpeed
    {
        get
        {
            return m_GameSpeed;
        }
        set
        {
            m_GameSpeed = value;
        }
    }

    private void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            if (m_Fire != null)
            {
                m_Fire.Pause();
            }
        }
        else
        {
            Move();
            if (m_Fire != null)
            {
                m_Fire.Resume();
            }
        }
            
    }

    public void Initialize(Vector3 targetPosition)
    {
        if (!m_IsInitialized)
        {
            // Only the first target is kept; later Initialize calls, such as the one made on each
            // respawn, are ignored.
            m_TargetPosition = targetPosition;
            m_IsInitialized = true;

            m_ScreenHeight = CameraManager.Instance.MainCamera.orthographicSize * 2.0f;
            m_ScreenTopPositionY = CameraManager.Instance.MainCamera.orthographicSize;
        }
    }

    public void Spawn()
    {
        m_IsMoving = true;

        m_Anchor.localScale = Vector3.one;
        Vector3 newPosition = Vector3.zero;
        // The random offset is applied to the anchor rather than the root, so the root's path
        // toward the target is unchanged and only the visual shifts sideways.
        newPosition.x = UnityEngine.Random.Range(m_XOffset.Min, m_XOffset.Max);
        m_Anchor.localPosition = newPosition;

        if (m_RandomizeSprites)
        {
            // The integer overload of Range excludes the maximum, so the index always falls inside
            // the sprite list.
            int spriteIndex = UnityEngine.Random.Range(0, m_Sprite.AtlasData.Sprites.Count);
            m_Sprite.SwitchSprite(m_Sprite.AtlasData.Sprites[spriteIndex]);
        }

        if (m_Fire != null)
        {
            m_Fire.Ratio = UnityEngine.Random.Range(0.0f, 1.0f);
        }
    }

    private void Move()
    {
        if (m_IsMoving)
        {
            // Scale follows the anchor's y: with height 10 and top 5, an anchor at y = 0 is
            // halfway between unit scale and m_MaxScale.
            m_Anchor.localScale = Vector3.Lerp(Vector3.one, m_MaxScale, Mathf.Abs(m_Anchor.position.y - m_ScreenTopPositionY) / m_ScreenHeight);

            // The step is game speed times this element's factor, per second of frame time.
            transform.position = Vector3.MoveTowards(transform.position, m_TargetPosition, m_GameSpeed * Time.deltaTime * m_SpeedFactor);
        }   
    }
}
