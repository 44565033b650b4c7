using Landano.CrossPromo;
using System.Collections.Generic;
using UnityEngine;

public class CustomCrossPromoView : CrossPromoView
{
    [SerializeField]
    private Renderer m_BgRenderer;

    // Special material for iphone X-like displays
    [SerializeField]
    private Material m_IphoneBgMaterial;

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        // Have the iphone X Materials ready for a taller display 
        if ( CameraManager.Instance.MainCamera.aspect > 1.5f )
        {
            m_BgRenderer.material = m_IphoneBgMaterial;
        }
    }

}
