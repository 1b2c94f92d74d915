/*
 * Composes a player's body texture by copying the pixels of separate part images (shirt, pants,
 * socks, shoes, skin) into fixed regions of one destination texture, then uploading it with Apply.
 * Palette-based parts are expanded by looking up each index byte in the part's colour palette,
 * while plain Texture2D parts are copied with GetPixel. The shared tex_offset table maps each
 * body-part enum value to the lower-left corner of its region in the destination. The two
 * MargePlayerTexture overloads differ only in how the shirt, pants and socks are read. The skin
 * step runs last and may be followed by an optional second skin image.
 */
using UnityEngine;
using System;

public class PlayerModelTexture
{
    /// <summary>
    /// Body-part slots; each value before MAX is used as an index into tex_offset, so the enum
    /// order and the table order must match, and MAX equals the table's length of nine.
    /// </summary>
    enum E_PLAYER_BODY_TEX{
        SHIRT = 0,
        PANTS , 
        SKIN_GK , 
        SKIN , 
        SOCKS , 
        SPIKE , 
        NUM_100,
        NUM_010,
        NUM_001,
        MAX,
    } ;
    // 合成元UVオフセット
    static private Vector2[] tex_offset = new Vector2[]{
        new Vector2(   0f,   0f), // シャツ
        new Vector2(   0f, 128f), // パンツ
        new Vector2( 128f, 192f), // Skin(GK)
        new Vector2( 128f, 128f), // Skin
        new Vector2( 128f,  96f), // ソックス
        new Vector2( 160f,  96f), // スパイク
        new Vector2( 128f,  64f), // 100の位
        new Vector2( 128f,  32f), // 10の位
        new Vector2( 128f,   0f), // 1の位
    };

    /**
     * プレイヤーテクスチャ合成
     *  @param _is_gk ゴールキーパーフラグ
     *  @param[out] _dst_tex 出力先テクスチャ 
     *  @param _shirt シャツテクスチャ 
     *  @param _pants パンツテクスチャ 
     *  @param _socks ソックステクスチャ 
     *  @param _shoes スパイクテクスチャ 
     *  @param _skin スキンテクスチャ 
     */
    static public void MargePlayerTexture( 
            bool _is_gk, 
            Texture2D _dst_tex, 
            PlayerModelTexturePaletTexture _shirt,
            PlayerModelTexturePaletTexture _pants,
            PlayerModelTexturePaletTexture _socks,
            Texture2D _shoes,
            Texture2D _skin,
            Texture2D _skin_normal ) 
    {
        // Pixel index into the palette image data; it advances once per pixel in row-major order,
        // so pixel (x, y) reads image_data[y * image_width + x], e.g. y=1, x=2 in a 64-wide image
        // reads index 66.
        int data_count = 0;
        for( int y = 0 ; y < _shirt.image_height ; ++ y ) {
            for( int x = 0 ; x < _shirt.image_width ; ++ x ){
                // Each destination pixel is the source pixel shifted by the part's offset, and
                // each index byte selects a colour from palet_data; the shirt offset is (0,0), so
                // the shirt lands at the texture origin.
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SHIRT)].x),
                        y + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SHIRT)].y),
                        _shirt.palet_data[ _shirt.image_data[data_count] ] );
                ++ data_count;
            }
        }

        // Reset so the pants indices start from the first byte of their own image_data rather than
        // continuing past the shirt's.
        data_count = 0;
        for( int y = 0 ; y < _pants.image_height ; ++ y ) {
            for( int x = 0 ; x < _pants.image_width ; ++ x ){
                // Pants go at offset (0,128): source pixel (3,5) lands at (3,133).
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.PANTS)].x),
                        y + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.PANTS)].y),
                        _pants.palet_data[_pants.image_data[data_count]] );
                ++ data_count;
            }
        }
        
        // Reset again for the socks' own image_data; socks go at offset (128,96).
        data_count = 0;
        for( int y = 0 ; y < _socks.image_height ; ++ y ) {
            for( int x = 0 ; x < _socks.image_width ; ++ x ){
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SOCKS)].x),
                        y + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SOCKS)].y),
                        _socks.palet_data[_socks.image_data[data_count]] );
                ++ data_count;
            }
        }
        
        // Shoes are an ordinary texture in both overloads, copied directly with GetPixel to offset
        // (160,96).
        for( int y = 0 ; y < _shoes.height ; ++ y ) {
            for( int x = 0 ; x < _shoes.width ; ++ x ){
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SPIKE)].x),
                        y + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SPIKE)].y),
                        _shoes.GetPixel(x,y) );
            }
        }
        
        // Goalkeepers get the skin at (128,192), everyone else at (128,128); the loop size comes
        // from the skin texture itself.
        int skin_tex = _is_gk ? Convert.ToInt32(E_PLAYER_BODY_TEX.SKIN_GK) : Convert.ToInt32(E_PLAYER_BODY_TEX.SKIN);
        for( int y = 0 ; y < _skin.height ; ++ y ) {
            for( int x = 0 ; x < _skin.width ; ++ x ){
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[skin_tex].x),
                        y + Convert.ToInt32(tex_offset[skin_tex].y),
                        _skin.GetPixel(x,y) );
            }
        }
        // When a second skin image is given, it is written into the normal SKIN region (128,128)
        // after the first skin, so for a non-goalkeeper it replaces the pixels just written there,
        // and for a goalkeeper it fills the normal region in addition to the GK one. The loop
        // bounds come from _skin's width and height.
        if( null != _skin_normal ){
            skin_tex = Convert.ToInt32(E_PLAYER_BODY_TEX.SKIN);
            for( int y = 0 ; y < _skin.height ; ++ y ) {
                for( int x = 0 ; x < _skin.width ; ++ x ){
                    _dst_tex.SetPixel( 
                            x + Convert.ToInt32(tex_offset[skin_tex].x),
                            y + Convert.ToInt32(tex_offset[skin_tex].y),
                            _skin_normal.GetPixel(x,y) );
                }
            }
        }
        // SetPixel changes only the CPU-side copy; Apply uploads the result to the GPU, so without
        // it the rendered texture would not show the merged parts.
        _dst_tex.Apply();
    }

    /// <summary>
    /// Expands a single palette image into the destination starting at (0,0), with no offset;
    /// image_data is read row-major as in the merge, and Apply uploads the result.
    /// </summary>
    public static void MakePlayerTexture( Texture2D _dst_tex, PlayerModelTexturePaletTexture _pal_tex ){
        int data_count = 0;
        for( int y = 0 ; y < _pal_tex.image_height ; ++ y ){
            for( int x = 0 ; x < _pal_tex.image_width ; ++ x ) {
                _dst_tex.SetPixel( x,y, _pal_tex.palet_data[ _pal_tex.image_data[data_count] ] );
                ++ data_count;
            }
        }
        _dst_tex.Apply();
    }

    // JPEG素材専用
    static public void MargePlayerTexture( 
            bool _is_gk, 
            Texture2D _dst_tex, 
            Texture2D _shirt,
            Texture2D _pants,
            Texture2D _socks,
            Texture2D _shoes,
            Texture2D _skin,
            Texture2D _skin_normal )
    {
        // Same layout as the palette overload, but the shirt, pants and socks are read with
        // GetPixel instead of a palette lookup, so no data_count index is needed.
        for( int y = 0 ; y < _shirt.height ; ++ y ) {
            for( int x = 0 ; x < _shirt.width ; ++ x ) {
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SHIRT)].x),
                        y + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SHIRT)].y),
                        _shirt.GetPixel(x,y) );
            }
        }
        for( int y = 0 ; y < _pants.height ; ++ y ) {
            for( int x = 0 ; x < _pants.width ; ++ x ) {
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.PANTS)].x),
                        y + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.PANTS)].y),
                        _pants.GetPixel(x,y) );
            }
        }           
        for( int y = 0 ; y < _socks.height ; ++ y ) {
            for( int x = 0 ; x < _socks.width ; ++ x ) {
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SOCKS)].x),
                        y + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SOCKS)].y),
                        _socks.GetPixel(x,y) );
            }
        }
             
        for( int y = 0 ; y < _shoes.height ; ++ y ) {
            for( int x = 0 ; x < _shoes.width ; ++ x ) {
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SPIKE)].x),
                        y + Convert.ToInt32(tex_offset[Convert.ToInt32(E_PLAYER_BODY_TEX.SPIKE)].y),
                        _shoes.GetPixel(x,y) );
            }
        }
        
        // Skin placement and the optional second skin follow the same rules as in the palette
        // overload.
        int skin_tex = _is_gk ? Convert.ToInt32(E_PLAYER_BODY_TEX.SKIN_GK) : Convert.ToInt32(E_PLAYER_BODY_TEX.SKIN);
        for( int y = 0 ; y < _skin.height ; ++ y ) {
            for( int x = 0 ; x < _skin.width ; ++ x ) {
                _dst_tex.SetPixel( 
                        x + Convert.ToInt32(tex_offset[skin_tex].x),
                        y + Convert.ToInt32(tex_offset[skin_tex].y),
                        _skin.GetPixel(x,y) );
            }
        }
        if( null != _skin_normal ){
            skin_tex = Convert.ToInt32(E_PLAYER_BODY_TEX.SKIN);
            for( int y = 0 ; y < _skin.height ; ++ y ) {
                for( int x = 0 ; x < _skin.width ; ++ x ) {
                    _dst_tex.SetPixel( 
                            x + Convert.ToInt32(tex_offset[skin_tex].x),
                            y + Convert.ToInt32(tex_offset[skin_tex].y),
                            _skin_normal.GetPixel(x,y) );
                }
            }
        }
        // Uploads all the pixel writes made above in one call.
        _dst_tex.Apply();
    }
}
