/*
 * NGUI label that can draw an eight-direction outline, optionally with a drop shadow, by copying
 * the printed glyph geometry. OnFill uses the base label when the effect is None; otherwise
 * OnFillCustom prints the text and calls ApplyShadowEx once per layer. Each call appends a copy of
 * a vertex range, then shifts and recolors the original range into an effect layer. The next call
 * works on that fresh copy, so every layer is offset from the text's own position. The last copy
 * is the plain text, drawn on top.
 */
using UnityEngine;

/// <summary>
/// OBMEREX_UILabel
/// </summary>
[AddComponentMenu("OBMEREX/UI/OBMEREX Label")]
public class OBMEREX_UILabel : UILabel
{

    public enum CustomEffect
    {
        None,//強化効果無し
        Outline8,//アウトライン
        OutlineShadow,//アウトラインと影
    }


    /// <summary>
    /// Chosen effect; None hands vertex generation back to UILabel.OnFill. The effect fields are
    /// hidden from the default inspector.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private CustomEffect mCustomEffect = CustomEffect.None;
    [SerializeField][HideInInspector] private Color mCustomEffectOutlineColor = Color.black;
    [HideInInspector][SerializeField] private Color mCustomEffectOutlineShadowColor = Color.black;
    /// <summary>
    /// Offsets in pixels, multiplied by a fixed 1 in OnFillCustom, so (1,1) shifts each outline
    /// copy one unit on each axis.
    /// </summary>
    [HideInInspector][SerializeField] private Vector2 mCustomEffectOutlineDistance = Vector2.one;
    [HideInInspector][SerializeField] private Vector2 mCustomEffectOutlineShadowDistance = Vector2.one;


    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        if (mCustomEffect == CustomEffect.None)
        {
            base.OnFill(verts, uvs, cols);
        }
        else
        {
            OnFillCustom(verts, uvs, cols);
        }
    }


    private void OnFillCustom(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        UIFont bitmapFont = this.bitmapFont;
        // Both hold the vertex count before printing, so only this label's new vertices are
        // touched even if the lists already hold data.
        int offset = verts.size;
        Color c = color;
        // Label color with its final alpha, converted to premultiplied form when the font's shader
        // expects that.
        c.a = finalAlpha;

        string crt = processedText;//テキストをコピー
        int start = verts.size;

        // Alpha 値を乗算する
        if (bitmapFont != null && bitmapFont.premultipliedAlphaShader) c = NGUITools.ApplyPMA(c);

        float finalSize = 1;

        UpdateNGUIText();
        NGUIText.tint = c;
        NGUIText.Print(crt, verts, uvs, cols);

        // オフセットを指定
        Vector2 effectDistanceOffset = ApplyOffset(verts, start);

        // ビューとアウトラインの計算
        int end  = verts.size;
        // Stays 1, so the distances apply unscaled.
        float pixelSize = finalSize;

        // The shadow is built first so it is drawn beneath every outline layer; a distance of
        // (2,2) duplicates the text 2 right and 2 down.
        if (mCustomEffect == CustomEffect.OutlineShadow)
        {
            effectDistanceOffset.x = pixelSize * mCustomEffectOutlineShadowDistance.x;
            effectDistanceOffset.y = pixelSize * mCustomEffectOutlineShadowDistance.y;

            ApplyShadowEx(verts, uvs, cols, offset, end, effectDistanceOffset.x, -effectDistanceOffset.y, mCustomEffectOutlineShadowColor);
            // Moves the window onto the copy just appended, which still holds the unshifted text.
            offset = end;
            end = verts.size;
        }

        effectDistanceOffset.x = pixelSize * mCustomEffectOutlineDistance.x;
        effectDistanceOffset.y = pixelSize * mCustomEffectOutlineDistance.y;

        // Eight passes cover left, right, up, down and the four diagonals. The geometry ends up 9
        // times the printed size for Outline8 and 10 times for OutlineShadow.
        ApplyShadowEx(verts, uvs, cols, offset, end, -effectDistanceOffset.x, 0, mCustomEffectOutlineColor);
        offset = end;
        end = verts.size;

        ApplyShadowEx(verts, uvs, cols, offset, end, effectDistanceOffset.x, 0, mCustomEffectOutlineColor);
        offset = end;
        end = verts.size;

        ApplyShadowEx(verts, uvs, cols, offset, end, 0, effectDistanceOffset.y, mCustomEffectOutlineColor);
        offset = end;
        end = verts.size;

        ApplyShadowEx(verts, uvs, cols, offset, end, 0, -effectDistanceOffset.y, mCustomEffectOutlineColor);
        offset = end;
        end = verts.size;

        ApplyShadowEx(verts, uvs, cols, offset, end, effectDistanceOffset.x, -effectDistanceOffset.y, mCustomEffectOutlineColor);
        offset = end;
        end = verts.size;

        ApplyShadowEx(verts, uvs, cols, offset, end, -effectDistanceOffset.x, effectDistanceOffset.y, mCustomEffectOutlineColor);
        offset = end;
        end = verts.size;

        ApplyShadowEx(verts, uvs, cols, offset, end, effectDistanceOffset.x, effectDistanceOffset.y, mCustomEffectOutlineColor);
        offset = end;
        end = verts.size;

        ApplyShadowEx(verts, uvs, cols, offset, end, -effectDistanceOffset.x, -effectDistanceOffset.y, mCustomEffectOutlineColor);
        offset = end;
        end = verts.size;
    }


    private void ApplyShadowEx(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols,
        int start, int end, float x, float y, Color c)
    {
        // The effect alpha follows the label's fade: an outline color at alpha 0.5 on a label with
        // final alpha 0.5 ends up at 0.25.
        c.a *= finalAlpha;
        Color32 col = (bitmapFont != null && bitmapFont.premultipliedAlphaShader) ? NGUITools.ApplyPMA(c) : c;

        for(int i=start; i<end; ++i)
        {
            // The copy is appended before the original is shifted and recolored, so it keeps the
            // text's position, UVs and color.
            verts.Add(verts.buffer[i]);
            uvs.Add(uvs.buffer[i]);
            cols.Add(cols.buffer[i]);

            Vector3 v = verts.buffer[i];
            v.x += x;
            v.y += y;
            verts.buffer[i] = v;
            cols.buffer[i] = col;
        }
    }
}
