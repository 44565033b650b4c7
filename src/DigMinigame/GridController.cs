/*
 * Builds and manages a 9 by 6 grid of tile instances from a grid of tile types supplied by the
 * sibling GridConfigurationGenerator. GenerateGrid destroys the previous tiles and asks for a new
 * configuration. It spawns one tile per shape at the shape's anchor cell, writing that same
 * instance into every cell the shape covers and marking those cells in Filled so they are skipped.
 * It then links each tile to different tiles across the edges of its cells. Lookups and
 * UpdateDepth later read m_TileGrid, so they depend on GenerateGrid having filled every cell.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DigMinigame
{
	[RequireComponent(typeof(GridConfigurationGenerator))]
	public class GridController : MonoBehaviour
	{
		public const int MAX_COLUMNS = 9;
		public const int MAX_ROWS = 6;
		public static int m_TileColumns { get { return MAX_COLUMNS; } }
		public static int m_TileRows { get { return MAX_ROWS; } }

		[SerializeField]
		protected Transform m_GridContainer;

		protected GridConfigurationGenerator m_GridGenerator;

		[HeaderAttribute("Editable")]
		[SerializeField]
		protected Vector2 m_TileDimension = new Vector3(5.0f, 5.0f); //x, y
		
		/// <summary>
		/// Added to x once per row index, so each row sits 39 units further along negative x than
		/// the row before, giving a slanted layout.
		/// </summary>
		protected float m_BaseWidthOffset = -39.0f;
		[SerializeField]
		protected float m_TileAngle = 30.0f;
		[SerializeField]
		protected DictionaryOfTilesForTileType m_TilesPerType = new DictionaryOfTilesForTileType(); // Contains the spot prefabs for each grid configurations
		
		[ReadOnly]
		[SerializeField]
		private Tile[ , ] m_TileGrid = new Tile[MAX_COLUMNS, MAX_ROWS]; // Contains the tile instances to be placed on the minigame level
		
		protected Tile.eTileType[ , ] m_TileConfiguration = new Tile.eTileType[MAX_COLUMNS, MAX_ROWS];

		/// <summary>
		/// Rotation applied to every tile; set once by CalculateTiltAngles and kept across later
		/// regenerations.
		/// </summary>
		protected Vector3 m_Tilt = Vector3.zero;

		[ReadOnly]
		[SerializeField]
		private List<Tile> m_TargettableTiles = new List<Tile>();

		/// <summary>
		/// Marks cells already covered, so a multi-cell shape is spawned once, from its anchor
		/// cell.
		/// </summary>
		protected bool[ , ] Filled = new bool[MAX_COLUMNS, MAX_ROWS];
		
		protected virtual void Awake()
		{
			m_GridGenerator = GetComponent<GridConfigurationGenerator>();
			GenerateGrid();
		}

		[ContextMenu("GenerateGrid")]
		public virtual bool GenerateGrid(int SpecificGridConfigurationNb = -1)
		{
			m_TileConfiguration = m_GridGenerator.GenerateConfiguration(SpecificGridConfigurationNb);

			if(m_TileConfiguration == null)
			{
				return false;
			}
			
			for(int i = 0; i < MAX_COLUMNS; ++i)
			{
				for(int j = 0; j < MAX_ROWS; ++j)
				{
					if(m_TileGrid[i, j] != null)
					{
						// A multi-cell tile is reached once per covered cell, so Destroy can be
						// called on it more than once.
						Destroy(m_TileGrid[i, j].gameObject);
					}
				}
			}
			System.Array.Clear(Filled, 0, Filled.Length);
			m_TargettableTiles.Clear();

			for(int i = 0; i < m_TileConfiguration.GetLength(0); ++i)
			{
				for(int j = 0; j < m_TileConfiguration.GetLength(1); ++j)
				{
					// Columns are the outer loop and rows the inner loop, so a shape's anchor is
					// its lowest column and row. Example: an H3 at (2,1) fills (3,1) and (4,1),
					// which are skipped when reached.
					if(Filled[i,j] == false)
					{
						Tile tile = GenerateGridTiles(i, j, m_TileConfiguration[i, j]);

						if(tile == null)
						{
							return false;
						}
						
						// Coordinates hold the anchor cell, which the neighbour pass below uses to
						// find each tile's anchor.
						tile.Coordinates = new Vector2(i, j);
						tile.transform.parent = (m_GridContainer != null) ? m_GridContainer : transform;
						tile.transform.localPosition = GetTileCoordinates(i, j, (Tile.eTileType)m_TileConfiguration[i, j]);
						tile.transform.localEulerAngles = m_Tilt;

						m_TileGrid[i, j] = tile;
						
						if(m_TileGrid[i, j].IsTargettable)
						{
							m_TargettableTiles.Add(tile);
						}
					}
				}
			}

			for(int i = 0; i < MAX_COLUMNS; ++i)
			{
				for(int j = 0; j < MAX_ROWS; ++j)
				{
					// Only the anchor cell of each tile runs AssignNeighbours, so a shape's cells
					// are linked once per tile. Every cell must hold a tile here.
					if((int)m_TileGrid[i, j].Coordinates.x == i && (int)m_TileGrid[i, j].Coordinates.y == j)
					{
						AssignNeighbours(i, j, m_TileGrid[i, j]);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Scans columns and then rows, and returns the first tile of type ST, or null if there is
		/// none.
		/// </summary>
		public Tile GetStartingTile()
		{
			for(int i = 0; i < m_TileGrid.GetLength(0); ++i)
			{
				for(int j = 0; j < m_TileGrid.GetLength(1); ++j)
				{
					if(m_TileGrid[i, j].Type == Tile.eTileType.ST)
					{
						return m_TileGrid[i, j];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the first targettable tile, in spawn order, whose IsInBounds accepts the
		/// position, or null if none does.
		/// </summary>
		public Tile GetTileByPosition(Vector3 position)
		{
			for(int i = 0; i < m_TargettableTiles.Count; ++i)
			{
				if(m_TargettableTiles[i].IsInBounds(position))
				{
					return m_TargettableTiles[i];
				}
			}

			return null;
		}
		
		/// <summary>
		/// Depth is reset first, so only the current destination's effect remains. For EAST or
		/// WEST, cells in later rows, or in the same row with a higher column, get -60, and
		/// same-row cells with a lower column are flagged as rejected. NORTH and SOUTH do the same
		/// with columns and rows swapped. Example: destination (4,2) facing EAST boosts (5,2) and
		/// (0,3), rejects (3,2) and leaves (8,1) untouched. Multi-cell tiles receive one call per
		/// covered cell.
		/// </summary>
		public virtual void UpdateDepth(Tile destinationTile, eOrientation orientation)
		{
			ResetDepth();

			for(int i = 0; i < MAX_COLUMNS; ++i)
			{
				for(int j = 0; j < MAX_ROWS; ++j)
				{
					if(i == (int)destinationTile.Coordinates.x && j == (int)destinationTile.Coordinates.y)
					{
						m_TileGrid[i, j].BoostDepth(-30.0f);
						continue;
					}

					if(orientation == eOrientation.EAST || orientation == eOrientation.WEST)
					{
						if((j > (int)destinationTile.Coordinates.y) || (i > (int)destinationTile.Coordinates.x && j >= (int)destinationTile.Coordinates.y))
						{
							m_TileGrid[i, j].BoostDepth(-60.0f);
						}
						else if(j >= (int)destinationTile.Coordinates.y)
						{
							m_TileGrid[i, j].IsRejectedForDepthBoost = true;
						}
					}
					else //NORTH or SOUTH
					{
						if((i > (int)destinationTile.Coordinates.x) || (j > (int)destinationTile.Coordinates.y && i >= (int)destinationTile.Coordinates.x))
						{
							m_TileGrid[i, j].BoostDepth(-60.0f);
						}
						else if(i >= (int)destinationTile.Coordinates.x)
						{
							m_TileGrid[i, j].IsRejectedForDepthBoost = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs once per cell, so a multi-cell tile is reset once for each cell it covers.
		/// </summary>
		protected virtual void ResetDepth()
		{
			for(int i = 0; i < MAX_COLUMNS; ++i)
			{
				for(int j = 0; j < MAX_ROWS; ++j)
				{
					m_TileGrid[i, j].ResetDepth();
				}
			}
		}

		/// <summary>
		/// Builds a local offset from the cell index, the row skew and a per-type fraction of the
		/// tile size. It then shifts the offset down by the full grid height and flips y. Example
		/// with 5 by 5 cells: a ONE at (2,1) gives an offset of (-26.5, 7.5) and a position of
		/// (-26.5, -22.5). With a world z of 0, it returns (-26.5, 22.5, 4.9).
		/// </summary>
		private Vector3 GetTileCoordinates(float x, float y, Tile.eTileType tileType)
		{
			Vector3 offset = Vector3.zero;
			Vector3 rootAlignment = new Vector3(0.0f, m_TileDimension.y * MAX_ROWS, 0.0f);
			
			switch(tileType)
			{
				case Tile.eTileType.ONE:
				case Tile.eTileType.ONE_BLOCKING:
				case Tile.eTileType.ST:
				case Tile.eTileType.EN:
				{
					offset = new Vector3(x * m_TileDimension.x + 0.5f * m_TileDimension.x + m_BaseWidthOffset * y, y * m_TileDimension.y + 0.5f * m_TileDimension.y, 0.0f);
					break;
				}
				case Tile.eTileType.FOUR:
				{
					offset = new Vector3(x * m_TileDimension.x + 1.0f * m_TileDimension.x + m_BaseWidthOffset * (y + 0.5f), y * m_TileDimension.y + 1.0f * m_TileDimension.y, 0.0f);
					break;
				}
				case Tile.eTileType.H2:
				{
					offset = new Vector3((x+1) * m_TileDimension.x + 0.5f * m_TileDimension.x + m_BaseWidthOffset * y, y * m_TileDimension.y + 0.5f * m_TileDimension.y, 0.0f);
					break;
				}
				case Tile.eTileType.V2:
				{
					offset = new Vector3(x * m_TileDimension.x + 0.25f * m_TileDimension.x + m_BaseWidthOffset * y, y * m_TileDimension.y + 1.0f * m_TileDimension.y, 0.0f);
					break;
				}
				case Tile.eTileType.H3:
				{
					offset = new Vector3(x * m_TileDimension.x + 1.5f * m_TileDimension.x + m_BaseWidthOffset * y, y * m_TileDimension.y + 0.5f * m_TileDimension.y, 0.0f);
					break;
				}
				case Tile.eTileType.V3:
				{
					offset = new Vector3(x * m_TileDimension.x + m_BaseWidthOffset * y, y * m_TileDimension.y + 1.5f * m_TileDimension.y, 0.0f);
					break;
				}
			}

			Vector3 position = -rootAlignment + offset;
			// z shifts by the index-based x and y, so tiles at different cells get different
			// depths.
			float zFightingCompensation = -0.1f * (transform.position.z + position.x + position.y);
			
			// Only the first call that yields a non-zero value sets the tilt, because
			// CalculateTiltAngles does nothing once m_Tilt is non-zero.
			CalculateTiltAngles(zFightingCompensation);

			return new Vector3(position.x, -position.y, -0.1f * (transform.position.z + position.x + position.y));
		}

		private Tile GetTileForType(Tile.eTileType tileType)
		{
			try
			{
				// Picks a random prefab from the list for the type; the upper bound of the integer
				// Random.Range is exclusive, so the index runs from 0 to Count-1.
				return (Tile)Instantiate(m_TilesPerType[tileType][Random.Range(0, m_TilesPerType[tileType].Count)]);	
			}
			catch(UnityException)
			{
				// A null result makes GenerateGrid return false.
				return null;
			}
		} 

		/// <summary>
		/// Writes the instance into every cell of the type's footprint, which extends toward higher
		/// columns (H2, H3, FOUR) or higher rows (V2, V3, FOUR). The configuration must keep every
		/// footprint inside the 9 by 6 arrays, or the indexing throws.
		/// </summary>
		private Tile GenerateGridTiles(int i, int j, Tile.eTileType tileType)
		{
			Tile tile = GetTileForType(m_TileConfiguration[i, j]);
			
			switch(tileType)
			{
				case Tile.eTileType.ONE:
				case Tile.eTileType.ONE_BLOCKING:
				case Tile.eTileType.ST:
				case Tile.eTileType.EN:
				{
					m_TileGrid[i, j] = tile;

					Filled[i,j] = true;
					break;
				}
				case Tile.eTileType.FOUR:
				{
					m_TileGrid[i, j] = tile;
					Filled[i, j] = true;
					
					m_TileGrid[i + 1, j] = tile;
					Filled[i + 1, j] = true;
					
					m_TileGrid[i, j + 1] = tile;
					Filled[i, j + 1] = true;

					m_TileGrid[i + 1, j + 1] = tile;
					Filled[i + 1, j + 1] = true;
					break;
				}
				case Tile.eTileType.H2:
				{
					m_TileGrid[i, j] = tile;
					Filled[i, j] = true;

					m_TileGrid[i + 1, j] = tile;
					Filled[i + 1, j] = true;
					break;
				}
				case Tile.eTileType.V2:
				{
					m_TileGrid[i, j] = tile;
					Filled[i, j] = true;

					m_TileGrid[i, j + 1] = tile;
					Filled[i, j + 1] = true;
					break;
				}
				case Tile.eTileType.H3:
				{
					m_TileGrid[i, j] = tile;
					Filled[i, j] = true;

					m_TileGrid[i + 1, j] = tile;
					Filled[i + 1, j] = true;

					m_TileGrid[i + 2, j] = tile;
					Filled[i + 2, j] = true;
					break;
				}
				case Tile.eTileType.V3:
				{
					m_TileGrid[i, j] = tile;
					Filled[i, j] = true;
					
					m_TileGrid[i, j + 1] = tile;
					Filled[i, j + 1] = true;
					
					m_TileGrid[i, j + 2] = tile;
					Filled[i, j + 2] = true;
					break;
				}
				
			}

			return tile;
		}

		/// <summary>
		/// Visits each cell the tile covers, using the same footprints as GenerateGridTiles.
		/// </summary>
		private void AssignNeighbours(int i, int j, Tile tile)
		{
			switch(tile.Type)
			{
				case Tile.eTileType.ONE:
				case Tile.eTileType.ONE_BLOCKING:
				case Tile.eTileType.ST:
				case Tile.eTileType.EN:
				{
					AddNeighbours(i, j, tile);
					break;
				}
				case Tile.eTileType.FOUR:
				{
					AddNeighbours(i, j, tile);
					AddNeighbours(i + 1, j, tile);
					AddNeighbours(i, j + 1, tile);
					AddNeighbours(i + 1, j + 1, tile);
					break;
				}
				case Tile.eTileType.H2:
				{
					AddNeighbours(i, j, tile);
					AddNeighbours(i + 1, j, tile);
					break;
				}
				
				case Tile.eTileType.V2:
				{
					AddNeighbours(i, j, tile);
					AddNeighbours(i, j + 1, tile);
					break;
				}
				
				case Tile.eTileType.H3:
				{
					AddNeighbours(i, j, tile);
					AddNeighbours(i + 1, j, tile);
					AddNeighbours(i + 2, j, tile);
					break;
				}
				
				case Tile.eTileType.V3:
				{
					AddNeighbours(i, j, tile);
					AddNeighbours(i, j + 1, tile);
					AddNeighbours(i, j + 2, tile);
					break;
				}
			}
		}

		/// <summary>
		/// Each link is made in both directions. Two adjacent tiles therefore reach AddNeighbour
		/// from both sides, once when each of their anchors is processed.
		/// </summary>
		private void AddNeighbours(int i, int j, Tile tile)
		{
			AddEastNeighbour(i, j, tile);
			AddWestNeighbour(i, j, tile);
			AddNorthNeighbour(i, j, tile);
			AddSouthNeighbour(i, j, tile);
		}

		private void AddWestNeighbour(int i, int j, Tile tile)
		{
			// WEST is column minus one; the reference check skips cells of the same multi-cell
			// tile.
			if(i >= 1 && m_TileGrid[i - 1, j] != tile)
			{
				tile.AddNeighbour(eOrientation.WEST, m_TileGrid[i - 1, j]);
				m_TileGrid[i - 1, j].AddNeighbour(eOrientation.EAST, tile);
			}
		}

		private void AddEastNeighbour(int i, int j, Tile tile)
		{
			// EAST is column plus one, bounded by the last column.
			if(i < MAX_COLUMNS - 1 && m_TileGrid[i + 1, j] != tile)
			{
				tile.AddNeighbour(eOrientation.EAST, m_TileGrid[i + 1, j]);
				m_TileGrid[i + 1, j].AddNeighbour(eOrientation.WEST, tile);	
			}
		}

		private void AddSouthNeighbour(int i, int j, Tile tile)
		{
			// SOUTH is row plus one, bounded by the last row.
			if(j < MAX_ROWS - 1 && m_TileGrid[i, j + 1] != tile)
			{
				tile.AddNeighbour(eOrientation.SOUTH, m_TileGrid[i, j + 1]);
				m_TileGrid[i, j + 1].AddNeighbour(eOrientation.NORTH, tile);
			}
		}

		private void AddNorthNeighbour(int i, int j, Tile tile)
		{
			// NORTH is row minus one.
			if(j >= 1 && m_TileGrid[i, j - 1] != tile)
			{
				tile.AddNeighbour(eOrientation.NORTH, m_TileGrid[i, j - 1]);
				m_TileGrid[i, j - 1].AddNeighbour(eOrientation.SOUTH, tile);
			}
		}


		/// <summary>
		/// Angles come from atan2 of half the z value against the tile height (x) and width (y), in
		/// degrees and negated. Example: z 4.9 with 5 by 5 tiles gives about (-26.1, -26.1, 0). If
		/// z is 0 the tilt stays zero and is tried again on the next call.
		/// </summary>
		private void CalculateTiltAngles(float zPosition)
		{
			if(m_Tilt == Vector3.zero)
			{
				m_Tilt.x = -Mathf.Rad2Deg * Mathf.Atan2(zPosition * 0.5f, m_TileDimension.y);
				m_Tilt.y = -Mathf.Rad2Deg * Mathf.Atan2(zPosition * 0.5f, m_TileDimension.x);
				m_Tilt.z = 0;
			}
		}
	}
}
