/*
 * Downloads numbered banner PNGs from the CDN banner folder into a local cache directory and turns
 * cached files into NGUI sprites. startDownload skips ids already on disk, fetches the rest one
 * after another and records each id's outcome in data_status. create_banner_sprite waits for that
 * entry before reading the file, so sprites can be requested before their download finishes. A
 * file that is unreadable or fails the PNG check is deleted, and the sprite falls back to
 * SubstituteTexture. Batches are serialized through is_loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

[Serializable]
public class BannerManager : MonoBehaviour {
	private static BannerManager instance;
	public static BannerManager Instance { get { return instance; } }

	public	Texture2D	SubstituteTexture = null;		//取得できないときに置き換える画像

	ArrayList	download_list = new ArrayList();											//ダウンロードを行うリスト
	WWW			requestWWW = null;
	private bool									is_loading = false;
	/// <summary>
	/// Any entry, success or failure, marks the id as finished. Failures are -1 for a write error,
	/// -2 for a body that does not look like PNG and -3 for an empty reply.
	/// </summary>
	private Hashtable								data_status		= new Hashtable();			// key=番号 value=読み込み状態( 1:OK -1:失敗)

	public	GameObject	prefab_banner_sprite;

	public enum BANNER_SPRITE_RESULT { NONE, SUCCESS, FAIL }


	void Awake () {
		instance = this;
		is_loading = false;
		data_status.Clear ();
	}

	void Start() {
		// The folder is created at start so the FileStream writes in startDownload have somewhere
		// to land.
		if ( !Directory.Exists( getDirname() ) )
		{
			Directory.CreateDirectory( getDirname() );
		}
	}

	public void StartDownload( int[] banner_list ) {
		StartCoroutine( startDownload( banner_list ) );
	}

	private IEnumerator startDownload( int[] banner_list ) {
		// A second call waits here until the running batch clears is_loading, so only one batch
		// touches download_list and requestWWW at a time.
		while ( is_loading )
		{
			yield return null;
		}
		is_loading = true;

		download_list.Clear();

		for( int i=0; i<banner_list.Length; i++ ) {
			int banner = banner_list[ i ];

			// Negative ids are treated as empty slots and ignored.
			if( banner < 0 ) {
				continue;
			}

			string filepath = getFilename( banner );

			// Only ids with no file on disk are queued, and an id listed twice in banner_list is
			// queued once. Ids already on disk are marked as done immediately.
			if( !File.Exists( filepath ) ) {
				bool is_request = true;
				for ( int j = 0 ; j < download_list.Count ; j ++ )
				{
					if ( banner == (int)download_list[ j ] )
					{
						is_request = false;
						break;
					}
				}

				if ( is_request )
				{
					download_list.Add( banner );
				}
			} else {
				//キャッシュディレクトリに存在する場合は取得済みとみなす
				if ( !data_status.ContainsKey( banner ) )
				{
					data_status.Add( banner, 1 );
				}
				else
				{
					data_status[ banner ] = 1;
				}
			}
		}

		bool is_error = false;
		{
			//画像のロード
			int load_count = 0;
			while(load_count < download_list.Count) {
				int idx = (int)download_list[load_count];

				string url = AssetBundleManager.Instance.getBannerUrl();
				// Ids are zero-padded to five digits, so banner 42 is fetched as "banner00042.png"
				// and stored as "banner00042.bin".
				string str_id = String.Format("{0:D5}", idx );
				url = url + "banner" + str_id + ".png";

				requestWWW = new WWW(url);
				// The coroutine yields one frame at a time until this download ends, so banners
				// arrive strictly in list order.
				while( !requestWWW.isDone ) {
					yield return null;
				}

				if( null != requestWWW.bytes && 0 < requestWWW.text.Length ) {
					// Characters 1 to 3 of the reply are compared with "PNG"; bodies shorter than
					// four characters always fail this check.
					string sig3 = ( 4 <= requestWWW.text.Length ) ? requestWWW.text.Substring( 1, 3 ) : "";
					if( "PNG" == sig3 ) {
						//ファイルを保存する
						byte[] data = requestWWW.bytes;
						FileStream fs = new FileStream(getFilename((int)download_list[load_count]), FileMode.Create);
						BinaryWriter bw = new BinaryWriter(fs);
						try {
							for (int count = 0; count < data.Length; count++) {
								bw.Write(data[count]);
							}
							bw.Close();
							fs.Close();
							bw = null;
							fs = null;
							if ( !data_status.ContainsKey( idx ) )
							{
								data_status.Add( idx, 1 );
							}
							else
							{
								data_status[ idx ] = 1;
							}
						} catch {
							//エラーの場合キャッシュの所有者のチェックが怪しい。
							//ファイルっす削除
							deleteCashedBannerFile((int)download_list[load_count]);
							is_error = true;
							if ( !data_status.ContainsKey( idx ) )
							{
								data_status.Add( idx, -1 );
							}
							else
							{
								data_status[ idx ] = -1;
							}
						}
					} else {
						is_error = true;
						if ( !data_status.ContainsKey( idx ) )
						{
							data_status.Add( idx, -2 );
						}
						else
						{
							data_status[ idx ] = -2;
						}
					}
				} else {
					is_error = true;
					if ( !data_status.ContainsKey( idx ) )
					{
						data_status.Add( idx, -3 );
					}
					else
					{
						data_status[ idx ] = -3;
					}
				}

				load_count ++;
			}
		}

		// Failures are collected across the batch, so at most one warning pops up per batch.
		if(is_error)
		{
			WarningManager.Instance.SetDelegate(null, -1);
			WarningManager.Instance.PopupWarning("通信エラー", "バナーデータがダウンロード\nできませんでした。\n\n本アプリケーションを再起動することで\n問題が解決する場合があります。", true);
		}

		// is_loading is cleared last, which releases any batch waiting at the top of
		// startDownload.
		is_loading = false;
	}

	public bool isLoading() {
		return is_loading;
	}
	
	private string getFilename(int no) {
		string str_no = String.Format("{0:D5}", no);
		return getDirname() + "/banner" + str_no + ".bin";
	}
	private string getDirname() {
		string directory = Application.temporaryCachePath;
		// When Unity reports no temporary cache path, files go to a relative "banners" folder
		// instead.
		if(directory == string.Empty)
			return "banners";//保存先パス.
		else
			return directory + "/banners";//保存先パス.
	}

	//指定されたバナーIDのデータが取得済みか調べる
	public bool isReadyData( int banner_id ) {
		// This is also true for failed ids, because data_status stores the negative outcome codes
		// as well.
		return data_status.ContainsKey( banner_id );
	}

/*
 	プレハブを生成して返す
 	第一引数	: バナーID
 	第二引数	: 親
 	第三引数	: 親からのローカル座標
 	第四引数	: スケール	xが0の場合は画像のサイズになる
 	第五引数	: 生成完了時のコールバック(代替画像を使ったかどうか)
 */
 	public GameObject CreateBannerSprite(int banner_id, GameObject parent, Vector3 pos = default(Vector3), Vector3 scale = default(Vector3), System.Action<bool> onFinished = null) {
		// Negative ids produce no object. Otherwise the child is returned at once and filled in
		// later by the coroutine.
		if(banner_id < 0)
			return null;
		GameObject sprite_object = NGUITools.AddChild ( parent, prefab_banner_sprite );
		StartCoroutine(create_banner_sprite( sprite_object, banner_id, pos, scale, onFinished ));
		return sprite_object;
	}
	private IEnumerator create_banner_sprite( GameObject spr_object, int banner_id, Vector3 pos, Vector3 scale, System.Action<bool> onFinished = null)
	{
		// Yields every frame until startDownload has recorded an outcome for this id.
		while( !data_status.ContainsKey(banner_id) ) {
			yield return null;
		}
		string filename = getFilename(banner_id);
		byte[] png;
		try{
			FileStream fileStream = null;
			fileStream = new FileStream(filename, FileMode.Open);
			png = new byte [ fileStream.Length ];
			fileStream.Read(png, 0, (int)fileStream.Length);
			fileStream.Close();
			fileStream = null;
		} catch {
			png = null;
			WarningManager.Instance.SetDelegate(null, -1);
			WarningManager.Instance.PopupWarning("エラー", "バナーデータが読み込み\nできませんでした。\n\n本アプリケーションを再起動することで\n問題が解決する場合があります。", true);
			deleteCashedBannerFile(banner_id);
		}
		if(png != null) {
			// A file that loads but fails the structure check is handled like a read error: a
			// warning, deletion of the file and the substitute texture.
			if(!isValidPNG(png)) {
				WarningManager.Instance.SetDelegate(null, -1);
				WarningManager.Instance.PopupWarning("エラー", "バナーデータが作成\nできませんでした。\n\n本アプリケーションを再起動することで\n問題が解決する場合があります。", true);
				deleteCashedBannerFile(banner_id);
				png = null;
			}
		}

		bool use_substitute_texture = false;
		// LoadImage replaces the 4x4 placeholder size with the PNG's own dimensions.
		Texture2D	tex_png = new Texture2D( 4, 4, TextureFormat.ARGB32, false );

		if ( null != png ) {
			tex_png.LoadImage( png );
		} else {
			tex_png = SubstituteTexture;
			use_substitute_texture		= true;
		}

		tex_png.wrapMode				= TextureWrapMode.Clamp;

		if ( null != spr_object ) {
			// A scale whose x is 0, which is the default, sizes the sprite to the texture, so a
			// 512x128 image gives a local scale of (512, 128, 1).
			if ( scale.x == 0 ) {
				spr_object.transform.localScale	= new Vector3( tex_png.width, tex_png.height, 1 );
			} else {
				spr_object.transform.localScale	= scale;
			}
			spr_object.transform.localPosition = pos;
			ChangeAtlasTexture	spr_Change = spr_object.GetComponent< ChangeAtlasTexture >();
			spr_Change.createAtlas( tex_png );
		}

		if ( null != onFinished ) {
			onFinished( use_substitute_texture );
		}
	}

	//Resourcesにある画像でスプライトを生成する
	public GameObject CreateBannerSpriteFromResources(string texture, GameObject parent, Vector3 pos, Vector3 scale)
	{
		if( string.Empty == texture )
			return null;

		GameObject sprite_object = NGUITools.AddChild ( parent, prefab_banner_sprite );
		StartCoroutine(create_banner_sprite_from_resources( sprite_object, texture, pos, scale ));
		return sprite_object;
	}

	private IEnumerator create_banner_sprite_from_resources( GameObject spr_object, string texture, Vector3 pos, Vector3 scale )
	{
		// The texture loads synchronously, so the sprite is set up before the coroutine's only
		// yield.
		Texture2D	tex_png = Resources.Load( texture ) as Texture2D;
		
		if ( null != spr_object ) {
			spr_object.transform.localPosition = pos;
			spr_object.transform.localScale	= scale;
			ChangeAtlasTexture	spr_Change = spr_object.GetComponent< ChangeAtlasTexture >();
			spr_Change.createAtlas( tex_png );
		}
		yield return null;
	}


	private void deleteCashedBannerFile(int banner_id) {
		//キャッシュディレクトリのバナー画像ファイル削除
		try{
			FileInfo fileInfo = new FileInfo( getFilename(banner_id) );
			if( fileInfo.Exists ) {
				// The read-only flag is cleared first because deleting a read-only file can fail.
				// Any error here is swallowed.
				if( (fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly ) {
					fileInfo.Attributes = FileAttributes.Normal;
				}
				fileInfo.Delete();
			}
		} catch {
		}
	}

	//PNGが正常であるかチェック
	private bool isValidPNG(byte[] _data, int _index = 0) {
		int count = _index;
		// The eight-byte table is compared only on the first call; recursive calls pass the offset
		// of a later chunk.
		if(count == 0) {
			byte[] top = new byte [] {0x89,0x50,0x4E,0x47,0x0D,0x0A,0x1A,0x0A};
			for(; count < 8; count++) {
				if(count >= _data.Length || _data[count] != top[count])
					return false;
			}
		}

		if(count < _data.Length) {	//IENDがあるチャンクが有効なPNGかどうか
			byte[] bottom = new byte [] {0x49,0x45,0x4E,0x44};
			for(int count2 = 0; count2 < 4; count2++) {
				if(count + 4 + count2 >= _data.Length)	//IENDが入ってるだろうと想定される部分のデータが無い場合は無効
					return false;
				// Each chunk is a 4-byte big-endian length, a 4-byte type, its data and a 4-byte
				// CRC, so the next chunk starts length + 12 bytes on. A first chunk at offset 8
				// with length bytes 00 00 00 0D moves to 8 + 13 + 12 = 33.
				if(_data[count + 4 + count2] != bottom[count2]) {
					//IENDが入ってるだろうと想定される部分にデータがない場合は次のチャンクを探す.
					//base == 次のチャンクのデータの長さ部分を起点とする.
					count += _data[count] * 256 * 256 * 256 + _data[count + 1] * 256 * 256 + _data[count + 2] * 256 + _data[count + 3] + 4 + 4 + 4;
					return isValidPNG(_data, count);
				}
			}
			return true;
		}
		// Reaching the end of the data without meeting the end-marker chunk means the file is
		// invalid.
		return false;
	}
}
