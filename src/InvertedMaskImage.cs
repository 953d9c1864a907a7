/*
 * UI Image that sets its rendering material's stencil comparison to NotEqual on each fetch, so it
 * draws outside a mask instead of inside.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class InvertedMaskImage : Image
{
    public override Material materialForRendering
    {
        get
        {
            var result = base.materialForRendering;
            result.SetInt("_StencilComp", (int) CompareFunction.NotEqual);

            return result;
        }
    }
}
