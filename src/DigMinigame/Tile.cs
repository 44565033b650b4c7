/*
 * Represents one cell of a dig grid: per-direction neighbour lists, a reveal flag that hides the
 * ground object and toggles dirt piles on its edges, a path indicator sprite that fades in and
 * out, and a blocker whose depth can be pushed and restored. Setting IsRevealed updates this tile
 * and then has each neighbour refresh its own dirt piles through a name-based MethodInvoker call
 * to UpdateRevealed, without changing that neighbour's reveal state. Neighbour lists are filled
 * from outside through AddNeighbour and RemoveNeighbour, and list lookups match tiles by
 * Coordinates through the Equals override.
 */
using UnityEngine;
using NetInterface;
using System.Collections;
using System.Collections.Generic;
using Utilities;

namespace DigMinigame
{
	public class Tile : MonoBehaviour 
	{
        #region Enums
        /// <summary>
        /// Unity stores enum fields by their integer value, so inserting or reordering members
        /// shifts the meaning of values already saved in scenes and prefabs.
        /// </summary>
        [System.Serializable]
        public enum eTileType
        {
            ONE,
            ONE_BLOCKING,
            FOUR,
            V2,
            H2,
            V3,
            H3,
            ST,
            EN
        }
        #endregion

        #region Inspector Variables
        [SerializeField] protected eTileType m_TileType = eTileType.ONE;
        [SerializeField] protected GameObject m_TileGround = null;
        [SerializeField] protected bool m_Blocking = false;
        [SerializeField] protected GameObject m_PathIndicator = null;
        [SerializeField] protected GameObject m_Blocker = null;
        [SerializeField] protected GameObject m_PathIndicatorSpriteObject = null;
        #endregion

        #region Member Variables
        [Header("Editing")]
        [ReadOnly]
        public Vector2 m_TileCoordinates = Vector2.zero;
        /// <summary>
        /// Set in Awake from the first MinigameTargettableObject among the children; IsTargettable
        /// reports whether one was found and IsInBounds delegates to it.
        /// </summary>
        protected MinigameTargettableObject m_TargetZone;
        /// <summary>
        /// Blocker z recorded by BoostDepth just before it moves the blocker, and written back by
        /// ResetDepth.
        /// </summary>
        protected float m_InitalBlockerDepth;
        protected bool m_IsBoosted;
        protected bool m_RejectedForDepthBoost;

        /// <summary>
        /// UpdateRevealed indexes all four orientations and picks a random entry from the list, so
        /// each key must stay present even when its list is empty.
        /// </summary>
        [SerializeField]
        protected DictionaryOfNeighbouringDirtPiles m_DirtPiles = new DictionaryOfNeighbouringDirtPiles
        {
            { eOrientation.NORTH, new List<GameObject>() },
            { eOrientation.SOUTH, new List<GameObject>() },
            { eOrientation.EAST, new List<GameObject>() },
            { eOrientation.WEST, new List<GameObject>() },
        };

        /// <summary>
        /// All four orientations are preset so AddNeighbour, RemoveNeighbour and UpdateRevealed can
        /// index any direction; one direction may hold several tiles.
        /// </summary>
        [ReadOnly, SerializeField]
        private DictionaryOfNeighbouringTiles m_NeighbooringTiles = new DictionaryOfNeighbouringTiles
        {
            { eOrientation.NORTH, new List<Tile>() },
            { eOrientation.SOUTH, new List<Tile>() },
            { eOrientation.EAST, new List<Tile>() },
            { eOrientation.WEST, new List<Tile>() },
        };
        [Header("Debugging")]
        [ReadOnly, SerializeField] private bool m_IsRevealed = false;
        #endregion

        #region Properties
        public bool IsRevealed
        {
            get { return m_IsRevealed; }
            // Writing goes through UpdateRevealed with neighbour updates on, so it also hides or
            // shows the ground and refreshes the dirt piles of this tile and its neighbours.
            set { UpdateRevealed(value, true); }
        }

        public eTileType Type
        {
            get { return m_TileType; }
            set { m_TileType = value; }
        }

        public bool IsBlocking
        {
            get { return m_Blocking; }
        }

        public Vector2 Coordinates
        {
            get { return m_TileCoordinates; }
            set { m_TileCoordinates = value; }
        }

        public bool IsTargettable
        {
            get { return m_TargetZone != null; }
        }

        public GameObject DestinationGameObject
        {
            get { return m_PathIndicator.gameObject; }
        }

        public DictionaryOfNeighbouringTiles NeighbouringTiles
        {
            get { return m_NeighbooringTiles; }
        }

        public bool IsRejectedForDepthBoost
        {
            get { return m_RejectedForDepthBoost; }
            set { m_RejectedForDepthBoost = value; }
        }
        #endregion

        #region Unity
        private void Awake()
        {
            m_TargetZone = GetComponentInChildren<MinigameTargettableObject>();
        }
        #endregion

        /// <summary>
        /// Skips the add when an equal tile, by Coordinates, is already in that direction's list,
        /// so linking the same pair twice leaves one entry.
        /// </summary>
        public virtual void AddNeighbour(eOrientation neighbourDirection, Tile tile)
        {
            if (!m_NeighbooringTiles[neighbourDirection].Contains(tile))
            {
                m_NeighbooringTiles[neighbourDirection].Add(tile);
            }
        }

        public virtual void RemoveNeighbour(eOrientation neighbourDirection, Tile tile)
        {
            if (m_NeighbooringTiles[neighbourDirection].Contains(tile))
            {
                m_NeighbooringTiles[neighbourDirection].Remove(tile);
            }
        }

        /// <summary>
        /// Returns the first direction whose list contains the tile, in the dictionary's
        /// enumeration order; for null or a non-neighbour it returns EAST, so only IsNeighbourOf
        /// tells that case apart from a real east neighbour.
        /// </summary>
        public virtual eOrientation GetNeighbour(Tile tile)
        {
            if (tile != null)
            {
                foreach (var neighbouringTile in m_NeighbooringTiles)
                {
                    if (neighbouringTile.Value.Contains(tile))
                    {
                        return neighbouringTile.Key;
                    }
                }
            }

            return eOrientation.EAST;
        }

        public bool IsInBounds(Vector3 position)
        {
            return m_TargetZone.IsInBounds(position);
        }

        public bool IsNeighbourOf(Tile tile)
        {
            if (tile != null)
            {
                foreach (var tiles in m_NeighbooringTiles.Values)
                {
                    if (tiles.Contains(tile))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks two steps out: returns the first non-blocking direct neighbour that itself lists
        /// the given tile as a neighbour, or null when none does or the tile is null.
        /// </summary>
        public Tile IsNeighbourOfNeighbourOf(Tile tile)
        {
            if (tile != null)
            {
                foreach (var tiles in m_NeighbooringTiles.Values)
                {
                    foreach (var currTile in tiles)
                    {
                        if (currTile.IsNeighbourOf(tile) && !currTile.IsBlocking)
                        {
                            return currTile;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Casts the argument to Tile and compares coordinates only; the List.Contains calls in the
        /// neighbour methods use this comparison.
        /// </summary>
        public override bool Equals(object o)
        {
            return Coordinates.x == ((Tile)o).Coordinates.x && Coordinates.y == ((Tile)o).Coordinates.y;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Always clears the rejection flag, but only moves the blocker back while a boost is
        /// active. Example: blocker at z 5, BoostDepth(2) moves it to 7, ResetDepth puts it back to
        /// 5.
        /// </summary>
        public virtual void ResetDepth()
        {
            m_RejectedForDepthBoost = false;
            if (m_IsBoosted)
            {
                m_IsBoosted = false;
                if (m_Blocker != null)
                {
                    m_Blocker.transform.position =
                        new Vector3(m_Blocker.transform.position.x, m_Blocker.transform.position.y,
                            m_InitalBlockerDepth);
                }
            }
        }

        public virtual void BoostDepth(float boost)
        {
            // A second boost before ResetDepth is ignored, which keeps m_InitalBlockerDepth
            // holding the unboosted z rather than the boosted one.
            if (!m_IsBoosted && !m_RejectedForDepthBoost)
            {
                m_IsBoosted = true;
                if (m_Blocker != null)
                {
                    m_InitalBlockerDepth = m_Blocker.transform.position.z;
                    m_Blocker.transform.position = new Vector3(m_Blocker.transform.position.x, m_Blocker.transform.position.y,
                                                                                m_Blocker.transform.position.z + boost);
                }
            }
        }

        public virtual void OnTileAddedToPath()
        {
            if(m_PathIndicatorSpriteObject != null)
            {
                m_PathIndicatorSpriteObject.gameObject.SetActive(true);
                Hashtable hashtable = new Hashtable();
                hashtable.Add("alpha", 1.0f);
                hashtable.Add("time", 0.3f);
                hashtable.Add("easetype", iTween.EaseType.linear);
                iTween.FadeTo(m_PathIndicatorSpriteObject, hashtable);
            }
        }

        /// <summary>
        /// Keeps the sprite active while it fades to alpha 0 over 0.3 seconds; iTween then sends
        /// OnPathIndicatorSpriteObjectHidden to this GameObject by name, so renaming that method
        /// stops the sprite from being hidden.
        /// </summary>
        public virtual void OnTileRemovedFromPath()
        {
            if (m_PathIndicatorSpriteObject != null)
            {
                m_PathIndicatorSpriteObject.SetActive(true);
                Hashtable hashtable = new Hashtable();
                hashtable.Add("alpha", 0.0f);
                hashtable.Add("time", 0.3f);
                hashtable.Add("easetype", iTween.EaseType.linear);
                hashtable.Add("oncomplete", "OnPathIndicatorSpriteObjectHidden");
                hashtable.Add("oncompletetarget", gameObject);
                iTween.FadeTo(m_PathIndicatorSpriteObject, hashtable);
            }
        }

        /// <summary>
        /// Target of the oncomplete message set in OnTileRemovedFromPath; deactivates the sprite
        /// once it is fully transparent.
        /// </summary>
        protected virtual void OnPathIndicatorSpriteObjectHidden()
        {
            m_PathIndicatorSpriteObject.gameObject.SetActive(false);
        }

        /// <summary>
        /// With updateNeighboors true the tile stores the new state and shows the ground only while
        /// unrevealed; with false it leaves its own state alone and only recomputes dirt piles from
        /// the current reveal flags.
        /// </summary>
        protected virtual void UpdateRevealed(bool revealed, bool updateNeighboors = false)
        {
            if (updateNeighboors)
            {
                m_IsRevealed = revealed;
                m_TileGround.SetActive(!revealed);
            }

            foreach (var neighbour in m_NeighbooringTiles)
            {
                // Make sure each empty neighbouring edge always has available dirt pile
                if (neighbour.Value.Count == 0 && IsRevealed && m_DirtPiles[neighbour.Key].Count > 0)
                {
                    m_DirtPiles[neighbour.Key][Random.Range(0, m_DirtPiles[neighbour.Key].Count)].SetActive(true);
                }

                // Neighbours in one direction are handled in list order and each either switches
                // on a random pile or switches all of that edge's piles off, so a later
                // neighbour's result can override an earlier one's.
                for (int i = 0; i < neighbour.Value.Count; i++)
                {
                    // Switch on/off dirt pile if this tile reveal state affects neighours
                    if (!neighbour.Value[i].IsRevealed && IsRevealed && m_DirtPiles[neighbour.Key].Count > 0)
                    {
                        // Select random available dirt pile
                        m_DirtPiles[neighbour.Key][Random.Range(0, m_DirtPiles[neighbour.Key].Count)].SetActive(true);
                    }
                    else
                    {
                        m_DirtPiles[neighbour.Key].ForEach(dirtPile =>
                        {
                            dirtPile.SetActive(false);
                        });
                    }

                    // Neighbours are refreshed with (true, false), so they only recompute dirt
                    // piles and do not recurse further; the method is found by a name containing
                    // UpdateRevealed, so renaming it breaks this step.
                    if (updateNeighboors)
                    {
                        // Update die neighbours that were affected
                        object[] parameters = { true, false };
                        MethodInvoker.CallMethodWithNameContaining<Tile>(neighbour.Value[i], "UpdateRevealed", parameters);
                    }
                }

            }
        }     
    }
}
