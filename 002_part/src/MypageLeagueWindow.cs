/*
 * Drives the league window on the my page: it shows the display league number, a ranking logo and
 * a competition logo. When both logos apply, Update swaps them every 1.5 seconds. A coroutine
 * keeps the competition logo's sprite matched to the phase of the competition. Unlock state comes
 * from a tutorial guide flag.
 */
using UnityEngine;
using System.Collections;

public class MypageLeagueWindow : MyPageWindow
{
	public DisplayNumber	league_number;
	public GameObject		ranking_logo;
	public GameObject		competition_logo;

	private const float		logo_interval = 1.5f;
	private float			logo_interval_timer;

	private bool			disp_lanking_logo;		// No14ランキング開催ロゴ
	private bool			disp_competition_logo;	// No15競技会ロゴ

	private LdbEvent 		ldb_event;
	private LdbCompetition	ldb_competition;
	private LdbUser			ldb_user;

	void Start()
	{
		SetLeagueOrder();

		LdbLeague2		tableLeague	= LDBManager.Instance.GetTable< LdbLeague2 >();
		this.disp_lanking_logo	= tableLeague.IsRanking();

		this.ldb_event			= LDBManager.Instance.GetTable< LdbEvent >();
		this.ldb_competition	= LDBManager.Instance.GetTable< LdbCompetition >();
		this.ldb_user			= LDBManager.Instance.GetTable< LdbUser >();
		this.disp_competition_logo = false;
		// The competition logo applies only while the event is active and not finished.
		if( this.ldb_event.IsActiveEvent( LdbEvent.Event_Type.Competition, false ) && !this.ldb_event.IsEventFinished( LdbEvent.Event_Type.Competition ) )
		{
			this.disp_competition_logo = true;
		}

		this.ranking_logo.SetActive( this.disp_lanking_logo );
		// At start the ranking logo takes priority; the competition logo first shows only when
		// ranking is off.
		this.competition_logo.SetActive( this.disp_competition_logo && !this.disp_lanking_logo );

		this.StartCoroutine( this.SetCompetitionLogoSprite() );
	}

	void Update()
	{
		if( this.disp_competition_logo )
		{
			// The event is re-checked every frame while the logo is wanted. Once this turns false
			// it is never set true again, so the logo stays off and the sprite coroutine's loop
			// ends.
			this.disp_competition_logo = this.ldb_event.IsActiveEvent( LdbEvent.Event_Type.Competition, false ) && !this.ldb_event.IsEventFinished( LdbEvent.Event_Type.Competition );
			if( !this.disp_competition_logo )
			{
				// 非表示に
				this.competition_logo.SetActive( false );
				if( this.disp_lanking_logo )
				{
					// ランキング開催ロゴを表示
					this.ranking_logo.SetActive( true );
				}
			}
		}

		// The timer runs a 3-second cycle. Crossing 1.5 switches to the competition logo; passing
		// 3.0 resets the timer to 0 and switches back to ranking.
		if( this.disp_competition_logo && this.disp_lanking_logo )
		{
			float	before = this.logo_interval_timer;

			this.logo_interval_timer += Time.deltaTime;
			if( this.logo_interval_timer > ( MypageLeagueWindow.logo_interval + 1.5f ) )
			{
				this.logo_interval_timer = 0f;
				this.ranking_logo.SetActive( true );
				this.competition_logo.SetActive( false );
			}
			else if( ( this.logo_interval_timer > MypageLeagueWindow.logo_interval ) && ( before <= MypageLeagueWindow.logo_interval ) )
			{
				this.ranking_logo.SetActive( false );
				this.competition_logo.SetActive( true );
			}
		}
	}

	/// <summary>
	/// The window counts as released when the tutorial's LeagueRelease guide flag is set.
	/// </summary>
	protected override bool IsReleased()
	{
		LdbTutorial		ldb = LDBManager.Instance.GetTable< LdbTutorial >();
		return ldb.GetGuideFlag( LdbTutorial.GuideMode.LeagueRelease );
	}
	
	void SetLeagueOrder()
	{
		LdbLeague2		ldb = LDBManager.Instance.GetTable< LdbLeague2 >();
		int disp_league		= ldb.GetDispLeague();
		this.league_number.SendMessage( "SetNumber", disp_league );
		// Bounds are measured relative to the number's own transform, and its local x becomes
		// their negated center: a center of 12 gives x = -12.
		Bounds bound		= NGUIMath.CalculateRelativeWidgetBounds( this.league_number.transform );
		Vector3 pos			= this.league_number.transform.localPosition;
		pos.x				= -bound.center.x;
		this.league_number.transform.localPosition = pos;
	}

	private IEnumerator SetCompetitionLogoSprite()
	{
		UISprite sp_logo = this.competition_logo.GetComponent< UISprite >();
		// A missing sprite or missing competition data leaves the logo sprite unchanged.
		if( ( null == sp_logo ) || ( null == this.ldb_competition.event_data ) || ( null == this.ldb_competition.match_datas ) )
		{
			yield break;
		}

		// The counting phase starts at the end of the last match, and the matching phase at the
		// start of the first.
		System.DateTime		counting_dt	= this.ldb_competition.match_datas[ ( this.ldb_competition.match_datas.Length - 1 ) ].end;
		System.DateTime		matching_dt	= this.ldb_competition.match_datas[ 0 ].start;

		while( this.disp_competition_logo )
		{
			System.DateTime now = this.ldb_user.GetNow();
			// Once results are being shown, the results sprite is set and the coroutine stops for
			// good.
			if( this.ldb_competition.IsStartResultInfo() )
			{
				// 「結果発表中！」
				sp_logo.spriteName		= "taikou_emblem_kekka";
				yield break;
			}

			if( now >= counting_dt )
			{
				// 「決算中！」
				sp_logo.spriteName		= "taikou_emblem_syuukei";
			}
			else if( now >= matching_dt )
			{
				// 「開催中！」
				sp_logo.spriteName		= "taikou_emblem_kaisai-chu";
			}
			else
			{
				// 「受付中！」
				sp_logo.spriteName		= "taikou_emblem_uketsuke";
			}

			// The phase is re-evaluated once a second against the user's current time.
			yield return new WaitForSeconds( 1.0f );
		}
    }
}
