/*
 * Encodes an enum entry in the green channel of sprite colours and moves sprite materials onto a
 * colour-ramp shader. Each enum type is registered once into a wrapper keyed by that type. The
 * wrapper turns an entry name into a green value at the centre of that entry's band of the 0–1
 * range. The list overloads that take a material dictionary first move each sprite onto a ramp
 * copy of its material, making one copy per original. They then set the green value according to
 * the sprite's tag.
 */
namespace RescueBots.Utilities
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public static class ColourRampingUtilities
    {
        public enum eConsoleBossMarker
        {
            COMPLETED,
            TIER4,
            TIER3,
            TIER2,
            TIER1,
            NONE
        }
        public enum eRampingShader
        {
            REGULAR
        }

        public const string NONE_RAMP_NAME = "NONE";
        private const string RAMP_TEXTURE_PROPERTY = "_RampTex";
        private const string COLOUR_RAMP_TAG = "ColourRamped";
        private const string COLOUR_RAMP_IGNORE_TAG = "IgnoreColourRamp";
        private const string COLOUR_RAMP_SHADER_NAME = "Rescue Bots/Color Ramp Alpha Multi";

        /// <summary>
        /// One wrapper per registered enum type. Calls for an unregistered type leave sprite
        /// colours unchanged.
        /// </summary>
        private static Dictionary<Type, ColourRampingWrapper> m_RampWrappers = new Dictionary<Type, ColourRampingWrapper>();

        #region Init
        static ColourRampingUtilities()
        {
            // The static constructor runs before any member is used, so the boss marker enum is
            // always registered.
            AddColourRamp(typeof(eConsoleBossMarker));
        }

        public static void AddColourRamp(Type enumType)
        {
            if (enumType.IsEnum)
            {
                // Registering the same type again is silently ignored.
                if (!m_RampWrappers.ContainsKey(enumType))
                {
                    // Every registered enum needs an entry named NONE, the fallback value for
                    // sprites without the ramp tag.
                    if (Enum.IsDefined(enumType, NONE_RAMP_NAME))
                    {
                        m_RampWrappers.Add(enumType, new ColourRampingWrapper(enumType));
                    }
                    else
                    {
                        Debug.LogError(enumType + " is missing the expected " + NONE_RAMP_NAME);
                    }
                }
            }
            else
            {
                Debug.LogError(enumType + " is not an Enum type!");
            }
        }
        #endregion //Init

        #region Material & Colour
        public static Material CreateMaterial(Material original, Texture colourRamp = null, eRampingShader shader = eRampingShader.REGULAR)
        {
            Material result = null;
            if (original != null)
            {
                result = new Material(original);
                // Only REGULAR exists, so every value keeps the same shader below.
                switch (shader)
                {
                    default:
                    case eRampingShader.REGULAR: break;
                }

                // The shader is looked up by name on each call.
                result.shader = Shader.Find(COLOUR_RAMP_SHADER_NAME);

                if (colourRamp != null)
                {
                    result.SetTexture(RAMP_TEXTURE_PROPERTY, colourRamp);
                }
            }
            // Null when no original is given; otherwise a new copy, so the original material is
            // never changed.
            return result;
        }

        public static void CreateMaterial(this List<LandanoSprite> sprites, Dictionary<Material, Material> sharedMaterials, Texture colourRamp = null, eRampingShader shader = eRampingShader.REGULAR)
        {
            // A null entry means no wrapper is found, so only the material swap happens and
            // colours are left alone.
            SetSpriteColour(sprites, (Enum)null, sharedMaterials, colourRamp, shader);
        }

        public static void SetSpriteColour(this List<LandanoSprite> sprites, Enum enumEntry, Dictionary<Material, Material> sharedMaterials, Texture colourRamp = null, eRampingShader shader = eRampingShader.REGULAR)
        {
            SetSpriteColour(sprites, enumEntry != null ? enumEntry.GetType() : null, enumEntry != null ? enumEntry.ToString() : null, sharedMaterials, colourRamp, shader);
        }

        public static void SetSpriteColour(this List<LandanoSprite> sprites, Type enumType, string enumEntry, Dictionary<Material, Material> sharedMaterials, Texture colourRamp = null, eRampingShader shader = eRampingShader.REGULAR)
        {
            ColourRampingWrapper wrapper = null;
            if ((enumType != null) && m_RampWrappers.ContainsKey(enumType))
            {
                wrapper = m_RampWrappers[enumType];
            }

            Material sharedMaterial;
            for (int i = 0; i < sprites.Count; i++)
            {
                sharedMaterial = sprites[i].MeshRenderer.sharedMaterial;
                // A material that is already one of the values is a ramp copy from an earlier
                // call. Such a sprite is skipped entirely, colour included.
                if (!sharedMaterials.ContainsValue(sharedMaterial))
                {
                    if (sharedMaterials.ContainsKey(sharedMaterial))
                    {
                        // Reuses the copy made for an earlier sprite with the same original, so
                        // sprites that shared a material still share one.
                        sharedMaterial = sharedMaterials[sharedMaterial];
                    }
                    else
                    {
                        sharedMaterial = CreateMaterial(sharedMaterial, colourRamp, shader);
                        // Keyed by the sprite's original shared material, which is not replaced
                        // until the line below.
                        sharedMaterials.Add(sprites[i].MeshRenderer.sharedMaterial, sharedMaterial);
                    }

                    sprites[i].MeshRenderer.sharedMaterial = sharedMaterial;

                    if (wrapper != null)
                    {
                        SetSpriteColour(sprites[i], enumEntry, wrapper);
                    }
                }
            }
        }

        public static void SetSpriteColour(this List<LandanoSprite> sprites, Enum enumEntry)
        {
            SetSpriteColour(sprites, enumEntry.GetType(), enumEntry.ToString());
        }
        public static void SetSpriteColour(this List<LandanoSprite> sprites, Type enumType, string enumName)
        {
            // An unregistered type leaves every sprite unchanged.
            if (m_RampWrappers.ContainsKey(enumType))
            {
                ColourRampingWrapper wrapper = m_RampWrappers[enumType];

                for (int i = 0; i < sprites.Count; i++)
                {
                    SetSpriteColour(sprites[i], enumName, wrapper);
                }
            }
        }

        public static void SetSpriteColour(this LandanoSprite sprite, Enum enumEntry)
        {
            SetSpriteColour(sprite, enumEntry.GetType(), enumEntry.ToString());
        }

        public static void SetSpriteColour(this LandanoSprite sprite, Type enumType, string enumName)
        {
            if (m_RampWrappers.ContainsKey(enumType))
            {
                // Unlike the overload that takes a wrapper, this sets the entry without checking
                // tags.
                m_RampWrappers[enumType].SetMultiRampColor(enumName, sprite);
            }
        }

        public static void SetSpriteColour(LandanoSprite sprite, string enumName, ColourRampingWrapper wrapper)
        {
            // A sprite with the ignore tag is untouched. One with the ColourRamped tag gets the
            // given entry. Any other sprite gets the NONE entry.
            if (!sprite.CompareTag(COLOUR_RAMP_IGNORE_TAG))
            {
                if (sprite.CompareTag(COLOUR_RAMP_TAG))
                {
                    wrapper.SetMultiRampColor(enumName, sprite);
                }
                else
                {
                    wrapper.SetMultiRampColor(NONE_RAMP_NAME, sprite);
                }
            }
        }

        #endregion //Material & Colour
    }

    public class ColourRampingWrapper
    {
        private Type m_EnumType;
        private List<string> m_Names;
        private List<int> m_Values = new List<int>();

        /// <summary>
        /// Half the width of one entry's band; for the six-entry boss marker enum it is 1/6/2,
        /// about 0.083.
        /// </summary>
        private float COLOR_RAMP_CENTRE_OFFSET;

        public ColourRampingWrapper(Type enumType)
        {
            m_EnumType = enumType;
            // GetNames and GetValues both return entries in value order, so names[i] pairs with
            // values[i].
            m_Names = new List<string>(Enum.GetNames(m_EnumType));
            m_Values.Clear();
            Array valueSet = Enum.GetValues(m_EnumType);
            foreach (var ii in valueSet)
            {
                // Unboxing to int requires the enum's underlying type to be int.
                m_Values.Add((int)ii);
            }

            if (m_Names.Count != m_Values.Count)
            {
                Debug.LogError(m_EnumType + " enum name and value lists are not the same length!");
            }

            COLOR_RAMP_CENTRE_OFFSET = (1.0f / (float)m_Names.Count) / 2.0f;
        }

        private Color spriteColor;
        public void SetMultiRampColor(string enumName, LandanoSprite sprite)
        {
            // Reads the colour, changes only green through the ref overload, then writes the whole
            // colour back.
            spriteColor = sprite.color;
            SetMultiRampColor(enumName, ref spriteColor);
            sprite.color = spriteColor;
        }
        private void SetMultiRampColor(string enumName, ref Color colorBase)
        {
            int index = m_Names.FindIndex((x)=> { return x.CompareTo(enumName) == 0; });

            if (index >= 0)
            {
                // Green is 1 minus (value / count + half band), clamped. For the boss marker enum,
                // COMPLETED (0) gives 1 − 0.083 = 0.917, TIER1 (4) gives 1 − (0.667 + 0.083) =
                // 0.25 and NONE (5) gives 0.083. The entry's value is used, not its position in
                // the list.
                colorBase.g = 1.0f - Mathf.Clamp01(((float)m_Values[index] / (float)m_Names.Count) + COLOR_RAMP_CENTRE_OFFSET);
            }
            else
            {
                Debug.LogWarning(m_EnumType + " does not have defined entry for " + enumName);
                // An unknown name gets green equal to the half-band offset, 0.083 for six entries.
                colorBase.g = COLOR_RAMP_CENTRE_OFFSET;
            }
        }
    }
}
