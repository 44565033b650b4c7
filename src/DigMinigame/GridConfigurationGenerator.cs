/*
 * Builds a columns-by-rows array of tile types from a layout read through ConfigurationManager
 * under "DIG_CONFIGS", falling back to the built-in layout. The caller either requests a layout
 * number or gets one at random. The layout's flat list of two-letter codes is checked against
 * GridController's column and row counts, then mapped to Tile.eTileType. It can be mirrored
 * horizontally and/or vertically by two inspector flags.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DigMinigame;

namespace DigMinigame
{
public class GridConfigurationGenerator : MonoBehaviour
{
	const string DIG_CONFIGURATIONS_KEY = "DIG_CONFIGS";
	/// <summary>
	/// Prefix of each layout key; the layout number is appended with two digits.
	/// </summary>
	const string DIG_CONFIG_KEY = "CONFIG_";
	const string DIG_CONFIGURATION_AMOUNT_KEY = "DIG_CONFIG_AMOUT";

	/// <summary>
	/// When set, each code is written into the mirrored column (or row) of the output grid.
	/// </summary>
	[SerializeField] protected bool m_InvertConfigurationInX;
    [SerializeField] protected bool m_InvertConfigurationInY;

	/// <summary>
	/// Used when ConfigurationManager has nothing under DIG_CONFIGURATIONS_KEY. It holds one
	/// layout, "CONFIG_01", with 55 codes in row order.
	/// </summary>
	readonly Hashtable DEFAULT_CONFIGURATION = new Hashtable(){{"CONFIG_01", new ArrayList(){"OO","OO","OO","OO","OO","OO","OO","V2","OO","OO","BB","OO","OO","BB","OO","OO","V2","OO","OO","OO","OO","FF","FF","OO","OO","OO","OO","OO","OO","OO","FF","FF","OO","OO","V3","OO","OO","BB","OO","OO","BB","OO","OO","V3","OO","OO","OO","OO","OO","OO","OO","OO","OO","V3","OO"}}};

	/// <summary>
	/// Both the letters "OO" and the digits "00" give a ONE tile. A code missing from this table
	/// throws when looked up in the loop below.
	/// </summary>
	readonly Dictionary<string, Tile.eTileType> KeyToTileTypeConversion = new Dictionary<string, Tile.eTileType>() {
		{"OO", Tile.eTileType.ONE},
		{"00", Tile.eTileType.ONE},
        {"BB", Tile.eTileType.ONE_BLOCKING},
		{"FF", Tile.eTileType.FOUR},
		{"V2",     Tile.eTileType.V2},
		{"V3",     Tile.eTileType.V3},
		{"H2",     Tile.eTileType.H2},
		{"H3",     Tile.eTileType.H3},
		{"ST",     Tile.eTileType.ST},
		{"EN",     Tile.eTileType.EN},
};

	/// <summary>
	/// Pass -1 for a random layout, or a layout number. Returns null when there are no layouts or
	/// the size does not match.
	/// </summary>
	public Tile.eTileType[,] GenerateConfiguration(int RequestedConfigNB = -1)
	{
		Hashtable GridConfigurations = ConfigurationManager.Instance.GetObjectValue  (DIG_CONFIGURATIONS_KEY, DEFAULT_CONFIGURATION) as Hashtable;

		int TotalNbConfigurations    = GridConfigurations.Count;
		if (TotalNbConfigurations == 0)
			return null;

		// Random.Range with int bounds excludes the upper bound, so three layouts give 1, 2 or 3.
		int SelectedConfigurationNb  = RequestedConfigNB == -1 ? UnityEngine.Random.Range(1,TotalNbConfigurations + 1) : RequestedConfigNB;

		// The "00" format pads to two digits: 7 becomes "CONFIG_07" and 12 becomes "CONFIG_12".
		string SelectedConfigurationKey	  = DIG_CONFIG_KEY + SelectedConfigurationNb.ToString("00");

		ArrayList     SelectedConfiguration      = GridConfigurations[SelectedConfigurationKey] as ArrayList;
		
		// The flat list must hold exactly one code per cell, that is GridController.m_TileColumns
		// times m_TileRows.
		if (SelectedConfiguration.Count != GridController.m_TileColumns * GridController.m_TileRows)
		{
			Debug.LogError("GridConfiguration : " + SelectedConfiguration + " doesn't have the right amount of element (rows and columns), current = " + SelectedConfiguration.Count + ", Expected = " + (GridController.m_TileColumns * GridController.m_TileRows));
			return null;
		}

		Tile.eTileType[,] grid	      = new Tile.eTileType[GridController.m_TileColumns, GridController.m_TileRows];
		// Cast<string> requires every element to be a string.
		List<string>      configuration = SelectedConfiguration.Cast<string>().ToList();

		for (int i = 0; i < GridController.m_TileColumns; i++)
        {
            for (int j = 0; j < GridController.m_TileRows; j++)
            {
                int indexx = i;
                int indexy = j;

                if (m_InvertConfigurationInX)
                {
                    indexx = (GridController.m_TileColumns - i - 1);
                }

                if (m_InvertConfigurationInY)
                {
                    indexy = (GridController.m_TileRows - j - 1);
                }
                
                // The list is read in row order: cell (i, j) is entry i + columns * j. With 5
                // columns, (2, 1) reads entry 7, and with X inversion it is written to column 2
                // mirrored, which is 5 - 2 - 1 = 2, while (0, 1) goes to column 4.
                grid[indexx,indexy] = KeyToTileTypeConversion[configuration[i + GridController.m_TileColumns * j]];
            }
        }


		return grid;
	}
}
}
