/*
 * Coroutines move material colours, sprite colours and text alpha toward a target over time; two
 * helpers set alpha at once. Each timed routine optionally waits, captures starting colours, then
 * advances a ratio t by deltaTime over the duration, yielding null so each step waits a frame.
 * After the loop it writes the exact target, since t stops below 1; a duration of zero or less
 * skips the loop and applies the target at once. Multi-renderer routines map each unique material
 * to its start and end colour and step all together.
 */
namespace RescueBots.Utilities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public static class FadeUtilities
    {
        private const string SHADER_PROPERTY_UNDERLAY_COLOR = "_UnderlayColor";

        /// <summary>
        /// Swap the referenced renderer's colour over a given timespan - 0 timespan will result in an immediate swap
        /// </summary>
        public static IEnumerator ColorSwap(Renderer renderer, Color targetColor, float timeForSwap, Action onColorSwapComplete = null)
        {
            if (renderer != null)
            {
                // A material without a _Color property is skipped, and then the callback is not
                // called either.
                if (renderer.material.HasProperty("_Color"))
                {
                    if (timeForSwap > 0.0f)
                    {
                        // The start colour is captured once, so every frame lerps from the same
                        // origin instead of compounding.
                        Color rendererColor = renderer.material.color;

                        // t steps by deltaTime / time: for 0.5 seconds at 60 frames per second
                        // each step is about 0.033, giving roughly 30 frames.
                        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / timeForSwap)
                        {
                            AdjustColor(renderer.material, rendererColor, targetColor, t);
                            yield return null;
                        }
                    }

                    // Snaps to the exact target, because the last t the loop used is below 1.
                    renderer.material.color = targetColor;

                    if (onColorSwapComplete != null)
                    {
                        onColorSwapComplete();
                    }
                }
            }
        }

        public static IEnumerator ColorSwap(List<Renderer> renderers, Color targetColor, float timeForSwap, Action onColorSwapComplete = null)
        {
            // An empty list skips all the work but still calls the callback below, unlike the
            // single-renderer version.
            if (renderers.Count > 0)
            {
                int materialCount = renderers.Count;
                Dictionary<Material, Color[]> coloredMaterials = new Dictionary<Material, Color[]>();
                for (int i = 0; i < materialCount; i++)
                {
                    // Keyed by material, so each material is captured and lerped once even when
                    // reached through more than one entry. Null renderers and materials without
                    // _Color are left out.
                    if (renderers[i] != null && renderers[i].material.HasProperty("_Color") && !coloredMaterials.ContainsKey(renderers[i].material))
                    {
                        // Index 0 holds the start colour and index 1 the target; AdjustColor reads
                        // them in that order.
                        coloredMaterials.Add(renderers[i].material, new Color[] { renderers[i].material.color, targetColor });
                    }
                }

                // The keys are copied once, so each frame indexes the same materials in a fixed
                // order.
                var materialKeys = new List<Material>(coloredMaterials.Keys).AsReadOnly();

                if (timeForSwap > 0.0f)
                {
                    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / timeForSwap)
                    {
                        AdjustColor(materialKeys, coloredMaterials, t);
                        yield return null;
                    }
                }

                for (int i = 0; i < materialKeys.Count; i++)
                {
                    // Every collected material ends on its exact target colour.
                    materialKeys[i].color = coloredMaterials[materialKeys[i]][1];
                }
            }

            if (onColorSwapComplete != null)
            {
                onColorSwapComplete();
            }
        }

        /// <summary>
        /// Fade the given renderer to the target alpha value - if the time is zero it will immediately apply the target alpha
        /// </summary>
        public static IEnumerator FadeRenderer(Renderer renderer, float targetAlpha, float fadeTime, Action onFadeComplete = null, float delay = 0.0f)
        {
            if (renderer != null)
            {
                if (renderer.material.HasProperty("_Color"))
                {
                    // The delay is counted in accumulated seconds. Any positive delay waits at
                    // least one frame, and a delay of zero waits none.
                    for (float t = 0.0f; t < delay; t += Time.deltaTime)
                    {
                        yield return null;
                    }

                    // Captured after the delay, so colour changes made during the wait become the
                    // fade's start.
                    Color rendererColor = renderer.material.color;
                    Color targetColor = rendererColor;
                    // Only alpha changes; RGB stays at the captured values.
                    targetColor.a = targetAlpha;

                    if (fadeTime > 0.0)
                    {
                        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeTime)
                        {
                            AdjustColor(renderer.material, rendererColor, targetColor, t);
                            yield return null;
                        }
                    }

                    renderer.material.color = targetColor;

                    if (onFadeComplete != null)
                    {
                        onFadeComplete();
                    }
                }
            }
        }

        /// <summary>
        /// Fade the given renderers to the target alpha value, all renderers on the same object will share information - if the time is zero it will immediately apply the target alpha
        /// </summary>
        public static IEnumerator FadeRenderer(List<Renderer> renderers, float targetAlpha, float fadeTime, Action onFadeComplete = null, float delay = 0.0f)
        {
            if (renderers.Count > 0)
            {
                // The wait comes before any colour is captured, so start colours reflect the state
                // after the delay.
                for (float t = 0.0f; t < delay; t += Time.deltaTime)
                {
                    yield return null;
                }

                int materialCount = renderers.Count;
                Dictionary<Material, Color[]> coloredMaterials = new Dictionary<Material, Color[]>();
                // Rebuilt for each material from that material's own colour, so each keeps its RGB
                // and only alpha is forced.
                Color targetColor = Color.white;
                for (int i = 0; i < materialCount; i++)
                {
                    if (renderers[i] != null)
                    {
                        //Create a simple list of unique material colours we can adjust along the way
                        if (!coloredMaterials.ContainsKey(renderers[i].material) && renderers[i].material.HasProperty("_Color"))
                        {
                            targetColor = renderers[i].material.color;
                            targetColor.a = targetAlpha;

                            coloredMaterials.Add(renderers[i].material, new Color[] { renderers[i].material.color, targetColor });
                        }

                        //NOTE: Use trail material colour
                        if (renderers[i] is ParticleSystemRenderer)
                        {
                            ParticleSystemRenderer psRenderer = renderers[i] as ParticleSystemRenderer;
                            // A particle renderer's trail material is faded too, provided it
                            // exists, has _Color and is not already collected.
                            if (psRenderer.trailMaterial != null && !coloredMaterials.ContainsKey(psRenderer.trailMaterial) && psRenderer.trailMaterial.HasProperty("_Color"))
                            {
                                targetColor = psRenderer.trailMaterial.color;
                                targetColor.a = targetAlpha;

                                coloredMaterials.Add(psRenderer.trailMaterial, new Color[] { psRenderer.trailMaterial.color, targetColor });
                            }
                        }
                    }
                }

                var materialKeys = new List<Material>(coloredMaterials.Keys).AsReadOnly();

                if (fadeTime > 0.0f)
                {
                    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeTime)
                    {
                        AdjustColor(materialKeys, coloredMaterials, t);
                        yield return null;
                    }
                }

                for (int i = 0; i < materialKeys.Count; i++)
                {
                    materialKeys[i].color = coloredMaterials[materialKeys[i]][1];
                }
            }

            if (onFadeComplete != null)
            {
                onFadeComplete();
            }
        }

        public static IEnumerator FadeInRenderer(List<Renderer> renderers, float timeForFade, Action onFadeComplete = null)
        {
            if (renderers.Count > 0)
            {
                int materialCount = renderers.Count;
                Dictionary<Material, Color[]> coloredMaterials = new Dictionary<Material, Color[]>();
                // Fades in from transparent to each material's present colour. A material at alpha
                // 0.8 drops to 0 on the first frame and rises back to 0.8.
                Color startColor = Color.white;
                for (int i = 0; i < materialCount; i++)
                {
                    //Create a simple list of unique material colours we can adjust along the way
                    if (!coloredMaterials.ContainsKey(renderers[i].material) && renderers[i].material.HasProperty("_Color"))
                    {
                        // The start is the current RGB with alpha 0, and the target is the colour
                        // as it is now.
                        startColor = renderers[i].material.color;
                        startColor.a = 0.0f;
                        coloredMaterials.Add(renderers[i].material, new Color[] { startColor, renderers[i].material.color });
                    }

                    //NOTE: Use trail material colour
                    if (renderers[i] is ParticleSystemRenderer)
                    {
                        ParticleSystemRenderer psRenderer = renderers[i] as ParticleSystemRenderer;
                        if (psRenderer.trailMaterial != null && !coloredMaterials.ContainsKey(psRenderer.trailMaterial) && psRenderer.trailMaterial.HasProperty("_Color"))
                        {
                            startColor = psRenderer.trailMaterial.color;
                            startColor.a = 0.0f;

                            coloredMaterials.Add(psRenderer.trailMaterial, new Color[] { startColor, psRenderer.trailMaterial.color });
                        }
                    }
                }

                var materialKeys = new List<Material>(coloredMaterials.Keys).AsReadOnly();

                // With zero time the loop is skipped and each material is set straight to its
                // present colour, so nothing visibly changes.
                if (timeForFade > 0.0f)
                {
                    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / timeForFade)
                    {
                        AdjustColor(materialKeys, coloredMaterials, t);
                        yield return null;
                    }
                }

                for (int i = 0; i < materialKeys.Count; i++)
                {
                    materialKeys[i].color = coloredMaterials[materialKeys[i]][1];
                }
            }

            if (onFadeComplete != null)
            {
                onFadeComplete();
            }
        }

        /// <summary>
        /// Set the given renderers to a target alpha immediately
        /// </summary>
        public static void SetRendererAlpha(List<Renderer> renderers, float targetAlpha, bool useSharedMaterial = false)
        {
            for (int i = 0; i < renderers.Count; i++)
            {
                SetRendererAlpha(renderers[i], targetAlpha, useSharedMaterial);
            }
        }

        /// <summary>
        /// Set the given renderer to a target alpha immediately
        /// </summary>
        public static void SetRendererAlpha(Renderer renderer, float targetAlpha, bool useSharedMaterial = false)
        {
            if (renderer != null)
            {
                // If the chosen material lacks _Color, nothing is changed.
                Color rendererColor = Color.white;
                // With the shared material the change reaches every renderer using that asset.
                // Otherwise renderer.material is used, which Unity turns into an instance for this
                // renderer alone.
                if (useSharedMaterial && renderer.sharedMaterial.HasProperty("_Color"))
                {
                    rendererColor = renderer.sharedMaterial.color;
                    rendererColor.a = targetAlpha;
                    renderer.sharedMaterial.color = rendererColor;
                }
                else if (!useSharedMaterial && renderer.material.HasProperty("_Color"))
                {
                    rendererColor = renderer.material.color;
                    rendererColor.a = targetAlpha;
                    renderer.material.color = rendererColor;
                }
            }
        }

        /// <summary>
        /// Fade the given LandanoSprite to the target alpha value - if the time is zero it will immediately apply the target alpha
        /// </summary>
        public static IEnumerator FadeLandanoSprite(LandanoSprite landanoSprite, float targetAlpha, float fadeTime, Action onFadeComplete = null, float delay = 0.0f)
        {
            if (landanoSprite != null)
            {
                for (float t = 0.0f; t < delay; t += Time.deltaTime)
                {
                    yield return null;
                }

                // Captured after the delay; only alpha differs between start and end.
                Color startColor = landanoSprite.color;
                Color endColor = startColor;
                endColor.a = targetAlpha;

                if (fadeTime > 0)
                {
                    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeTime)
                    {
                        // Color.Lerp clamps t to 0–1; RGB stays constant because start and end
                        // differ only in alpha.
                        landanoSprite.color = Color.Lerp(startColor, endColor, t);
                        yield return null;
                    }
                }

                landanoSprite.color = endColor;
            }

            if (onFadeComplete != null)
            {
                onFadeComplete();
            }
        }

        /// <summary>
        /// Fade the given LandanoSprites to the target alpha value - if the time is zero it will immediately apply the target alpha
        /// </summary>
        public static IEnumerator FadeLandanoSprite(List<LandanoSprite> landanoSprites, float targetAlpha, float fadeTime, Action onFadeComplete = null, float delay = 0.0f)
        {
            if (landanoSprites != null && landanoSprites.Count > 0)
            {
                // Start colours are captured before the delay, unlike the single-sprite version.
                // Each sprite may appear only once, since Dictionary.Add throws on a repeated key.
                Dictionary<LandanoSprite, Color> colorDictionary = new Dictionary<LandanoSprite, Color>();
                for (int i = 0; i < landanoSprites.Count; i++)
                {
                    colorDictionary.Add(landanoSprites[i], landanoSprites[i].color);
                }

                for (float t = 0.0f; t < delay; t += Time.deltaTime)
                {
                    yield return null;
                }

                Color tempColor = Color.white;

                if (fadeTime > 0)
                {
                    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeTime)
                    {
                        for (int i = 0; i < landanoSprites.Count; i++)
                        {
                            // The target is built from the sprite's colour as it is this frame,
                            // with only alpha replaced.
                            tempColor = landanoSprites[i].color;
                            tempColor.a = targetAlpha;
                            landanoSprites[i].color = Color.Lerp(colorDictionary[landanoSprites[i]], tempColor, t);
                        }

                        yield return null;
                    }
                }

                for (int i = 0; i < landanoSprites.Count; i++)
                {
                    // The final colour is the one stored at the start with the target alpha, so
                    // RGB returns to its starting values.
                    tempColor = colorDictionary[landanoSprites[i]];
                    tempColor.a = targetAlpha;
                    landanoSprites[i].color = tempColor;
                }
            }

            if (onFadeComplete != null)
            {
                onFadeComplete();
            }
        }

        /// <summary>
        /// Fade the given TextMeshes to the target alpha value - if the time is zero it will immediately apply the target alpha
        /// </summary>
        public static IEnumerator FadeTextMesh(List<TextMesh> texts, float targetAlpha, float fadeTime, Action onFadeComplete = null, float delay = 0.0f)
        {
            if (texts != null && texts.Count > 0)
            {
                if (delay > 0.0f)
                {
                    // The delay is waited in ratio form, which lasts as long as counting seconds.
                    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / delay)
                    {
                        yield return null;
                    }
                }

                // Start alphas are stored by index, so each text fades from its own value.
                List<float> startAlphas = new List<float>();
                for (int i = 0; i < texts.Count; i++)
                {
                    startAlphas.Add(texts[i].color.a);
                }

                Color textColor = Color.white;

                if (fadeTime > 0)
                {
                    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeTime)
                    {
                        for (int i = 0; i < texts.Count; i++)
                        {
                            textColor = texts[i].color;
                            // Only alpha is interpolated; RGB is read fresh each frame, so other
                            // colour changes made meanwhile are kept.
                            textColor.a = Mathf.LerpUnclamped(startAlphas[i], targetAlpha, t);
                            texts[i].color = textColor;
                        }

                        yield return null;
                    }
                }

                for (int i = 0; i < texts.Count; i++)
                {
                    textColor = texts[i].color;
                    textColor.a = targetAlpha;
                    texts[i].color = textColor;
                }

                // The callback runs only for a non-null, non-empty list; an empty list finishes
                // without calling it.
                if (onFadeComplete != null)
                {
                    onFadeComplete();
                }
            }
        }

        /// <summary>
        /// Fade the given TextMesh to the target alpha value - if the time is zero it will immediately apply the target alpha
        /// </summary>
        public static IEnumerator FadeTextMesh(TextMesh textMesh, float targetAlpha, float fadeTime, Action onFadeComplete = null, float delay = 0.0f)
        {
            if (textMesh != null)
            {
                if (delay > 0.0f)
                {
                    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / delay)
                    {
                        yield return null;
                    }
                }

                Color textColor = textMesh.color;
                // The colour is captured once after the delay, and every frame writes this
                // captured RGB.
                float startAlpha = textColor.a;

                if (fadeTime > 0)
                {
                    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeTime)
                    {
                        textColor.a = Mathf.Lerp(startAlpha, targetAlpha, t);
                        textMesh.color = textColor;
                        yield return null;
                    }
                }

                textColor.a = targetAlpha;
                textMesh.color = textColor;
            }

            // Called even when textMesh is null, unlike the list version.
            if (onFadeComplete != null)
            {
                onFadeComplete();
            }
        }
        #region Colour
        private static void AdjustColor(Material material, Color originalColor, Color targetColor, float ratio)
        {
            if (material != null)
            {
                // Each channel is lerped separately with a clamped ratio, giving the same result
                // as Color.Lerp.
                Color renderColor = new Color(Mathf.Lerp(originalColor.r, targetColor.r, ratio), Mathf.Lerp(originalColor.g, targetColor.g, ratio), Mathf.Lerp(originalColor.b, targetColor.b, ratio), Mathf.Lerp(originalColor.a, targetColor.a, ratio));
                material.color = renderColor;
            }
        }

        private static void AdjustColor(Material material, Color[] colors, float ratio)
        {
            if (material != null)
            {
                // colors[0] is the start and colors[1] the target, as the fade routines store
                // them.
                AdjustColor(material, colors[0], colors[1], ratio);
            }
        }

        private static void AdjustColor(IList<Material> materialKeys, Dictionary<Material, Color[]> coloredMaterials, float ratio)
        {
            for (int i = 0; i < materialKeys.Count; i++)
            {
                // Every key is present, because the keys were taken from this same dictionary.
                AdjustColor(materialKeys[i], coloredMaterials[materialKeys[i]], ratio);
            }
        }
        #endregion //Colour
    }
}
