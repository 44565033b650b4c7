/*
 * Moves a group of obstacles, sorted into left, center and right lanes, toward a target point
 * while spreading the side lanes horizontally as they move down the screen. Initialize runs once
 * per pattern: it stores the target and the lane x ranges, reads the camera's orthographic size,
 * initializes every obstacle and caches which lanes hold a front-line obstacle. Spawn and Hide
 * then move the same instance between a spawn point and a hide point, calling OnSpawn or Reset on
 * every obstacle so the pattern can be reused. While initialized and unpaused, Update advances the
 * whole pattern at a speed scaled by the controller, then recomputes the x positions of the side
 * lanes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorreLin
{
    // ObstaclePattern.cs represents a group of obstacles that will move sideways while following a target position, it will spawn at the end of the ramp
    public class ObstaclePattern : MonoBehaviour
    {
        /// <summary>
        /// Base movement rate in world units per second, multiplied each frame by the controller's
        /// ScaledGameSpeed.
        /// </summary>
        [SerializeField]
        private float PatternSpeedMultiplier = 100.0f;

        /// <summary>
        /// Vertical tolerance in world units that GetFreeLane uses to decide whether two obstacles
        /// share a row.
        /// </summary>
        private const float EPSILON = 10.0f;

        // obstacles on each lane
        [SerializeField]
        private List<BaseObstacle> m_LeftLaneObstacle = new List<BaseObstacle>();

        [SerializeField]
        private List<BaseObstacle> m_CenterLaneObstacle = new List<BaseObstacle>();

        [SerializeField]
        private List<BaseObstacle> m_RightLaneObstacle = new List<BaseObstacle>();

        // game controller reference
        private ZalvimexSmashController m_GameController;

        // used to interpolate as we approach the final position
        private Vector3 m_Target;

        // flag to keep track of our initialize status
        private bool m_IsInitialized;

        // flag to keep track of our status
        private bool m_IsSpawned;

        // flag to keep track of warning animation
        private bool m_IsWarningOn;

        // starting position for the pattern
        private float m_LeftStartPosition;

        // target x position for the pattern
        private float m_LeftTargetPosition;

        // starting position for the pattern
        private float m_RightStartPosition;

        // target x position for the pattern
        private float m_RightTargetPosition;

        /// <summary>
        /// Screen height and top y from the orthographic camera; UpdateXPositions uses them to turn
        /// an obstacle's y into a 0 to 1 lerp factor.
        /// </summary>
        private float m_ScreenHeight = 1.0f;
        private float m_ScreenTopPositionY;

        /// <summary>
        /// Scratch vector reused for each obstacle position update.
        /// </summary>
        private Vector3 m_NewPosition;

        /// <summary>
        /// Set only by CheckForFrontLineObstacles during Initialize and never cleared in this
        /// class.
        /// </summary>
        private bool m_HasLeftLaneFrontLineObstacle;
        private bool m_HasCenterLaneFrontLineObstacle;
        private bool m_HasRightLaneFrontLineObstacle;

        // system propeties
        public bool LeftLaneObstacle
        {
            // These lane properties report whether a lane has any obstacles at all, not whether
            // those obstacles are still active or uncollided.
            get { return m_LeftLaneObstacle.Count > 0; }
        }

        public bool CenterLaneObstacle
        {
            get { return m_CenterLaneObstacle.Count > 0; }
        }

        public bool RightLaneObstacle
        {
            get { return m_RightLaneObstacle.Count > 0; }
        }

        public bool HasLeftLaneFrontLineObstacle
        {
            get { return m_HasLeftLaneFrontLineObstacle; }
        }

        public bool HasCenterLaneFrontLineObstacle
        {
            get { return m_HasCenterLaneFrontLineObstacle; }
        }

        public bool HasRightLaneFrontLineObstacle
        {
            get { return m_HasRightLaneFrontLineObstacle; }
        }

        public bool IsSpawned
        {
            get { return m_IsSpawned; }
        }

        public bool IsWarningOn
        {
            get { return m_IsWarningOn; }
            // Stored and exposed here; nothing in this class reads it.
            set { m_IsWarningOn = value; }
        }  

        public bool HasCollided
        {
            get
            {
                // True as soon as any obstacle in any lane has collided since its last Reset.
                return HasCollidedFunc();
            }
        }

        private void Update()
        {
            // Nothing moves until Initialize has run, which also guarantees the game controller
            // reference used for speed is set; MoveTowards stops exactly at m_Target.
            if (m_IsInitialized && !PauseManager.Instance.IsPaused)
            {
                // move towards the target
                transform.position = Vector3.MoveTowards(transform.position, m_Target, (PatternSpeedMultiplier * Time.deltaTime * m_GameController.ScaledGameSpeed));

                // update individual obstacle positions
                UpdateXPositions();
            }
        }

        // called when the pattern is created once
        public void Initialize(Vector3 target, float startPositionLeft, float targetPositionLeft, float startPositionRight, float targetPositionRight, ZalvimexSmashController controller)
        {
            // Later calls are ignored, so a pooled pattern keeps its first target and lane ranges
            // and afterwards only cycles through Spawn and Hide.
            if (!m_IsInitialized)
            {
                // The controller parameter goes to the obstacles below, while the pattern itself
                // takes the static CastedInstance.
                m_GameController = ZalvimexSmashController.CastedInstance;

                m_Target = target;

                m_LeftStartPosition = startPositionLeft;
                m_LeftTargetPosition = targetPositionLeft;

                m_RightStartPosition = startPositionRight;
                m_RightTargetPosition = targetPositionRight;

                // With an orthographic size of 5, the height is 10 and the top is taken as y = 5,
                // which is the screen's top edge when the camera sits at y = 0.
                m_ScreenHeight = CameraManager.Instance.MainCamera.orthographicSize * 2.0f;
                m_ScreenTopPositionY = CameraManager.Instance.MainCamera.orthographicSize;

                // Obstacles are initialized before the front-line scan, and both rely on the lane
                // lists already being filled in the inspector.
                InitializeAllObstacles(controller);

                // set front line flags to speed-up lookup for obstacles
                CheckForFrontLineObstacles();

                // Set last, so Update only starts moving the pattern once every field above is
                // ready.
                m_IsInitialized = true;
            }
        }

        // called when the pattern is spawned
        public virtual void Spawn(Transform spawnPoint)
        {
            // The pattern is activated and flagged first, then reparented at local zero so it
            // starts exactly on the spawn point before moving in world space toward m_Target.
            gameObject.SetActive(true);
            m_IsSpawned = true;

            transform.parent = spawnPoint;
            transform.localPosition = Vector3.zero;

            // reset and show all obstacles
            OnSpawnAllObstacles();
        }

        // called when the pattern has finished movement
        public virtual void Hide(Transform hidePoint)
        {
            // Clearing IsSpawned makes the pattern selectable again through AvailablePattern.
            m_IsSpawned = false;

            transform.parent = hidePoint;
            transform.localPosition = Vector3.zero;

            // Obstacles are reset after the object is deactivated, which re-enables colliders and
            // clears collision flags for the next spawn.
            gameObject.SetActive(false);

            // reset all obstacles so they can be reused
            ResetAllObstacles();
        }

        /// <summary>
        /// Runs the collision path on every obstacle in all three lanes, so each one disables its
        /// collider and hides or explodes according to its own DeactivateOnCollision.
        /// </summary>
        public void DeactivateAllObstacles()
        {
            foreach (BaseObstacle obstacle in m_LeftLaneObstacle)
            {
                obstacle.OnCollision();
            }

            foreach (BaseObstacle obstacle in m_CenterLaneObstacle)
            {
                obstacle.OnCollision();
            }

            foreach (BaseObstacle obstacle in m_RightLaneObstacle)
            {
                obstacle.OnCollision();
            }
        }

        /// <summary>
        /// Each freeLane flag below becomes true when that lane holds an obstacle within EPSILON of
        /// the given obstacle's y, meaning the lane is occupied in that row. The result is -1 for
        /// left, 0 for center and 1 for right.
        /// </summary>
        public int GetFreeLane(Obstacle obstacle)
        {
            // -1 = left, 0 = center, 1 = right            
            bool freeLaneLeft = false;
            bool freeLaneRight = false;
            bool freeLaneCenter = false;


            for (int i = 0; i < m_LeftLaneObstacle.Count; ++i)
            {
                if (Mathf.Abs(obstacle.transform.position.y - m_LeftLaneObstacle[i].transform.position.y) < EPSILON)
                {
                    freeLaneLeft = true;
                }
            }

            for (int i = 0; i < m_CenterLaneObstacle.Count; ++i)
            {
                if (Mathf.Abs(obstacle.transform.position.y - m_CenterLaneObstacle[i].transform.position.y) < EPSILON)
                {
                    freeLaneCenter = true;
                }
            }

            // How the flags decide the result: with left and right occupied and center open, the
            // left branch always returns 0, because the random pick of 1 also requires right to be
            // open. With all three occupied it returns 1. With nothing occupied it returns -1 or 1
            // at random.
            for (int i = 0; i < m_RightLaneObstacle.Count; ++i)
            {
                if (Mathf.Abs(obstacle.transform.position.y - m_RightLaneObstacle[i].transform.position.y) < EPSILON)
                {
                    freeLaneRight = true;
                }
            }

            // if left is taken
            if (freeLaneLeft)
            {
                // and center is taken as well
                if (freeLaneCenter)
                {
                    // return right
                    return 1;
                }

                // or if center is free
                return (UnityEngine.Random.Range(0, 2) == 0 && !freeLaneRight) ? 1 : 0;
            }

            // if center is taken
            if (freeLaneCenter)
            {
                // and right is taken as well
                if (freeLaneRight)
                {
                    // return left
                    return -1;
                }

                // or if right is free
                return (UnityEngine.Random.Range(0, 2) == 0) ? -1 : 1;
            }

            // else pick left or right, or left or center when right is taken
            return (UnityEngine.Random.Range(0, 2) == 0) ? -1 : (freeLaneRight ? 0 : 1);

        }


        /// <summary>
        /// Only the left and right lanes are repositioned; center obstacles keep the x they have
        /// within the moving pattern. The factor is |y - top| / height, so with height 10 and top 5
        /// an obstacle at y = 5 sits at the start x, at y = 0 halfway, and at y = -5 at the target
        /// x. Mathf.Lerp clamps the factor to the range 0 to 1.
        /// </summary>
        private void UpdateXPositions()
        {
            m_NewPosition = Vector3.zero;
            foreach (BaseObstacle obstacle in m_LeftLaneObstacle)
            {
                m_NewPosition = obstacle.transform.position;
                m_NewPosition.x = Mathf.Lerp(m_LeftStartPosition, m_LeftTargetPosition, Mathf.Abs(m_NewPosition.y - m_ScreenTopPositionY) / m_ScreenHeight);
                obstacle.transform.position = m_NewPosition;
            }

            foreach (BaseObstacle obstacle in m_RightLaneObstacle)
            {
                m_NewPosition = obstacle.transform.position;
                m_NewPosition.x = Mathf.Lerp(m_RightStartPosition, m_RightTargetPosition, Mathf.Abs(m_NewPosition.y - m_ScreenTopPositionY) / m_ScreenHeight);
                obstacle.transform.position = m_NewPosition;
            }
        }


        /// <summary>
        /// The same controller instance is passed to every obstacle in all three lanes.
        /// </summary>
        private void InitializeAllObstacles(ZalvimexSmashController controller)
        {
            foreach (BaseObstacle obstacle in m_LeftLaneObstacle)
            {
                obstacle.Initialize(controller);
            }

            foreach (BaseObstacle obstacle in m_CenterLaneObstacle)
            {
                obstacle.Initialize(controller);
            }

            foreach (BaseObstacle obstacle in m_RightLaneObstacle)
            {
                obstacle.Initialize(controller);
            }
        }

        /// <summary>
        /// OnSpawn resets each obstacle and shows its visual again at unit scale.
        /// </summary>
        private void OnSpawnAllObstacles()
        {
            foreach (BaseObstacle obstacle in m_LeftLaneObstacle)
            {
                obstacle.OnSpawn();
            }

            foreach (BaseObstacle obstacle in m_CenterLaneObstacle)
            {
                obstacle.OnSpawn();
            }

            foreach (BaseObstacle obstacle in m_RightLaneObstacle)
            {
                obstacle.OnSpawn();
            }
        }

        /// <summary>
        /// Reset re-enables colliders and clears collision flags but leaves visuals alone; the next
        /// Spawn restores those through OnSpawn.
        /// </summary>
        private void ResetAllObstacles()
        {
            foreach (BaseObstacle obstacle in m_LeftLaneObstacle)
            {
                obstacle.Reset();
            }

            foreach (BaseObstacle obstacle in m_CenterLaneObstacle)
            {
                obstacle.Reset();
            }

            foreach (BaseObstacle obstacle in m_RightLaneObstacle)
            {
                obstacle.Reset();
            }
        }

        // keep track of what obstacles are in the front line to speed-up the ObstacleController update
        private void CheckForFrontLineObstacles()
        {
            // Each foreach casts its entries to Obstacle, so every lane entry must be an Obstacle
            // or the loop throws an InvalidCastException.
            if (LeftLaneObstacle)
            {
                foreach (Obstacle obstacle in m_LeftLaneObstacle)
                {
                    if (obstacle.IsFrontLine)
                    {
                        // One front-line obstacle is enough to set the lane flag.
                        m_HasLeftLaneFrontLineObstacle = true;
                    }
                }
            }

            if (CenterLaneObstacle)
            {
                foreach (Obstacle obstacle in m_CenterLaneObstacle)
                {
                    if (obstacle.IsFrontLine)
                    {
                        m_HasCenterLaneFrontLineObstacle = true;
                    }
                }
            }

            if (RightLaneObstacle)
            {
                foreach (Obstacle obstacle in m_RightLaneObstacle)
                {
                    if (obstacle.IsFrontLine)
                    {
                        m_HasRightLaneFrontLineObstacle = true;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the lanes in order and returns at the first collided obstacle; a pattern with no
        /// obstacles returns false.
        /// </summary>
        private bool HasCollidedFunc()
        {
            foreach (BaseObstacle obstacle in m_LeftLaneObstacle)
            {
                if (obstacle.HasCollided)
                {
                    return true;
                }
            }

            foreach (BaseObstacle obstacle in m_CenterLaneObstacle)
            {
                if (obstacle.HasCollided)
                {
                    return true;
                }
            }

            foreach (BaseObstacle obstacle in m_RightLaneObstacle)
            {
                if (obstacle.HasCollided)
                {
                    return true;
                }
            }

            return false;
        }

    }
}
