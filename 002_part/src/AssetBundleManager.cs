/*
 * Tracks the server-published version number of each downloadable data bundle, builds the base
 * URLs that bundle, CRIWare and banner downloads start from, and answers whether every bundle is
 * already in Unity's cache at its current version. The version fields start at 1, except emblem
 * and the A/B player-master parts at 0. They are overwritten whenever ResponseApplstart or
 * ResponseServerTime receives a reply, so IsExistAllFiles reflects the server only after one of
 * those has run. The static Instance is set in Awake, so other components cannot use it before
 * this object has awoken. GetDownLoadSizes measures pending downloads with HEAD requests before
 * anything is fetched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine.Networking;

public class AssetBundleManager : MonoBehaviour {
	private static AssetBundleManager instance;
	public static AssetBundleManager Instance { get { return instance; } }
	public	int	version_icon_face = 1;
	public	int	version_face_texture = 1;
	public	int	version_hair_texture = 1;
	public	int	version_emblem;
	public	int	version_player_master = 1;
	public	int	version_player_master_A;
	public	int	version_player_master_B;
	public	int	version_exp_table = 1;
	public	int	version_user_level_table = 1;
	public	int	version_text_master = 1;
	public	int	version_ability_skill_data = 1;
	public	int	version_tactical_skill_data = 1;
	public	int	version_player_skill_data = 1;
	public	int	version_keyman_skill_data = 1;
	public	int	version_match_player_skill_data = 1;
	public	int	version_headcoach_skill_data = 1;
	public	int	version_teamcolor_data = 1;
	public  int version_tokkou_correction_value_data = 1;
	public	int	version_head_models = 1;
	public	int	version_hair_name_master = 1;
	public	int	version_uniform_texture = 1;
	public	int	version_uniform_master = 1;
	public  int	version_body_model = 1;
	public	int version_collabo_texture = 1;
	void Awake() {
		instance = this;
		// The delay is in seconds: 60*60*24*30 = 2,592,000, which is 30 days before an unused
		// cached bundle may be evicted.
		Caching.expirationDelay = 60*60*24*30;//有効期限一ヶ月.
	}
	public string getServerUrl() {
		string platform = getPlatform();
		string url = "https://" + NwConfig.host + "resources/" + platform;
		return url;
	}
	public string getCdnUrl() {
		string platform = getPlatform();

		string path = NwConfig.cdn_path;
		// The URL is the CDN base plus the configured path, then "/u5/" and the platform folder,
		// so an Android device gets a URL ending in "/u5/android/".
		string url = NwConfig.ASSETBUNDLE_URL + path + "/u5/" + platform;

		return url;
	}
	public string getCRIWareUrl() {
		string platform = getPlatform ();

        string path = NwConfig.cdn_path;

		// Unlike getCdnUrl, editor runs on Windows or macOS are pointed at the iOS folder instead
		// of the "android/" that getPlatform returns there.
		if( Application.platform==RuntimePlatform.WindowsEditor || Application.platform==RuntimePlatform.OSXEditor ) {
			platform = "ios/";		//エディタ上ではiOS用を使う
		}

		string url = NwConfig.ASSETBUNDLE_URL + path + "/u5/" + platform;

		return url;
	}
	//バナーのディレクトリパスを返す.
	public string getBannerUrl() {
		string path = NwConfig.cdn_path;
		string url = NwConfig.ASSETBUNDLE_URL + path + "/banner/";
		return url;
	}
	private string getPlatform() {
		// Any platform other than an iPhone player, including the editor and desktop builds, falls
		// back to the Android folder.
		string platform = "android/";//AndroidOS
		if(Application.platform==RuntimePlatform.IPhonePlayer) platform = "ios/";//iOS
		return platform;
	}

    /// <summary>
    /// This public wrapper gives other classes the same platform folder string used here for URL
    /// building.
    /// </summary>
    public string GetPlatform()
    {
        return getPlatform();
    }

	//通信でバージョンを随時更新する
	public void ResponseApplstart(JsonData j) {
		// Keys "00" to "14" are read without a presence check, so the "46" object must contain all
		// of them.
		version_emblem = (int)j[ "46" ][ "00" ];
		version_icon_face = (int)j[ "46" ][ "01" ];
        version_face_texture = (int)j["46"]["02"];
        version_user_level_table = (int)j["46"]["03"];
		version_player_master = (int)j[ "46" ][ "04" ];
		version_exp_table = (int)j[ "46" ][ "05" ];
		version_hair_texture = (int)j[ "46" ][ "06" ];
		version_text_master = (int)j[ "46" ][ "07" ];
        version_ability_skill_data = (int)j["46"]["08"];
        version_tactical_skill_data = (int)j["46"]["09"];
        version_player_skill_data = (int)j["46"]["10"];
        version_keyman_skill_data = (int)j["46"]["11"];
        version_match_player_skill_data = (int)j["46"]["12"];
        version_headcoach_skill_data = (int)j["46"]["13"];
        version_teamcolor_data = (int)j["46"]["14"];

        // Keys "15" to "21" are optional. When one is absent, its field keeps whatever value it
        // already had, which is 1 until a reply sets it.
        if (((IDictionary)j[ "46" ]).Contains( "15" ) )			version_tokkou_correction_value_data = (int)j[ "46" ][ "15" ];
        if (((IDictionary)j[ "46" ]).Contains( "16" ) )			version_head_models = (int)j[ "46" ][ "16" ];
        if (((IDictionary)j[ "46" ]).Contains( "17" ) )			version_hair_name_master = (int)j[ "46" ][ "17" ];
        if (((IDictionary)j[ "46" ]).Contains( "18" ) )			version_uniform_texture = (int)j[ "46" ][ "18" ];
		if (((IDictionary)j[ "46" ]).Contains( "19" ) )			version_uniform_master = (int)j[ "46" ][ "19" ];
		if (((IDictionary)j[ "46" ]).Contains( "20" ) )			version_body_model = (int)j[ "46" ][ "20" ];
		if (((IDictionary)j[ "46" ]).Contains( "21" ) )			version_collabo_texture = (int)j[ "46" ][ "21" ];
		// The two player-master parts instead reset to 1 when their key is absent, so a reply
		// without them never keeps a value set by an earlier reply.
		if (((IDictionary)j[ "46" ]).Contains( "22" ) )			version_player_master_A = (int)j[ "46" ][ "22" ]; else version_player_master_A = 1;
		if (((IDictionary)j[ "46" ]).Contains( "23" ) )			version_player_master_B =  (int)j[ "46" ][ "23" ]; else version_player_master_B = 1;
	}

	//ApplStart以外の通信
	public void ResponseServerTime(JsonData j) {
		// Only replies carrying the "01" object update versions; otherwise every field is left
		// unchanged. The inner layout mirrors the "46" object read by ResponseApplstart.
		if (((IDictionary)j).Contains("01")) {
			version_emblem = (int)j["01"]["00"];
			version_icon_face = (int)j["01"]["01"];
			version_face_texture = (int)j["01"]["02"];
			version_user_level_table = (int)j["01"]["03"];
			version_player_master = (int)j["01"]["04"];
			version_exp_table = (int)j["01"]["05"];
			version_hair_texture = (int)j["01"]["06"];
			version_text_master = (int)j["01"]["07"];
			version_ability_skill_data = (int)j["01"]["08"];
			version_tactical_skill_data = (int)j["01"]["09"];
			version_player_skill_data = (int)j["01"]["10"];
			version_keyman_skill_data = (int)j["01"]["11"];
			version_match_player_skill_data = (int)j["01"]["12"];
			version_headcoach_skill_data = (int)j["01"]["13"];
			version_teamcolor_data = (int)j["01"]["14"];
            if (((IDictionary)j["01"]).Contains("15"))
                version_tokkou_correction_value_data = (int)j["01"]["15"];
            if (((IDictionary)j["01"]).Contains("16"))
                version_head_models = (int)j["01"]["16"];
            if (((IDictionary)j["01"]).Contains("17"))
                version_hair_name_master = (int)j["01"]["17"];
            if (((IDictionary)j["01"]).Contains("18"))
                version_uniform_texture = (int)j["01"]["18"];
            if (((IDictionary)j["01"]).Contains("19"))
                version_uniform_master = (int)j["01"]["19"];
            if (((IDictionary)j["01"]).Contains("20"))
                version_body_model = (int)j["01"]["20"];
            if (((IDictionary)j["01"]).Contains("21"))
                version_collabo_texture = (int)j["01"]["21"];
            // As in ResponseApplstart, parts A and B fall back to 1 rather than keeping their
            // previous values.
            if (((IDictionary)j["01"]).Contains("22"))
                version_player_master_A = (int)j["01"]["22"];
            else
                version_player_master_A = 1;
            if (((IDictionary)j["01"]).Contains("23"))
                version_player_master_B = (int)j["01"]["23"];
            else
                version_player_master_B = 1;
        }
	}

    //アセットバンドルすべてがキャッシュ済か調べる
    public bool IsExistAllFiles()
    {
        // The else-if chain stops at the first URL not cached at its recorded version, so true
        // means every checked bundle is cached. Parts A and B must both be cached. The
        // collaboration texture is checked only while LdbCollaboration.DoCollaboration is true.
        bool is_exist = true;
		if (!Caching.IsVersionCached( LoadABIconFace.Instance.GetUrl(), version_icon_face ))				is_exist = false;
 		else if (!Caching.IsVersionCached( FaceTextureManager.Instance.GetUrl(), version_face_texture ))	is_exist = false;
		else if (!Caching.IsVersionCached( PlayerMasterManager.Instance.GetTextUrl(PlayerMasterManager.ASSET_PART.A), version_player_master_A ) ||
				 !Caching.IsVersionCached( PlayerMasterManager.Instance.GetTextUrl(PlayerMasterManager.ASSET_PART.B), version_player_master_B ))				is_exist = false;
		else if (!Caching.IsVersionCached( ExpTableManager.Instance.GetUrl(), version_exp_table ))			is_exist = false;
		else if (!Caching.IsVersionCached( UserLevelTableManager.Instance.GetUrl(), version_user_level_table ))			is_exist = false;
		else if (!Caching.IsVersionCached( HairTextureManager.Instance.GetUrl(), version_hair_texture ))			is_exist = false;
		else if (!Caching.IsVersionCached( TextMasterManager.Instance.GetUrl(), version_text_master ))		is_exist = false;
		else if (!Caching.IsVersionCached( LoadAbilitySkill.Instance.GetUrl(), version_ability_skill_data )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadTacticalSkill.Instance.GetUrl(), version_tactical_skill_data )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadKeymanSkill.Instance.GetUrl(), version_keyman_skill_data )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadSkillMaster.Instance.GetUrl(), version_player_skill_data )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadMatchPlayerSkill.Instance.GetUrl(), version_match_player_skill_data )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadHeadCoachSkill.Instance.GetUrl(), version_headcoach_skill_data )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadTeamColor.Instance.GetUrl(), version_teamcolor_data )) is_exist = false;
		else if (!Caching.IsVersionCached( TokkouCorrectionValueManager.Instance.GetUrl(), version_tokkou_correction_value_data )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadABHeadModels.Instance.GetUrl(), version_head_models )) is_exist = false;
		else if (!Caching.IsVersionCached( HairNameMasterManager.Instance.GetUrl(), version_hair_name_master )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadABUniformMaster.Instance.GetUrl(), version_uniform_master )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadABBodyModel.Instance.GetUrl(), version_body_model )) is_exist = false;
		else if (!Caching.IsVersionCached( LoadABUniformTexture.Instance.GetUrl(), version_uniform_texture )) is_exist = false;
		else if (LdbCollaboration.DoCollaboration && !Caching.IsVersionCached( LoadABCollaboTexture.Instance.GetUrl(), version_collabo_texture )) is_exist = false;

        return is_exist;
    }

	//これからDLする予定のアセットバンドルファイルのサイズ調べる
	public IEnumerator GetDownLoadSizes(List<string> urls, System.Action<List<long>, long> onFinished)
	{
		// Sizes are fetched one URL at a time, and each HEAD request finishes before the next
		// starts. For sizes 100 and 250 the callback gets [100, 250] and 350; an empty list gives
		// an empty list and 0.
		List<long> sizes = new List<long>();
		long total_bytes = 0;
		foreach( string url in urls )
		{
			long size = -1;
			yield return StartCoroutine(this.GetDownLoadSize(url, (on_size) => {size = on_size; }));
			// Any failed lookup aborts the whole run, and the callback then gets null and -1
			// instead of partial results.
			if( 0 > size )
			{
				sizes = null;
				total_bytes = -1;
				break;
			}
			sizes.Add(size);
			total_bytes += size;
		}
		if (onFinished != null)
		{
			onFinished(sizes, total_bytes);
		}
	}
	private IEnumerator GetDownLoadSize(string url , System.Action<long> onFinished)
	{
		// -1 is the failure value; it is kept if the request errors or the header is missing or
		// not a number.
		long size = -1;
		UnityWebRequest uwr = new UnityWebRequest (url);
		// A HEAD request fetches only headers, so the size is learned without downloading the
		// body.
		uwr.method = "HEAD";
		yield return uwr.Send ();
		if (uwr.isError) 
		{
		}
		else
		{
			string cont_len = uwr.GetResponseHeader( "Content-Length" );
			// TryParse also fails on a null header value, which puts size back to -1.
			if( !long.TryParse( cont_len, out size ) )
			{
				size = -1;
			}
		}
		if (onFinished != null)
		{
			onFinished(size);
		}
	}
	
}
