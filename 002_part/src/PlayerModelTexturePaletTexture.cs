/*
 * Loads one byte-per-pixel texture for a shirt, pants or socks and builds a 256-entry palette that
 * shades two given colours.
 */
using UnityEngine;
using System;

public class PlayerModelTexturePaletTexture
{
	/// <summary>
	/// Indexed by the E_KIND value, so the order of this array must match the enum.
	/// </summary>
	private string[]	folder_name = { "Shirt", "Pants", "Socks" };

	public enum E_KIND
	{
		SHIRT,
		PANTS,
		SOCKS
	};
	public int image_width;
	public int image_height;
	public byte[] image_data;
	public Color[] palet_data = new Color[256];

	public	PlayerModelTexturePaletTexture()
	{}

	public	void	MakeDataArrays( E_KIND _kind,
                                    string _base_tex_name,
                                    Color _p_col, Color _s_col )
	{
		TextAsset asset = Resources.Load( "Prefabs/Model/PlayerTextures/" + folder_name[Convert.ToInt32(_kind)] + "/" + _base_tex_name ) as TextAsset;

		int	l;
		// The header fields are read little-endian. The data offset comes from bytes 10–11, the
		// width from bytes 18–21 and the height from bytes 22–25. For example, bytes 10 and 11
		// holding 54 and 4 give l = 54 + 4×256 = 1078.
		l = asset.bytes[10];
		l += asset.bytes[11] * 256;
		image_width		=	asset.bytes[18]; 
		image_width		+=	asset.bytes[19] * 256;
		image_width		+=	asset.bytes[20] * 65536;
		image_width		+=	asset.bytes[21] * 16777216;
		image_height	=	asset.bytes[22];
		image_height	+=	asset.bytes[23] * 256;
		image_height	+=	asset.bytes[24] * 65536;
		image_height	+=	asset.bytes[25] * 16777216;

		image_data = new	byte[asset.bytes.Length];
		// Copies one byte per pixel, width×height bytes, starting at offset l. The rest of
		// image_data stays zero.
		Buffer.BlockCopy(asset.bytes, l, image_data, 0,
				image_width * image_height);

		Resources.UnloadAsset(asset);
		asset = null;

		float	n = 0.0f;

		n = 0.009191177f;

		// Index 63 is exactly _p_col, and each lower index subtracts n more from each channel,
		// clamped at 0. For example, i = 60 gives the channel minus 3n, about 0.0276.
		for( int i = 0x3f ; i >= 0 ; i -- )
		{
			float r,g,b;
			r = _p_col.r - n * Convert.ToSingle( (0x40-1) - i );
			if( r < 0.0f )
			{
				r = 0.0f;
			}
			g = _p_col.g - n * Convert.ToSingle( (0x40-1) - i );
			if( g < 0.0f )
			{
				g = 0.0f;
			}
			b = _p_col.b - n * Convert.ToSingle( (0x40-1) - i );
			if( b < 0.0f )
			{
				b = 0.0f;
			}
			palet_data[i] = new Color(r, g, b);
		}

		// Indices 255 down to 192 shade _s_col in the same way. Indices 64–191 keep their initial
		// value.
		for( int i = 0xff ; i >= 0xc0 ; i -- )
		{
			float r,g,b;
			r = _s_col.r - n * Convert.ToSingle( (0x100-1) - i );
			if( r < 0.0f )
			{
				r = 0.0f;
			}
			g = _s_col.g - n * Convert.ToSingle( (0x100-1) - i);
			if( g < 0.0f )
			{
				g = 0.0f;
			}
			b = _s_col.b - n * Convert.ToSingle( (0x100-1) - i);
			if( b < 0.0f )
			{
				b = 0.0f;
			}
			palet_data[i] = new Color(r, g, b);
		}
	}
}
