/*
 * A UI graphic that, when a Gradient is set, draws its rect as horizontal bands. Each pair of
 * neighbouring colour keys gets one quad, and the renderer interpolates the vertex colours across
 * each band. Without a gradient it falls back to the standard MaskableGraphic mesh. Setting
 * Gradient marks the vertices dirty so the mesh is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using UiParticles;

namespace Aftermath.Client.Views.UI
{
    public class GradientImage : MaskableGraphic
    {
        [SerializeField]
        private Gradient m_Gradient;

        public Gradient Gradient
        {
            get { return m_Gradient; }
            set
            {
                if (SetPropertyUtility.SetClass(ref m_Gradient, value))
                {
                    m_Gradient = value;
                }
                SetVerticesDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            if (Gradient != null)
            {
                DrawHorizontal(vh);
            }
            else
            {
                base.OnPopulateMesh(vh);
            }
        }

        protected virtual void DrawHorizontal(VertexHelper vh)
        {
            vh.Clear();

            Rect pixelPerfectRect = GetPixelAdjustedRect();
            // v holds the rect as (xMin, yMin, xMax, yMax). Only y and w are used, as the bottom
            // and top edges.
            Vector4 v = new Vector4(pixelPerfectRect.x, pixelPerfectRect.y, pixelPerfectRect.x + pixelPerfectRect.width,
                                    pixelPerfectRect.y + pixelPerfectRect.height);

            GradientColorKey[] colorKeys = m_Gradient.colorKeys;
            GradientAlphaKey[] alphaKeys = m_Gradient.alphaKeys;
            // Colour and alpha keys are paired by index, so their counts must match. Otherwise
            // nothing is drawn, and the mesh stays empty because it has already been cleared.
            if (colorKeys.Length != alphaKeys.Length)
            {
                UnityEngine.Debug.LogWarning("Color keys not equal alpha keys");
                return;
            }
            var index = 0;
            // With a single key the loop adds no band.
            for (int i = 0; i < colorKeys.Length - 1; i++)
            {
                var ck = colorKeys[i];
                var ck2 = colorKeys[i + 1];

                // Alpha comes from the alpha key at the same index, not from the alpha at the
                // colour key's time.
                var alpha = alphaKeys[i].alpha;
                var ak2 = alphaKeys[i + 1];

                var c = ck.color;
                c.a = alpha;

                var c2 = ck2.color;
                c2.a = ak2.alpha;

                var c2_0 = (Color32)c;
                var c2_1 = (Color32)c2;

                // Key times are fractions of the width from 0 to 1. Keys at 0.25 and 0.75 on a
                // rect 200 wide give a band from x+50 to x+150, and nothing is drawn outside the
                // first and last keys.
                var time = ck.time * pixelPerfectRect.width;
                var timeR = ck.time;
                var time2 = ck2.time * pixelPerfectRect.width;
                var time2R = ck2.time;

                // The u coordinate is the key time and v is 0 at the bottom and 1 at the top, so a
                // texture spans the rect.
                vh.AddVert(new Vector3(pixelPerfectRect.x + time, v.y), c2_0, new Vector2(timeR, 0f));
                vh.AddVert(new Vector3(pixelPerfectRect.x + time, v.w), c2_0, new Vector2(timeR, 1f));
                vh.AddVert(new Vector3(pixelPerfectRect.x + time2, v.w), c2_1, new Vector2(time2R, 1f));
                vh.AddVert(new Vector3(pixelPerfectRect.x + time2, v.y), c2_1, new Vector2(time2R, 0f));

                // Two triangles cover bottom-left, top-left, top-right and bottom-right. index
                // then advances by 4 to the next band's vertices.
                vh.AddTriangle(index, index + 1, index + 2);
                vh.AddTriangle(index + 2, index + 3, index);

                index += 4;
            }
        }
    }
}
