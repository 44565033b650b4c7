using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    /// <summary>
    /// Controls the laser arm behaviour: the angle in which the laser should move based on the user's touch and
    /// to play the proper arm animation.
    /// </summary>
    public class LaserArmController : ArmController
    {
        /* CONSTANTS */

        private const string CONFIG_KEY_LASER_WIDTH = "LaserMinigameWidthOfLaser"; // the value to set the scale of the laser width
        private const string BUMBLEBEE_ARM_ANIM = "Bumblebee_Rotation_Arm";        // the name of the anim clip to play when the arm rotates
        private const string BUMBLEBEE_BODY_ANIM = "Bumblebee_Rotation";           // the name of the anim clip that plays when the bot rotates
        private const string FRONT_ARM_ANCHOR_NAME = "NULL_Arm_Front_child";       // the front-facing arm anchor name
        private const string BACK_ARM_ANCHOR_NAME = "NULL_Arm_Back_child";         // the back-facing arm anchor name

        private const string SHADER_X_MIN = "_MinPositionX";            // the field of the laser scaling shader to set for clipping on the X axis min value
        private const string SHADER_X_MAX = "_MaxPositionX";            // the field of the laser scaling shader to set for clipping on the X axis max value
        private const string SHADER_Y_MIN = "_MinPositionY";            // the field of the laser scaling shader to set for clipping on the Y axis min value
        private const string SHADER_Y_MAX = "_MaxPositionY";            // the field of the laser scaling shader to set for clipping on the Y axis max value
        private const float ANGLE_RATIO = 0.0027777778f;                // the ratio to retrieve the angle based on the min and max angles for animation
        private const float FOLLOW_SPEED = 5f;                          // the speed used for the arm animation follow

        [SerializeField]
        private Animator m_Animator;                            // the anim component used for triggering the anim in angle-based playback
        [SerializeField]
        private Animator m_BotAnimator;                         // the anim component used to animate the bot when facing backwards
        [SerializeField]
        private Transform m_LaserRoot;                          // the parent of the laser
        [SerializeField]
        private Renderer m_LaserRenderer;                       // the renderer component used to scale and translate the laser for clipping and width
        [SerializeField]
        private Collider m_Collider;                            // the collider used to calculate the angle based on the dragged vector
        [SerializeField]
        private Transform m_ImpactTransform;                    // the transform representing the end point of the laser used for blast vfx
        [SerializeField]
        private Transform m_LaserEndPoint;                      // the end position of the laser
        [SerializeField]
        private Flipper m_BotFlipper;                           // the flipper component used to flip the bot facingness
        [SerializeField]
        private Vector3 m_LaserStartTouchPosition = new Vector3(500f, 0f, 0f); // the starting position of the laser touch when the active state is set
        [SerializeField]
        private Transform m_LaserCenter;                        // the center of the laser used for the fx
        /* MEMBERS */

        public Collider Collider
        {
            get { return m_Collider; }
        }

        public Quaternion LaserRotation {
            get
            {
                return m_LaserRenderer.transform.rotation;
            }
        }

        public Vector3 LaserDirection
        {
            get { return m_LaserDirection; }
        }

        public GameObject Root {
            get {
                return m_Animator.gameObject;
            }
        }

        public Animator BotAnimator {
            get {
                return m_BotAnimator;
            }
        }

        public Animator ArmAnimator {
            get {
                return m_Animator;
            }
        }

        public bool IsFrontFacing {
            get {
                return m_IsFrontFacing;
            }
        }

        public Vector3 LaserCenter {
            get {
                return m_LaserCenter.position;
            }
        }

        private Vector3 m_AngleToVector = Vector3.zero;
        private Vector3 m_AngleFromVector = new Vector3(0f, -384f, 0f);
        private float m_Angle;                                  // the current angle of touch input relative to the forward vector of the bot
        private float m_TargetRatio;                            // the target ratio of the current value of the angle for anim playback
        private float m_CurrentRatio;                           // the current ratio of the arm anim's value

        private float m_DefaultShaderClip;                      // the default value of the clipping position of the shader for the laser
        private Vector2 m_LaserDirection;                       // the direction in which the laser is pointed to
        private Vector3 m_ClipPosition;                         // the position at which the laser is clipped temporarily
        private Vector3 m_TempVector3;

        private Transform m_FrontArmParent;                     // the front-facing arm anchor
        private Transform m_BackArmParent;                      // the back-facing arm anchor
        private bool m_WasAttacking;                            // flag used for clip position that is true when the laser is attacking
        private bool m_IsFrontFacing;                           // flag indicating if the bot is currently facing front (true) or back (false)

        /* INTERFACE */

        /// <summary>
        /// Sets the laser width from configuration,
        /// assigns the arm anchors to transform components and sets the initial arm arc
        /// </summary>
        /// <param name="ratio">Ratio.</param>
        public override void Init(float ratio = 0f)
        {
            SetLaserWidthCurve();           // set the width of the laser you want
            GetArmAnchors();                // get the arm anchors ahead of time
            m_IsFrontFacing = true;         // by default, the bot is front-facing
            SetArmParent();                 // set the initial arm anchor parent
            m_BotFlipper.Initialize();
            // The bot starts flipped to reverse, which matches the facing used for touches to the
            // right of it.
            m_BotFlipper.FlipToReverse();

            m_Animator.Play(BUMBLEBEE_ARM_ANIM, 0, ratio); // set the initial state of the arm anim
            // Speed 0 freezes the clip so normalized time alone chooses the arm pose; Play is then
            // called again with a new time on each update.
            m_Animator.speed = 0f;                         // pause anim playback

            m_BotAnimator.Play(BUMBLEBEE_BODY_ANIM, 0, 0f); // set the initial state of the body anim
            m_BotAnimator.speed = 0f;                       // pause anim playback

            // Puts the "from" point directly below the bot, so the angle in UpdateAnimation is
            // measured from straight down.
            m_AngleFromVector.x = m_BotAnimator.transform.position.x; 

            UpdateAnimation(ratio);         // update the laser's initial rotation
            // Must run after SetArmParent so the laser anchor is looked up under the arm in its
            // current parent.
            ParentLaser();                  // parent the laser underneath front armparent for consistency
        }

        /// <summary>
        /// Update the arm's animation based on the passed in world position of the player's dragged finger
        /// </summary>
        /// <param name="worldPosition">World position.</param>
        public override void UpdateAnimation(Vector3 worldPosition)
        {
            if (!IsTouchInsideAngles(worldPosition))
            {
                return;
            }

            // The angle is measured at the bot between a point 384 units straight below it and the
            // extended touch point, so straight down gives 0 and straight up gives 180.
            m_Angle = Vector3.Angle(m_AngleFromVector - m_BotAnimator.transform.position, m_AngleToVector - m_BotAnimator.transform.position);  
            // Maps 0..180 degrees onto the 0..1 normalized time of the arm clip, e.g. a sideways
            // touch at 90 degrees plays the clip at 0.5.
            m_TargetRatio = m_Angle / 180f;       

            if (m_IsAnimationReversed)
            {
                m_TargetRatio = 1f - (m_TargetRatio);
            }

            // A touch to the right of the bot flips it and pushes the laser to local z 1,
            // otherwise the laser sits at z 0, so the laser draws on the correct side of the body.
            if (m_AngleToVector.x > m_BotAnimator.transform.position.x)
            {
                m_BotFlipper.FlipToReverse();
                ChangeLaserParentZDepth(1f);
            }
            else
            {
                m_BotFlipper.FlipToOriginal();
                ChangeLaserParentZDepth(0f);
            }

            UpdateBotAnimation();               // updates the animation on whether the bot is facing front or back
            UpdateAnimation(m_TargetRatio);     // updates the arm animation
            // Started by name so the rotation runs after the animator has posed the arm this
            // frame; a new coroutine is started on every call.
            StartCoroutine("UpdateLaserDirection", m_AngleToVector);   // updates the laser to face the player's touch
        }

        /// <summary>
        /// Update the arm's animation based on the passed in anim ratio (0 being the min angle position, 1 being the max angle position)
        /// </summary>
        /// <param name="ratio">Ratio</param>
        public override void UpdateAnimation(float ratio)
        {
            m_Animator.Play(BUMBLEBEE_ARM_ANIM, 0, ratio);
        }

        /// <summary>
        /// Updates the clipping positions on the RaycastHit coordinate points for the laser
        /// </summary>
        /// <param name="clipping1">Clipping1.</param>
        /// <param name="clipping2">Clipping2.</param>
        public void UpdateClippingPositions(Vector3 clipping1, Vector3 clipping2)
        {
            m_WasAttacking = true;
            // The line through the laser root and end point is intersected with the hit segment;
            // parallel lines give the origin.
            m_ClipPosition = GetIntersectionPointCoordinates(m_LaserRoot.position, m_LaserEndPoint.position, clipping1, clipping2);    // clipping position equals the intersection between the ray cast line and the laser line
            m_LaserRenderer.material.SetFloat(SHADER_X_MIN, Mathf.Min(m_ClipPosition.x, m_LaserRoot.position.x));      // clipping min X position is the min between the intersection X coordinate and the laser X coordinate
            m_LaserRenderer.material.SetFloat(SHADER_X_MAX, Mathf.Max(m_ClipPosition.x, m_LaserRoot.position.x));      // clipping max X position is the max between the intersection X coordinate and the laser X coordinate
            m_LaserRenderer.material.SetFloat(SHADER_Y_MIN, Mathf.Min(m_ClipPosition.y, m_LaserRoot.position.y));      // clipping min Y position is the min between the intersection Y coordinate and the laser Y coordinate
            m_LaserRenderer.material.SetFloat(SHADER_Y_MAX, Mathf.Max(m_ClipPosition.y, m_LaserRoot.position.y));      // clipping max Y position is the max between the intersection Y coordinate and the laser Y coordinate
            // Keeps the impact effect at its own depth, because the intersection is computed in 2D
            // and has z 0.
            m_ClipPosition.z = m_ImpactTransform.position.z;
            m_ImpactTransform.position = m_ClipPosition;    // set the position of the impact vfx at the intersection
        }

        /// <summary>
        /// If the laser was clipped, reset the clipping position for animation and vfx
        /// </summary>
        public void ResetClippingPositions()
        {
            if (m_WasAttacking)
            {
                m_WasAttacking = false;
                // Reopens the clip box to plus or minus the laser's local y scale, so the laser
                // draws uncut until the next hit.
                m_LaserRenderer.material.SetFloat(SHADER_X_MIN, -m_DefaultShaderClip);
                m_LaserRenderer.material.SetFloat(SHADER_X_MAX, m_DefaultShaderClip);
                m_LaserRenderer.material.SetFloat(SHADER_Y_MIN, -m_DefaultShaderClip);
                m_LaserRenderer.material.SetFloat(SHADER_Y_MAX, m_DefaultShaderClip);
                m_ImpactTransform.position = m_LaserEndPoint.position;
            }
        }

        /// <summary>
        /// Points the arm towards the starting touch position and shows the laser
        /// </summary>
        public void StartMinigame()
        {
            UpdateAnimation(m_LaserStartTouchPosition);
            EnableLaser(true);
        }

        /// <summary>
        /// Makes laser visible
        /// </summary>
        /// <param name="active">If set to <c>true</c> active.</param>
        public void EnableLaser(bool active)
        {
            m_LaserRoot.gameObject.SetActive(active);
        }

        /// <summary>
        /// Checks if touch position is inside the laser cone based on a dynamically set angle
        /// </summary>
        /// <param name="worldPosition">World position.</param>
        public bool IsTouchInsideAngles(Vector3 worldPosition)
        {
            // if the distance is too close, we don't do anything
            if ((Mathf.Abs(worldPosition.x - m_BotAnimator.transform.position.x) < 10 ) && 
                (Mathf.Abs(worldPosition.y - m_BotAnimator.transform.position.y) < 10) )
            {
                return false;
            }

            worldPosition.z = 0f;
            // Pushes the aim point 500 units beyond the touch along the bot-to-touch direction, so
            // touches near the bot still give a stable direction.
            m_LaserDirection = (worldPosition - m_BotAnimator.transform.position).normalized * 500f;
            m_AngleToVector.x = worldPosition.x + m_LaserDirection.x;
            m_AngleToVector.y = worldPosition.y + m_LaserDirection.y;

            // we calculate the angle after
            m_Angle = Vector3.Angle(Vector3.right, (m_AngleToVector - m_BotAnimator.transform.position).normalized);
            if (m_AngleToVector.y < m_BotAnimator.transform.position.y)
            {
                // Converts the unsigned 0..180 angle into 0..360 counterclockwise from the right,
                // e.g. a point below and to the right gives 315 rather than 45.
                m_Angle = 360f - m_Angle;
            }

            // Limits apply only when both are non-zero; if either is 0, every angle is accepted.
            if (m_MinAngle != 0 && m_MaxAngle != 0)
            {
                if (m_Angle < m_MinAngle || m_Angle > m_MaxAngle)        // cull out touches that aren't between the min and max angle
                {
                    return false;
                }
            }

            return true; // we return true by default if both checks pass
        }

        /* INTERNAL */

        /// <summary>
        /// Plays the proper body anim based on whether we the bot facing front or back
        /// </summary>
        private void UpdateBotAnimation()
        { 
            // Past half the clip, which is 90 degrees from straight down, the bot is treated as
            // facing back, and the arm moves to the back anchor.
            if (m_TargetRatio > 0.5f) // we're facing backwards
            {
                if (m_IsFrontFacing)
                {
                    m_IsFrontFacing = false;

                    // The body clip is frozen at its end or start so the body pose matches the
                    // anchor the arm is moved to.
                    m_BotAnimator.Play(BUMBLEBEE_BODY_ANIM, 0, 1f);     // since we change the parent of the armcontroller, we set the angle of rotation to be appropriate for the current position based on the direction of rotation
                    SetArmParent();
                }
            }
            else
            {
                if (!m_IsFrontFacing)
                {
                    m_IsFrontFacing = true;

                    m_BotAnimator.Play(BUMBLEBEE_BODY_ANIM, 0, 0f);         // since we change the parent of the armcontroller, we set the angle of rotation to be appropriate for the current position based on the direction of rotation
                    SetArmParent();                    
                }
            }          
        }

        /// <summary>
        /// Retrieves the laser width from configuration manager and assigns it to the laser's localscale x
        /// </summary>
        private void SetLaserWidthCurve()
        {
            // Defaults to a width of 25 when the configuration has no value for this key.
            float toConfigValue = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_LASER_WIDTH, 25);
            Vector3 laserScale = m_LaserRenderer.transform.localScale;
            laserScale.x = toConfigValue;
            m_LaserRenderer.transform.localScale = laserScale;

            // The laser's local y scale becomes the half-extent used to reset clipping, so
            // clipping bounds are in the same units as that scale.
            m_DefaultShaderClip = laserScale.y;
        }

        /// <summary>
        /// Retrieves the arm anchors by string search
        /// </summary>
        private void GetArmAnchors()
        {
            List<Transform> itemsFound = new List<Transform>();
            GenericFunctions.FindChildByName(m_BotAnimator.transform, ref itemsFound, FRONT_ARM_ANCHOR_NAME);

            // NULL_Arm_Front_child
            if (itemsFound.Count > 0)
            {
                // Only the first match is used; if the anchor is not found, the field stays unset
                // and SetArmParent parents the arm to null.
                m_FrontArmParent = itemsFound[0];
            }

            itemsFound.Clear();
            GenericFunctions.FindChildByName(m_BotAnimator.transform, ref itemsFound, BACK_ARM_ANCHOR_NAME);

            // NULL_Arm_Back_child
            if (itemsFound.Count > 0)
            {
                m_BackArmParent = itemsFound[0];
            }
        }

        /// <summary>
        /// Sets the arm anchor to specified arm anchor based on whether the bot is front-facing or back facing
        /// </summary>
        private void SetArmParent()
        {
            if (m_IsFrontFacing)
            {
                m_Animator.transform.parent = m_FrontArmParent;
            }
            else
            {
                m_Animator.transform.parent = m_BackArmParent;
            }

            // Resets the local transform after the parent changes, so the arm sits exactly on the
            // new anchor.
            m_Animator.transform.localPosition = Vector3.zero; // reset armparent transform values
            m_Animator.transform.localEulerAngles = Vector3.zero;
            m_Animator.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Gets the intersection point between two lines based on their coordinates
        /// </summary>
        /// <returns>The intersection point coordinates.</returns>
        /// <param name="A1">A1.</param>
        /// <param name="A2">A2.</param>
        /// <param name="B1">B1.</param>
        /// <param name="B2">B2.</param>
        public Vector2 GetIntersectionPointCoordinates(Vector2 A1, Vector2 A2, Vector2 B1, Vector2 B2)
        {
            // A zero cross product means the two lines are parallel, and the method returns
            // Vector2.zero in that case.
            float crossProduct = (B2.x - B1.x) * (A2.y - A1.y) - (B2.y - B1.y) * (A2.x - A1.x);

            if (crossProduct == 0)
            {
                return Vector2.zero;
            }

            // mu is the parameter along B, where 0 is B1 and 1 is B2; values outside 0..1 are not
            // clamped, so the point can lie past the segment.
            float mu = ((A1.x - B1.x) * (A2.y - A1.y) - (A1.y - B1.y) * (A2.x - A1.x)) / crossProduct;
            return new Vector2(B1.x + (B2.x - B1.x) * mu, B1.y + (B2.y - B1.y) * mu);
        }

        /// <summary>
        /// Updates the laser's facing towards the player's touch at the end of the frame
        /// </summary>
        /// <returns>The laser direction.</returns>
        /// <param name="worldPosition">World position.</param>
        IEnumerator UpdateLaserDirection(Vector3 worldPosition)
        {
            yield return new WaitForEndOfFrame();

            // The direction points from the aim point back to the root, so the laser's up axis
            // faces away from the touch.
            m_LaserDirection = m_LaserRoot.position - worldPosition;
            m_LaserRoot.up = m_LaserDirection; // rotate laser to mirror direction of the player
        }

        /// <summary>
        /// Parents the laser underneath the front arm parent to ensure proper displacement as the bot turns back or front
        /// </summary>
        private void ParentLaser()
        {
            List<Transform> itemsFound = new List<Transform>();
            GenericFunctions.FindChildByName(m_Animator.transform, ref itemsFound, "Laser_ANCHOR_child");

            // Laser_ANCHOR_child
            if (itemsFound.Count > 0)
            {
                m_LaserRoot.parent = itemsFound[0];
                m_LaserRoot.localPosition = Vector3.zero;
            }
        }

        private void ChangeLaserParentZDepth(float zDepth)
        {
            m_TempVector3 = m_LaserRoot.localPosition;
            m_TempVector3.z = zDepth;
            m_LaserRoot.localPosition = m_TempVector3;
        }
    }
}
