/*
 * Renders a group of renderers into a texture and keeps a pool of render textures. TakeScreenshot
 * collects renderers through CameraUtilityParams and moves them onto a screenshot layer. It sizes
 * a texture from their combined bounds, frames an orthographic camera on those bounds and renders
 * once. It then restores positions and layers and can copy the result into a Texture2D.
 * AssignRenderTexture and ReleaseRenderTexture share m_InUse and m_Pool, so a texture taken from
 * the pool goes back to the pool on release instead of being freed.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace RescueBots.Utilities
{
    public static class CameraUtilities
    {
        #region CONST
        private const string DEBUG_TAG = "CameraUtilities";
        public static readonly Vector3 MAIN_CAMERA_DEFAULT_POSITION = new Vector3(0f, 0.0f, -800f); // for 2D
        public const float MAIN_CAMERA_DEFAULT_ORTHO_SIZE = 384f; // for 2D - default value for Canvas and CameraAdaptor
        private const string RT_FORMAT = "RenderTexture_{0}";
        private const float DIMENSION_PER_MB = 1048576f;
        /// <summary>
        /// Pixel budget for the pool, compared against the summed width × height of pooled
        /// textures. Three 2048 × 2048 textures total exactly 12582912, so they still fit.
        /// </summary>
        private const float MAX_POOLED_RT_SIZE = 12582912f;
        #endregion
        
        #region ENUM
        /// <summary>
        /// Controls how SetRenderTexture rounds the truncated bounds size into texture dimensions.
        /// </summary>
        public enum ePowerOfTwo
        {
            CLOSEST,
            HIGHER,
            NONE,
        }
        #endregion

        #region NESTED_CLASS
        /// <summary>
        /// Pool entry that pairs a texture with the time it entered the pool, so expired entries
        /// can be dropped.
        /// </summary>
        private class RenderTextureContainer
        {
            #region CONST
            /// <summary>
            /// Measured in DateTime ticks of 100 ns, this is 300 seconds in the pool.
            /// </summary>
            private const long MAX_LIFETIME = 3000000000L;
            #endregion

            #region PRIVATE_VARS
            private RenderTexture m_RT;
            private long m_StartTicks;
            #endregion

            #region GETTERS_SETTERS
            public RenderTexture RT {get {return m_RT;}}
            #endregion
            
            #region PUBLIC_METHODS
            public RenderTextureContainer(RenderTexture rt)
            {
                m_RT = rt;
                m_StartTicks = DateTime.UtcNow.Ticks;
            }

            /// <summary>
            /// Depth is compared as well, so a pooled texture is reused only when all four values
            /// match exactly.
            /// </summary>
            public bool IsMatch(int width, int height, int depthBuffer, RenderTextureFormat format)
            {
                return width == m_RT.width &&
                    height == m_RT.height &&
                    depthBuffer == m_RT.depth &&
                    format == m_RT.format;
            }

            /// <summary>
            /// Has a side effect: an expired entry frees its texture before returning false, so the
            /// caller must remove the entry afterwards.
            /// </summary>
            public bool IsValid()
            {
                if (DateTime.UtcNow.Ticks - m_StartTicks > MAX_LIFETIME)
                {
                    ReleaseRenderTexture(ref m_RT);
                    return false;
                }

                return true;
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Looked up on the first ResetCamera call and cached, so the component search repeats only
        /// until it succeeds.
        /// </summary>
        private static CameraShake2D m_CameraShake = null;
        
        /// <summary>
        /// Shared by every unpooled texture creation. Only the fields set in AssignRenderTexture
        /// change between calls.
        /// </summary>
        private static RenderTextureDescriptor m_RTDescriptor = new RenderTextureDescriptor(4, 4);
        /// <summary>
        /// Instance ids of textures handed out as pooled. ReleaseRenderTexture checks this set to
        /// choose between returning a texture to the pool and freeing it.
        /// </summary>
        private static HashSet<int> m_InUse = new HashSet<int>();
        /// <summary>
        /// Entries are appended on release, so the oldest sit at the front. The expiry sweep
        /// depends on that order.
        /// </summary>
        private static List<RenderTextureContainer> m_Pool = new List<RenderTextureContainer>();
        
        /// <summary>
        /// Runs once, on first use of the class, and registers the per-frame expiry check.
        /// </summary>
        static CameraUtilities()
        {
            UpdateRunner.UpdateCallback += UpdateRenderTexturePool;
        }
        
        #region PUBLIC_METHODS
        /// <summary>
        /// Makes rt hold a texture of the requested size and format. An existing texture that
        /// matches is only renamed; any other is released first. A pooled request takes the first
        /// matching pool entry or creates a new texture, and records it as in use so a later
        /// release pools it again.
        /// </summary>
        public static void AssignRenderTexture(ref RenderTexture rt, string label, int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.ARGB32, bool isPooled = false)
        {
            if (rt != null)
            {
                // The depthBuffer argument plays no part in this check.
                if (rt.width == width && rt.height == height && rt.format == format)
                {
                    rt.name = string.Format(RT_FORMAT, label);
                    return;
                }
                
                ReleaseRenderTexture(ref rt);
            }
            
            if (isPooled)
            {
                // The first match wins. Removing it below means each pooled texture goes to only
                // one caller at a time.
                int index = m_Pool.FindIndex(x => x.IsMatch(width, height, depthBuffer, format));
                if (index >= 0)
                {
                    rt = m_Pool[index].RT;
                    rt.name = string.Format(RT_FORMAT, label);
                    m_Pool.RemoveAt(index);
                }
                else
                {
                    // isPooled is left at its default of false, so this builds a fresh texture
                    // through the branch below. It is then marked in use just like a reused one.
                    AssignRenderTexture(ref rt, label, width, height, depthBuffer, format);
                }
                
                m_InUse.Add(rt.GetInstanceID());
            }
            else
            {
                m_RTDescriptor.width = width;
                m_RTDescriptor.height = height;
                m_RTDescriptor.depthBufferBits = depthBuffer;
                m_RTDescriptor.colorFormat = format;
                // Linear colour, one level, no mipmaps.
                m_RTDescriptor.sRGB = false;
                m_RTDescriptor.autoGenerateMips = false;
                m_RTDescriptor.useMipMap = false;
                
                rt = new RenderTexture(m_RTDescriptor);
                rt.name = string.Format(RT_FORMAT, label);
                // Create allocates the GPU resource now rather than on first use.
                rt.Create();
            }
        }
        
        /// <summary>
        /// Counterpart to AssignRenderTexture. A texture obtained as pooled goes back into the
        /// pool, which may push out older entries; any other created texture is freed. In both
        /// cases the caller's reference is set to null.
        /// </summary>
        public static void ReleaseRenderTexture(ref RenderTexture rt)
        {
            if (rt != null)
            {
                if (m_InUse.Remove(rt.GetInstanceID()))
                {
                    m_Pool.Add(new RenderTextureContainer(rt));
                    ReleaseOldestPooledRTs();
                }
                else if (rt.IsCreated())
                {
                    rt.Release();
                }
                
                rt = null;
            }
        }
        
        /// <summary>
        /// this will reset the main camera to the default position - defined in the Game project
        /// </summary>
        public static void ResetCamera()
        {
            // move main cam back to default pos defined in Game project
            CameraManager.Instance.MainCamera.transform.position = MAIN_CAMERA_DEFAULT_POSITION;
            CameraManager.Instance.MainCamera.orthographicSize = MAIN_CAMERA_DEFAULT_ORTHO_SIZE;
            
            if (m_CameraShake == null)
            {
                m_CameraShake = CameraManager.Instance.MainCamera.GetComponent<CameraShake2D>();
            }
            
            if (m_CameraShake != null)
            {
                // Passing true also moves the shake's rest position, so a later shake centres on
                // the default position.
                m_CameraShake.Reset(MAIN_CAMERA_DEFAULT_POSITION, true);
            }
        }
        
        /// <summary>
        /// Renders the renderers described by parameters into renderTexture. An existing texture is
        /// reused at its current size. A null one is created from the bounds and stays null if the
        /// bounds are under one unit wide or tall; in that case nothing is rendered. The steps run
        /// in this order so that the shifted, relayered renderers are in place while the camera
        /// renders and are restored afterwards.
        /// </summary>
        public static void TakeScreenshot(ref RenderTexture renderTexture, CameraUtilityParams parameters)
        {
            // Fails when neither RootObject nor Renderers yields at least one renderer.
            if (!parameters.Initialize())
            {
                Debudge.Log(DEBUG_TAG, "CameraUtilityParams failed to initialize.");
                return;
            }
            
            // Puts the renderers on the screenshot layer. ResetRendererLayers later restores the
            // layers recorded here.
            parameters.SetRendererLayers();
            
            if (parameters.ScreenshotOffset.HasValue)
            {
                for (int i = 0; i < parameters.Renderers.Count; ++i)
                {
                    parameters.Renderers[i].transform.position += parameters.ScreenshotOffset.Value;
                }
            }
            
            // ForcedBounds skips measuring. Otherwise the bounds are taken from the renderers
            // after any offset has been applied.
            Bounds bounds = parameters.ForcedBounds.HasValue ? parameters.ForcedBounds.Value : GetBounds(parameters.Renderers, parameters.BoundsCentre);
            
            SetRenderTexture(ref renderTexture, bounds, parameters.PowerOfTwo, parameters.RenderTexName, parameters.RenderTexFormat, parameters.IsPooled);
            SetTextureToRenderer(ref renderTexture, parameters.TargetRenderer, parameters.RenderTexProperty);
            // Must be set before Render. It is cleared right after so the camera does not keep
            // drawing into the texture.
            parameters.ScreenshotCam.targetTexture = renderTexture;
            SetupCamera(parameters.ScreenshotCam, bounds, parameters.BoundsMultiplier);
            SetupRenderer(parameters.ScreenshotCam, parameters.TargetRenderer, bounds, parameters.ResultMultiplier);
            
            // Without a texture the camera would render to the screen.
            if (renderTexture != null)
            {
                parameters.ScreenshotCam.Render();
            }
            parameters.ScreenshotCam.targetTexture = null;
            
            if (parameters.ScreenshotOffset.HasValue)
            {
                for (int i = 0; i < parameters.Renderers.Count; ++i)
                {
                    parameters.Renderers[i].transform.position -= parameters.ScreenshotOffset.Value;
                }
                
                // SetupRenderer placed the target at the shifted bounds centre, so the same shift
                // is removed from it here.
                if (parameters.TargetRenderer != null)
                {
                    parameters.TargetRenderer.transform.position -= parameters.ScreenshotOffset.Value;
                }
            }
            
            parameters.ResetRendererLayers();
            
            // The copy to CPU memory happens only after positions and layers have been restored.
            if (parameters.ConvertedTexture != null && renderTexture != null)
            {
                ConvertTexture(renderTexture, parameters.ConvertedTexture);
            }
        }
        #endregion

        #region PRIVATE_METHODS
        /// <summary>
        /// ReadPixels reads from RenderTexture.active, so the source is made active for the copy
        /// and the previous texture is restored afterwards. Resize first gives the destination the
        /// source's size.
        /// </summary>
        private static void ConvertTexture(RenderTexture texture, Texture2D convertedTexture)
        {
            RenderTexture oldActive = RenderTexture.active;
            RenderTexture.active = texture;
            convertedTexture.Resize(texture.width, texture.height, TextureFormat.ARGB32, false);
            convertedTexture.ReadPixels(new Rect(0f, 0f, texture.width, texture.height), 0, 0, false);
            convertedTexture.Apply(false);
            RenderTexture.active = oldActive;
        }
        
        /// <summary>
        /// Combines all renderer bounds, seeding from the first one because a default Bounds would
        /// also enclose the origin. Given a centre, the box is recentred and grown to stay
        /// symmetric. For example, x from 2 to 10 around centre 4 gives extent max(2, 6) = 6, so x
        /// spans -2 to 10.
        /// </summary>
        private static Bounds GetBounds(IEnumerable<Renderer> renderers, Vector3? boundsCentre)
        {
            Bounds bounds = new Bounds();
            int num = 0;
            bool boundsUpdated = false;
            foreach (Renderer current in renderers)
            {
                if (!boundsUpdated)
                {
                    boundsUpdated = true;
                    bounds = current.bounds;
                }
                else
                {
                    bounds.Encapsulate(current.bounds);
                }
                num++;
            }
            
            if (boundsCentre.HasValue)
            {
                float x = Mathf.Max(Mathf.Abs(bounds.min.x - boundsCentre.Value.x), Mathf.Abs(bounds.max.x - boundsCentre.Value.x));
                float y = Mathf.Max(Mathf.Abs(bounds.min.y - boundsCentre.Value.y), Mathf.Abs(bounds.max.y - boundsCentre.Value.y));
                float z = Mathf.Max(Mathf.Abs(bounds.min.z - boundsCentre.Value.z), Mathf.Abs(bounds.max.z - boundsCentre.Value.z));
                bounds.center = boundsCentre.Value;
                bounds.extents = new Vector3(x, y, z);
            }
            
            return bounds;
        }
        
        /// <summary>
        /// Leaves a non-null texture untouched whatever its size. Sizes are truncated to whole
        /// units first: a width of 300.7 becomes 300, then 256 for CLOSEST, 512 for HIGHER and 300
        /// for NONE.
        /// </summary>
        private static void SetRenderTexture(ref RenderTexture renderTex, Bounds bounds, ePowerOfTwo powerOfTwo, string renderTextureName, RenderTextureFormat format, bool isPooled)
        {
            if (renderTex == null)
            {
                int width = 0;
                int height = 0;
                
                if (powerOfTwo == ePowerOfTwo.CLOSEST)
                {
                    width = Mathf.ClosestPowerOfTwo((int)bounds.size.x);
                    height = Mathf.ClosestPowerOfTwo((int)bounds.size.y);
                }
                else if (powerOfTwo == ePowerOfTwo.HIGHER)
                {
                    width = Mathf.NextPowerOfTwo((int)bounds.size.x);
                    height = Mathf.NextPowerOfTwo((int)bounds.size.y);
                }
                else if (powerOfTwo == ePowerOfTwo.NONE)
                {
                    width = (int) bounds.size.x;
                    height = (int) bounds.size.y;
                }
                
                // Bounds under one unit on an axis truncate to 0. renderTex then stays null, which
                // TakeScreenshot checks before rendering.
                if (width <= 0 || height <= 0)
                {
                    Debug.LogError("Width or Height of rendertexture is 0. Aborting.");
                    return;
                }
                
                AssignRenderTexture(ref renderTex, renderTextureName, width, height, 0, format, isPooled);
            }
        }
        
        /// <summary>
        /// Falls back to mainTexture when the material lacks the named property.
        /// </summary>
        private static void SetTextureToRenderer(ref RenderTexture renderTex, Renderer targetRenderer, string textureProperty)
        {
            if (targetRenderer != null)
            {
                if (targetRenderer.material.HasProperty(textureProperty))
                {
                    targetRenderer.material.SetTexture(textureProperty, renderTex);
                }
                else
                {
                    targetRenderer.material.mainTexture = renderTex;
                }
            }
        }
        
        /// <summary>
        /// Turns half the bounds height into the orthographic size and the width-to-height ratio
        /// into the aspect.
        /// </summary>
        private static void SetupCamera(Camera camera, Bounds bounds, float boundsMultiplier)
        {
            camera.orthographicSize = (bounds.size.y / 2f) * boundsMultiplier;
            // The multiplier is applied to the size only, so width and height grow by the same
            // factor. At 1 the framing is exact.
            camera.aspect = bounds.size.x / bounds.size.y;
            Vector3 newCamPos = bounds.center;
            // Keeps the camera's own depth, so only x and y follow the bounds centre.
            newCamPos.z = camera.transform.position.z;
            camera.transform.position = newCamPos;
        }
        
        /// <summary>
        /// Scales the target renderer to the camera's view size times scaleMutliplier, then places
        /// it at the bounds centre. For example, orthographic size 50 and aspect 2 give a 200 × 100
        /// × 1 scale before the parent and multiplier factors.
        /// </summary>
        private static void SetupRenderer(Camera camera, Renderer targetRenderer, Bounds bounds, float scaleMutliplier)
        {
            if (targetRenderer == null)
            {
                return;
            }

            Vector3 scale = Vector3.zero;
            scale.y = camera.orthographicSize * 2f;
            scale.x = scale.y * camera.aspect;
            scale.z = 1f;
            // Only the parent's y scale is divided out, which assumes uniform parent scaling. A
            // renderer without a parent uses a scale of 1.
            float parentScaleY = targetRenderer.transform.parent != null ? targetRenderer.transform.parent.lossyScale.y : 1f;
            if (parentScaleY == 0) // dont want to divide by 0, which happens when the parent first gets set inactive, before it gets re-enabled in Activate()
            {
                parentScaleY = 1;
            }
            targetRenderer.transform.localScale = scale * (1f / parentScaleY) * scaleMutliplier;
            
            // Reuses the scale vector to build the target position, keeping the renderer's own z.
            scale = bounds.center;
            scale.z = targetRenderer.transform.position.z;
            targetRenderer.transform.position = scale;
        }
        
        #region RT_POOL
        /// <summary>
        /// Called every frame through UpdateRunner. It drops expired entries from the front of the
        /// pool and stops at the first live one; IsValid has already freed the textures it rejects.
        /// </summary>
        private static void UpdateRenderTexturePool()
        {
            int first = 0;
            for (; first < m_Pool.Count; ++first)
            {
                if (m_Pool[first].IsValid())
                {
                    break;
                }
            }
            
            if (first > 0)
            {
                m_Pool.RemoveRange(0, first);
            }
        }
        
        /// <summary>
        /// Walks from the newest entry back, summing pixel counts. Once the running total passes
        /// MAX_POOLED_RT_SIZE, it releases each further texture and counts it, then removes that
        /// many entries from the front of the list.
        /// </summary>
        private static void ReleaseOldestPooledRTs()
        {
            int totalSize = 0;
            int removeCount = 0;
            
            for (int i = m_Pool.Count - 1; i >= 0; --i)
            {
                totalSize += m_Pool[i].RT.width * m_Pool[i].RT.height;
                if (totalSize > MAX_POOLED_RT_SIZE)
                {
                    m_Pool[i].RT.Release();
                    ++removeCount;
                }
            }
            
            if (removeCount > 0)
            {
                m_Pool.RemoveRange(0, removeCount);
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Input to TakeScreenshot: the camera, the renderers to capture (from RootObject or
    /// Renderers), an optional target renderer that shows the result, and the sizing options. It
    /// also remembers each renderer's original layer between SetRendererLayers and
    /// ResetRendererLayers.
    /// </summary>
    public class CameraUtilityParams
    {
        #region CONST
        private const string SCREENSHOT_LAYER = "Screenshot";
        #endregion
        
        #region PRIVATE_VARS
        private Camera m_ScreenshotCam;
        private Texture2D m_ConvertedTexture;
        private string m_RenderTexName;
        private Renderer m_TargetRenderer;
        private Transform m_RootObject;
        private List<Renderer> m_Renderers;
        /// <summary>
        /// Defaults to the layer named Screenshot. LayerMask.NameToLayer returns -1 when no such
        /// layer exists.
        /// </summary>
        private int? m_Layer;
        /// <summary>
        /// Extra scale applied to the target renderer. BoundsMultiplier instead widens the camera's
        /// view.
        /// </summary>
        private float m_ResultMultiplier = 1f;
        private float m_BoundsMultiplier = 1f;
        private RenderTextureFormat m_RenderTexFormat = RenderTextureFormat.ARGB32;
        private string m_RenderTexProperty = "_MainTex";
        /// <summary>
        /// When set, GetBounds recentres the bounds on this point.
        /// </summary>
        private Vector3? m_BoundsCentre;
        private Vector3? m_ScreenshotOffset = null;
        private Bounds? m_ForcedBounds = null;
        private CameraUtilities.ePowerOfTwo m_PowerOfTwo = CameraUtilities.ePowerOfTwo.CLOSEST;
        /// <summary>
        /// Original layer of each renderer, filled by SetRendererLayers.
        /// </summary>
        private Dictionary<Renderer, int> m_LayerDictionary = new Dictionary<Renderer, int>();
        #endregion

        #region GETTERS_SETTERS
        public Camera ScreenshotCam {get { return m_ScreenshotCam; } set { m_ScreenshotCam = value; }}
        public bool IsPooled {get; set;}
        public Texture2D ConvertedTexture {get { return m_ConvertedTexture; } set { m_ConvertedTexture = value; }}
        public string RenderTexName {get { return m_RenderTexName; } set { m_RenderTexName = value; }}
        public Renderer TargetRenderer {get { return m_TargetRenderer; } set { m_TargetRenderer = value; }}
        public Transform RootObject {get { return m_RootObject; } set { m_RootObject = value; }}
        public List<Renderer> Renderers {get { return m_Renderers; } set { m_Renderers = value; }}
        public int? Layer {get { return m_Layer; } set { m_Layer = value; }}
        public float ResultMultiplier {get { return m_ResultMultiplier; } set { m_ResultMultiplier = value; }}
        public float BoundsMultiplier {get { return m_BoundsMultiplier; } set { m_BoundsMultiplier = value; }}
        public RenderTextureFormat RenderTexFormat {get { return m_RenderTexFormat; } set { m_RenderTexFormat = value; }}
        public string RenderTexProperty {get { return m_RenderTexProperty; } set { m_RenderTexProperty = value; }}
        public Vector3? BoundsCentre {get { return m_BoundsCentre; } set { m_BoundsCentre = value; }}
        public Vector3? ScreenshotOffset {get { return m_ScreenshotOffset; } set { m_ScreenshotOffset = value; }}
        public Bounds? ForcedBounds {get { return m_ForcedBounds; } set { m_ForcedBounds = value; }}
        public CameraUtilities.ePowerOfTwo PowerOfTwo {get { return m_PowerOfTwo; } set { m_PowerOfTwo = value; }}
        #endregion
        
        public CameraUtilityParams(Camera camera, string renderTextureName)
        {
            m_ScreenshotCam = camera;
            m_RenderTexName = renderTextureName;
            m_Layer = LayerMask.NameToLayer(SCREENSHOT_LAYER);
        }
        
        #region PUBLIC_METHODS
        /// <summary>
        /// A RootObject replaces any Renderers list with the renderers under it. By default
        /// GetComponentsInChildren skips inactive objects.
        /// </summary>
        public bool Initialize()
        {
            // update the renderers list
            if (m_RootObject != null)
            {
                m_Renderers = new List<Renderer>(m_RootObject.GetComponentsInChildren<Renderer>());
            }
            
            // if missing required variables, could not initialize
            if (m_Renderers == null || m_Renderers.Count == 0)
            {
                return false;
            }
            
            return true;
        }

        public void SetRendererLayers()
        {
            if (Layer.HasValue)
            {
                // Cleared first so the next reset restores only this call's renderers. The key
                // check skips duplicates, so the first layer recorded, the real original, is kept.
                m_LayerDictionary.Clear();
                if (m_Renderers != null)
                {
                    foreach (var r in m_Renderers)
                    {
                        if (!m_LayerDictionary.ContainsKey(r))
                        {
                            m_LayerDictionary.Add(r, r.gameObject.layer);
                            r.gameObject.layer = Layer.Value;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Restores the layers recorded by the most recent SetRendererLayers, so it belongs after
        /// that call.
        /// </summary>
        public void ResetRendererLayers()
        {
            if (m_Renderers != null)
            {
                foreach (var r in m_LayerDictionary.Keys)
                {
                    r.gameObject.layer = m_LayerDictionary[r];
                }
            }
        }
        #endregion
    }
}
