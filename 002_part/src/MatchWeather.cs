/*
 * Sets the match's weather look: field and line textures, light intensity, rain or snow particle
 * objects, fog, and distortion on the MatchCamera of the same object. SetWeather first restores a
 * neutral state (black exponential fog at density 1, particles off, distortion off) and then
 * applies one preset. Each preset starts the fadeFog coroutine, which eases fog colour and density
 * toward the target over about one second. Particles and distortion are switched on only when that
 * fade ends, and a weather_mode option of 1 keeps particles off.
 */
using UnityEngine;
using System.Collections;

public class MatchWeather : MonoBehaviour {
	/// <summary>
	/// The enum order matches the texture indices the presets pass to setTexture, from FINE at 0
	/// through SUMMER_HARD at 6.
	/// </summary>
	public enum TYPE{
		FINE,
		RAIN_WEAK,
		RAIN_HARD,
		SNOW_WEAK,
		SNOW_HARD,
		SUMMER_WEAK,
		SUMMER_HARD,
	};
	public GameObject rain;
	public GameObject snow;

	/// <summary>
	/// Indexed 0–6 by preset: fieldTextures needs seven entries, while lineTextures is only read at
	/// 0–4.
	/// </summary>
	public Texture[] fieldTextures;
	public Texture[] lineTextures;
	public Light light;

	//--------------------------------------------------------------
	//	初期化
	//--------------------------------------------------------------
	public void Start(){
		//	フォグON
		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogMode  = FogMode.Exponential;
		RenderSettings.fogDensity = 1.0f;
		//	パーティクルOFF
		rain.SetActive(false);
		snow.SetActive(false);
	}

	/// <summary>
	/// Restores the neutral state and then applies FINE, which sets texture 0 and light 1.4 and
	/// fades the fog out.
	/// </summary>
	public void Reset(){
		//	フォグON
		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogMode  = FogMode.Exponential;
		RenderSettings.fogDensity = 1.0f;
		//	パーティクルOFF
		rain.SetActive(false);
		snow.SetActive(false);

		// 天候状態リセット
		SetWeather( TYPE.FINE );
	}

	//----------------------------------------
	//	天候設定
	//----------------------------------------
	public void SetWeather( TYPE type ){
		//	フォグON
		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogMode  = FogMode.Exponential;
		RenderSettings.fogDensity = 1.0f;
		//	パーティクルOFF
		rain.SetActive(false);
		snow.SetActive(false);
		//	揺らめき解除
		this.GetComponent<MatchCamera>().InitializeDistortion( false );

		// Values outside the enum fall back to the fine preset.
		switch( type ){
			case TYPE.FINE:			setFine();		break;
			case TYPE.RAIN_WEAK:	setRainWeak();	break;
			case TYPE.RAIN_HARD:	setRainHard();	break;
			case TYPE.SNOW_WEAK:	setSnowWeak();	break;
			case TYPE.SNOW_HARD:	setSnowHard();	break;
			case TYPE.SUMMER_WEAK:	setSummerWeak();break;
			case TYPE.SUMMER_HARD:	setSummerHard();break;
			default:				setFine();		break;
		}
	}

	//--------------------------------------------------------------
	//	晴
	//--------------------------------------------------------------
	private void setFine(){
		setTexture( 0 );
		light.intensity = 1.4f;
		StartCoroutine( this.fadeFog( Color.black, 0.0f , false , false ) );
	}

	//--------------------------------------------------------------
	//	雨弱
	//--------------------------------------------------------------
	private void setRainWeak(){
		// Equal min and max emission give a fixed particle rate; the rain object itself is only
		// enabled at the end of fadeFog.
		ParticleEmitter emit = rain.GetComponent<ParticleEmitter>();
		emit.minEmission	= 100;
		emit.maxEmission	= 100;
		setTexture( 1 );
		light.intensity = 1.2f;
		StartCoroutine( this.fadeFog( Color.black, 0.01f , true , false ) );
	}

	//--------------------------------------------------------------
	//	雨強
	//--------------------------------------------------------------
	private void setRainHard(){
		ParticleEmitter emit = rain.GetComponent<ParticleEmitter>();
		emit.minEmission	= 500;
		emit.maxEmission	= 500;
		setTexture( 2 );
		light.intensity = 1.0f;
		StartCoroutine( this.fadeFog( Color.black, 0.02f , true , false ) );
	}

	//--------------------------------------------------------------
	//	雪弱
	//--------------------------------------------------------------
	private void setSnowWeak(){
		ParticleEmitter emit = snow.GetComponent<ParticleEmitter>();
		emit.minEmission	= 25;
		emit.maxEmission	= 25;
		setTexture( 3 );
		light.intensity = 1.2f;
		StartCoroutine( this.fadeFog( Color.white, 0.01f , false , true ) );
	}

	//--------------------------------------------------------------
	//	雪強
	//--------------------------------------------------------------
	private void setSnowHard(){
		ParticleEmitter emit = snow.GetComponent<ParticleEmitter>();
		emit.minEmission	= 100;
		emit.maxEmission	= 100;
		setTexture( 4 );
		light.intensity = 1.0f;
		StartCoroutine( this.fadeFog( Color.white, 0.02f , false , true ) );
	}

	//--------------------------------------------------------------
	//	夏弱
	//--------------------------------------------------------------
	private void setSummerWeak(){
		setTexture( 5 );
		light.intensity = 1.8f;
		StartCoroutine( this.fadeFog( Color.black, 0.0f , false , false ) );
	}

	//--------------------------------------------------------------
	//	夏強
	//--------------------------------------------------------------
	private void setSummerHard(){
		setTexture( 6 );
		light.intensity = 2.0f;
		// The only preset that passes true for distortion, so the camera effect turns on once the
		// fade completes.
		StartCoroutine( this.fadeFog( Color.black, 0.0f , false , false , true ) );
	}

	//--------------------------------------------------------------
	//	テクスチャ設定
	//--------------------------------------------------------------
	private void setTexture( int index ){
		//	フィエルド設定
		GameObject obj = null;
		// Objects are looked up by name on every call, and a missing grass or line object is
		// skipped.
		if( ( obj = GameObject.Find( "grass" ) ) != null ){
			obj.GetComponent<Renderer>().material.mainTexture = fieldTextures[ index ];
		}
		//	ライン設定
		if( ( obj = GameObject.Find( "line" ) ) != null ){
			//	頭の５パターンのみ使用
			if( index == 5 || index == 6 ){
				// Both summer presets therefore reuse line texture 0.
				index = 0;
			}
			obj.GetComponent<Renderer>().material.mainTexture = lineTextures[ index ];
		}
	}

	//--------------------------------------------------------------
	//	フォグ
	//--------------------------------------------------------------
	private IEnumerator fadeFog( Color color , float density , bool rain , bool snow , bool distortionFlag = false ) {
		
		// Fades over TIME seconds of frame time: colour goes from black to the target, and density
		// goes from START 0.3 to the target. For weak rain at half a second, density is 0.3 +
		// (0.01 - 0.3) × 0.5 = 0.155.
		float time = 0.0f;
		float TIME = 1.0f;
		float START = 0.3f;
		while( time < TIME ) {
			RenderSettings.fogColor	 = Color.Lerp( Color.black , color	, time / TIME );
			RenderSettings.fogDensity = Mathf.Lerp( START	, density	, time / TIME );
			time += Time.deltaTime;
			yield return null;
		}
		// The loop stops once time reaches TIME, usually before a lerp step lands exactly on 1, so
		// the final values are set here; a target density of 0 also turns fog off.
		RenderSettings.fogColor		= color;
		RenderSettings.fogDensity	= density;
		if( density <= 0.0f ){ RenderSettings.fog = false; }

		LdbOption lo = LDBManager.Instance.GetTable<LdbOption>();
		// A weather_mode of 1 keeps both particle objects off whatever the preset asked for.
		if( lo.weather_mode == 1 ){
			this.rain.SetActive(false);
			this.snow.SetActive(false);
		}else{
			// The rain and snow parameters shadow the fields, hence this.rain and this.snow for
			// the GameObjects.
			this.rain.SetActive(rain);
			this.snow.SetActive(snow);
		}
		// ゆらめき設定
		this.GetComponent<MatchCamera>().InitializeDistortion( distortionFlag );

	}

}
