/*
 * Resamples a readable texture to a given size: each destination pixel is an even blend of the
 * nearest source pixel and a cubic-weighted sample built from four bilinear reads. The static
 * fields are scratch values overwritten on every call, and each call returns a new ARGB32 texture
 * without mipmaps.
 */
using UnityEngine;

namespace TelraTia.MoreApps
{
    public static class BicubicFiltering
    {
        private const float BLEND_VALUE = 0.5f;
        static Texture2D destTex;
        static Vector2 texelCenter = new Vector2(0, 0);
        static Vector2 CalcOriginalUV = new Vector2(0, 0);
        static Vector2 Calcf0 = new Vector2(0, 0);
        static Vector2 Calcf1 = new Vector2(0, 0);
        static Vector2 textureDimensions = Vector2.zero;
        static Vector2 invTextureDimensions = Vector2.zero;

        static Color32[] m_SourceTextureColors;
        static Color32[] colors;

        public static Texture2D SampleBicubic(Texture2D texture, Vector2 resolution)
        {
            m_SourceTextureColors = texture.GetPixels32();
            destTex = new Texture2D((int)resolution.x, (int)resolution.y, TextureFormat.ARGB32, false);
            colors = destTex.GetPixels32();

            // The sampling grid is based on the source size, so texel centres are in
            // source pixel units.
            textureDimensions = new Vector2(texture.width, texture.height);
            invTextureDimensions.x = 1 / textureDimensions.x;
            invTextureDimensions.y = 1 / textureDimensions.y;

            for (int y = 0; y < destTex.height; ++y)
            {
                int stride = y * destTex.width;
                for (int x = 0; x < destTex.width; ++x)
                {
                    CalcOriginalUV.x = x / (float)destTex.width;
                    CalcOriginalUV.y = y / (float)destTex.height;
                    // t is the position in source pixels; a 256-wide source scaled to 128 gives t
                    // = 20 at x = 10, so texelCenter = 19.5 and f = 0.5, and f always falls in [0,
                    // 1).
                    Vector2 t = Vector2.Scale(CalcOriginalUV, textureDimensions);
                    texelCenter.x = Mathf.Floor(t.x - 0.5f) + 0.5f;
                    texelCenter.y = Mathf.Floor(t.y - 0.5f) + 0.5f;
                    Vector2 f = t - texelCenter;
                    Vector2 f2 = Vector2.Scale(f, f);
                    Vector2 f3 = Vector2.Scale(f, f2);
                    // Cubic weights for the four neighbouring texels, summing to one; at f = 0.5
                    // they are -0.0625, 0.5625, 0.5625 and -0.0625.
                    Vector2 w0 = f2 - 0.5f * (f3 + f);
                    Vector2 w1 = 1.5f * f3 - 2.5f * f2 + Vector2.one;
                    Vector2 w3 = 0.5f * (f3 - f2);
                    Vector2 w2 = Vector2.one - w0 - w1 - w3;
                    Vector2 w12 = w0 + w1;
                    Vector2 offset12 = w2 + w3;
                    // Each weight pair becomes one bilinear tap; at f = 0.5, Calcf0 = 1.125 and
                    // Calcf1 = -0.125, placing the taps at texelCenter + 0.125 and + 0.875 before
                    // scaling into the 0..1 UVs that GetPixelBilinear takes.
                    Calcf0.x = w1.x / (w0 + w1).x;
                    Calcf0.y = w1.y / (w0 + w1).y;
                    Calcf1.x = w3.x / (w2 + w3).x;
                    Calcf1.y = w3.y / (w2 + w3).y;
                    Vector2 texPos0 = texelCenter - Vector2.one + Calcf0;
                    Vector2 texPos3 = texelCenter + Vector2.one + Calcf1;
                    texPos0 = Vector2.Scale(texPos0, invTextureDimensions);
                    texPos3 = Vector2.Scale(texPos3, invTextureDimensions);

                    int xCoor = (int)((float)x / (float)destTex.width * texture.width);
                    int yCoor = (int)((float)y / (float)destTex.height * texture.height);
                    Color P11 = m_SourceTextureColors[yCoor * texture.width + xCoor];

                    // w12 + offset12 is one on each axis, so these four products add up to P11,
                    // the source pixel at the truncated position in the bottom-up, row-major
                    // GetPixels32 array.
                    Color32 sample = (Color32)((P11 * w12.x * w12.y) + (P11 * offset12.x * w12.y) + (P11 * w12.x * offset12.y) + (P11 * offset12.x * offset12.y));
                    Color col0 = texture.GetPixelBilinear(texPos0.x, texPos0.y) * w12.x * w12.y;
                    Color col1 = texture.GetPixelBilinear(texPos3.x, texPos0.y) * offset12.x * w12.y;
                    Color col2 = texture.GetPixelBilinear(texPos0.x, texPos3.y) * w12.x * offset12.y;
                    Color col3 = texture.GetPixelBilinear(texPos3.x, texPos3.y) * offset12.x * offset12.y;
                    Color sample2 = col0 + col1 + col2 + col3;

                    // Equal-weight blend of the nearest-pixel and filtered samples.
                    colors[stride + x] = Color.Lerp(sample, sample2, BLEND_VALUE);
                }
            }
            destTex.SetPixels32(colors);
            destTex.Apply(false);
            return destTex;
        }
    }
}
