using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace CriMana {
public enum CodecType {
	Unknown		= 0,	//!< 未定義
	SofdecPrime	= 1,	//!< Sofdec Prime
	/// <summary>
	/// The codes are fixed and not sequential, so 2 to 4 have no name.
	/// </summary>
	H264		= 5		//!< H.264 動画圧縮
}

public enum AlphaType {
	CompoOpaq       = 0,                     //!< 不透明
	CompoAlphaFull  = 1,                     //!< フルアルファ(Premultiplied Alpha)
	CompoAlpha3Step = 2,                     //!< 2値アルファ
	CompoAlpha32Bit = 3,                     //!< データ内にアルファ値を格納
}
	
/*! \brief 音声情報構造体 */
[StructLayout (LayoutKind.Sequential)]
public struct AudioInfo {
	public uint	samplingRate;
	public uint	numChannels;
	public uint	totalSamples;
};

/*! \brief イベント情報 */
[StructLayout(LayoutKind.Sequential)]
public struct EventPoint {
	/// <summary>
	/// Read cueNameSize bytes from this pointer.
	/// </summary>
	public IntPtr		cueName;			/*!< キュー名格納領域へのポインタ	*/
	public uint		cueNameSize;	/*!< キュー名格納領域のバイト数	*/
	/// <summary>
	/// For example, time 90000 with tunit 30000 fires at 3 seconds.
	/// </summary>
	public UInt64		time;			/*!< 発生時刻(time/tunit=発生秒)	*/
	public UInt64		tunit;			/*!< 時刻の単位						*/
	public Int32		type;			/*!< データ型						*/
	public IntPtr		paramString;	/*!< パラメータ格納領域へのポインタ	*/
	public uint		paramStringSize;/*!< パラメータ格納領域のバイト数	*/
	public uint		cntCallback;	/*!< 発生カウンタ(0:生成時1:コール後)	*/
};
	
};	// namespace CriMana
