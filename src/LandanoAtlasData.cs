using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The names of the sprites of one atlas, in atlas order; a sprite's id is its index here.
/// </summary>
public class LandanoAtlasData : ScriptableObject
{
    [SerializeField]
    private List<string> m_Sprites = new List<string>();

    public List<string> Sprites
    {
        get { return m_Sprites; }
    }
}
