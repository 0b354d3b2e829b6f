/*
 * Static helpers that pick render texture formats and bake procedural data into textures. The two
 * format helpers walk a fallback chain and keep the first format SystemInfo reports as supported.
 * The bake helpers fill every pixel with SetPixel and finish with one Apply call, which uploads
 * the result: color correction curves as a lookup strip, per-pixel noise, noise that drifts down
 * each column, and randomly placed vertical gradient streaks.
 */
using System;
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
	public static class TextureUtils
    {
	    public static RenderTextureFormat GetShadowBufferFormat(
            RenderingPipeline.ShadowsRenderingPath shadowsRenderingPath)
	    {
            RenderTextureFormat format;

	        // Split shadow collection tries R8, then RGB565, then ARGB32, which is taken without a
	        // support check; other paths use RHalf on Windows when supported and Depth otherwise.
	        if (shadowsRenderingPath == RenderingPipeline.ShadowsRenderingPath.DeferredSplitShadowCollection)
	        {
	            format = RenderTextureFormat.R8;
                if (!SystemInfo.SupportsRenderTextureFormat(format))
                {
                    format = RenderTextureFormat.RGB565;
                    if (!SystemInfo.SupportsRenderTextureFormat(format))
                    {
                        format = RenderTextureFormat.ARGB32;
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                format = RenderTextureFormat.RHalf;
                if (!SystemInfo.SupportsRenderTextureFormat(format))
                {
                    format = RenderTextureFormat.Depth;
                }
            }
	        else
	        {
                format = RenderTextureFormat.Depth;
            }

            return format;
        }

        public static RenderTextureFormat GetScreenSpaceShadowBufferFormat()
        {
            // Same fallback chain as the split shadow collection case above.
            var format = RenderTextureFormat.R8;
            if (!SystemInfo.SupportsRenderTextureFormat(format))
            {
                format = RenderTextureFormat.RGB565;
                if (!SystemInfo.SupportsRenderTextureFormat(format))
                {
                    format = RenderTextureFormat.ARGB32;
                }
            }

            return format;
        }
	    
	    public static void BakeColorCorrectionCurves(
            Texture2D texture,
            AnimationCurve redChannel,
            AnimationCurve greenChannel,
            AnimationCurve blueChannel)
	    {
	        var w = texture.width;
	        var h = texture.height;

	        // One column per index; the first column samples x equal to 0 and the last x equal to 1.
	        for (var idx = 0; idx < w; ++idx)
	        {
	            var x = w > 1 ? (float) idx / (w - 1) : 0.0f;
	            // Curve outputs are clamped to [0, 1], and every row of a column gets the same
	            // color, so the result varies along x only.
	            var r = Mathf.Clamp(redChannel.Evaluate(x), 0.0f, 1.0f);
	            var g = Mathf.Clamp(greenChannel.Evaluate(x), 0.0f, 1.0f);
	            var b = Mathf.Clamp(blueChannel.Evaluate(x), 0.0f, 1.0f);
	            var col = new Color(r, g, b);

	            for (var y = 0; y < h; ++y)
	            {
	                texture.SetPixel(idx, y, col);
	            }
	        }

	        texture.Apply();
        }

	    public static void BakeNoise(Texture2D texture, float min, float max)
	    {
	        var w = texture.width;
	        var h = texture.height;

	        for (var x = 0; x < w; ++x)
	        {
	            for (var y = 0; y < h; ++y)
	            {
	                // Each channel of each pixel is drawn independently and uniformly from [min,
	                // max].
	                var r = UnityEngine.Random.Range(min, max);
                    var g = UnityEngine.Random.Range(min, max);
                    var b = UnityEngine.Random.Range(min, max);

	                texture.SetPixel(x, y, new Color(r, g, b));
	            }
	        }

	        texture.Apply();
	    }

	    public static void BakeIncrementalNoise(Texture2D texture, float min, float max)
	    {
	        var delta = 1.0f / 32.0f;

	        // Columns start in the middle third of the range, for example 0.3 to 0.6 when min is 0
	        // and max is 0.9, leaving room to drift both ways.
	        var startMin = min + (max - min) * 1.0f / 3.0f;
	        var startMax = max - (max - min) * 1.0f / 3.0f;

	        var w = texture.width;
	        var h = texture.height;

	        for (var x = 0; x < w; ++x)
	        {
	            var r = UnityEngine.Random.Range(startMin, startMax);
	            var g = UnityEngine.Random.Range(startMin, startMax);
	            var b = UnityEngine.Random.Range(startMin, startMax);

	            for (var y = 0; y < h; ++y)
	            {
                    // The pixel is written before the update, so row 0 holds the starting value.
                    texture.SetPixel(x, y, new Color(r, g, b));
	                // The step is a random value in [-r, 1 - r] scaled by 1/32; its mean is 0.5 -
	                // r, so values drift toward 0.5 and are then clamped to [min, max].
	                r = Mathf.Clamp(r + UnityEngine.Random.Range(-r, 1.0f - r) * delta, min, max);
	                g = Mathf.Clamp(g + UnityEngine.Random.Range(-g, 1.0f - g) * delta, min, max);
	                b = Mathf.Clamp(b + UnityEngine.Random.Range(-b, 1.0f - b) * delta, min, max);
	            }
	        }

	        texture.Apply();
	    }

	    public static void BakeVerticalGradients(
            Texture2D texture,
            int numGradients,
            int minLength,
            int maxLength,
	        float minApex,
	        float maxApex,
	        float apexPos,
	        float linearity)
	    {
	        var w = texture.width;
	        var h = texture.height;

	        // Lengths are clamped to [1, h - 1], and maxLength is kept at or above minLength.
	        minLength = Mathf.Clamp(minLength, 1, h - 1);
	        maxLength = Mathf.Clamp(maxLength, minLength, h - 1);

	        var buffer = new float[w, h];

	        // Wraps by one period only: with range 512, -1 becomes 511 and 512 becomes 0, while
	        // inputs further out come back still out of range.
	        Func<int, int, int> WrapCoord = (coord, range) =>
	        {
	            if (coord < 0)
	            {
	                return range + coord;
	            }

	            if (coord > range - 1)
	            {
	                return coord - range;
	            }

	            return coord;
	        };

	        // A streak fits only if rows y - length/2 through y + length/2 are empty in column x
	        // and in both neighbouring columns, wrapping at the edges, so no two streaks sit side
	        // by side; for length 49 it checks rows y - 24 to y + 24.
	        Func<int, int, int, bool> FindEmptySpot = (x, y, length) =>
	        {
	            for (var halfLength = 0; halfLength < length / 2 + 1; ++halfLength)
	            {
	                var xLeft = WrapCoord(x - 1, w); 
	                var xRight = WrapCoord(x + 1, w); 
                    var yTop = WrapCoord(y - halfLength, h);
	                if (buffer[x, yTop] > 0.0f)
	                {
	                    return false;
	                }
	                if (buffer[xLeft, yTop] > 0.0f)
	                {
	                    return false;
	                }
	                if (buffer[xRight, yTop] > 0.0f)
	                {
	                    return false;
	                }


	                var yBottom = WrapCoord(y + halfLength, h);
	                if (buffer[x, yBottom] > 0.0f)
	                {
	                    return false;
	                }
	                if (buffer[xLeft, yBottom] > 0.0f)
	                {
	                    return false;
	                }
	                if (buffer[xRight, yBottom] > 0.0f)
	                {
	                    return false;
	                }
	            }

	            return true;
	        };

	        Action<int, int, int, float> DrawGradient = (x, y, length, apexValue) =>
	        {
	            // Covers rows from y - length/2 up to but not including y + length/2, so a length
	            // of 49 writes 48 rows starting at u = 0.
	            for (var i = y - length / 2; i < y + length / 2; ++i)
	            {
	                var u = (float) (i - y + length / 2) / length;
	                var s = apexPos - u;

                    // Rises linearly from 0 at u = 0 to 1 at u = apexPos, then falls toward 0 at u
                    // = 1; with apexPos 0.25 and u 0.625, s is -0.375 and val is 1 - 0.375/0.75 =
                    // 0.5.
                    var val = 1.0f - Mathf.Abs(s) / (Mathf.Sign(s) > 0.0f ? apexPos : 1.0f - apexPos);
	                // A linearity above 1 narrows the peak and one below 1 widens it; the result
	                // is scaled so the top equals apexValue.
	                val = apexValue * Mathf.Pow(val, linearity);

	                var k = WrapCoord(i, h);
	                buffer[x, k] = val;

                    k = WrapCoord(i, h);
                    buffer[x, k] = val;
	            }
            };

            for (var x = 0; x < w; ++x)
	        {
	            for (var y = 0; y < h; ++y)
	            {
	                buffer[x, y] = 0.0f;
	            }
	        }

	        while (numGradients > 0)
	        {
	            var foundGradient = false;
	            // Up to 100 random placements are tried per streak; if none fits, the outer loop
	            // stops, so fewer than numGradients streaks may be drawn.
	            for (var i = 100; i > 0; --i)
	            {
	                var x = UnityEngine.Random.Range(0, w);
	                var y = UnityEngine.Random.Range(0, h);
	                // Integer Random.Range excludes the upper bound, and even lengths are bumped
	                // to the next odd number, so 48 to 95 becomes odd values 49 to 95.
	                var length = UnityEngine.Random.Range(minLength, maxLength);
	                length = length % 2 == 0 ? length + 1 : length;

	                if (FindEmptySpot(x, y, length))
	                {
	                    var apexValue = UnityEngine.Random.Range(minApex, maxApex);

	                    DrawGradient(x, y, length, apexValue);

	                    foundGradient = true;
	                    break;
	                }
	            }

	            if (!foundGradient)
	            {
	                break;
	            }

	            --numGradients;
	        }

	        for (var x = 0; x < w; ++x)
	        {
	            for (var y = 0; y < h; ++y)
	            {
	                var val = buffer[x, y];
	                // Grayscale output: the streak value goes to r, g and b, and alpha is 1.
	                texture.SetPixel(x, y, new Color(val, val, val));
	            }
	        }


	        texture.Apply();
	    }
	}
}
