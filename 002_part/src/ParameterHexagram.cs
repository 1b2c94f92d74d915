/*
 * Sums a team's player stats into totals, keeps eight of them in a static list per side, and draws
 * them as an eight-point shape through Hexagram.Create. Create instantiates the prefab under a
 * parent and calls the private Init. Init zeroes the totals, then adds base, character-specific
 * and study bonuses for every starter and bench player, and stores the list into my_params or
 * op_params. CreateHexagram later reads that static list for the chosen side, caps each value at
 * PARAM_MAX through SetParam, and builds the points. Because the lists are static, the last Init
 * for a side is what every instance draws for that side.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParameterHexagram : MonoBehaviour {

  public GameObject go_hexgram_root;
  /// <summary>
  /// Running totals for the team. Each Init replaces it with a fresh object, so repeated calls
  /// don't keep adding to the old sums.
  /// </summary>
  private LdbGame.PlayerParams param_current;
  private static int max_param;
  /// <summary>
  /// Upper cap that SetParam applies to every plotted value, and the value GetMax returns.
  /// </summary>
  private static int PARAM_MAX = 10989;

  /// <summary>
  /// Eight-value lists built by Init, one per side and shared by all instances. They stay null
  /// until Init has run for that side, and CreateHexagram iterates them through SetParam, so Init
  /// must come first.
  /// </summary>
  private static List<int> my_params;
  private static List<int> op_params;

	public static int MaxParam{
		get{ return max_param; }
	}

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {}

  /// <summary>
  /// Picks one of two sources: the current deck when showing my team outside a pre-game screen, or
  /// the LdbGame player arrays otherwise. Since the deck branch needs _is_my_team, the opponent
  /// always comes from LdbGame.
  /// </summary>
  private void Init(bool _is_my_team, bool _is_pre_game) {
    this.param_current = new LdbGame.PlayerParams();
    // ベース
    if (_is_my_team && !_is_pre_game) {
      // Starters come from the current deck's player_mng_id and the bench from
      // bench_info.player_mng_ids. Each id is looked up twice, once with true and once with false,
      // and both results are added to the totals.
      LdbDeck lDeck = LDBManager.Instance.GetTable<LdbDeck>();
      LdbDeck.Deck dekc = lDeck.GetCurDeck();
      foreach (long id in dekc.player_mng_id) {
        LdbGame.PlayerParams my_param = UI_get_comm_datas.get_my_player_param(id, true);
        this.param_current.shoot += my_param.shoot;
        this.param_current.dribble += my_param.dribble;
        this.param_current.pass += my_param.pass;
        this.param_current.tackle += my_param.tackle;
        this.param_current.passcut += my_param.passcut;
        this.param_current.saving += my_param.saving;
        this.param_current.highball += my_param.highball;
        this.param_current.pksave += my_param.pksave;
        this.param_current.feed += my_param.feed;
        this.param_current.response += my_param.response;
        this.param_current.stamina += my_param.stamina;
        this.param_current.power += my_param.power;
        this.param_current.speed += my_param.speed;
        this.param_current.offense += my_param.offense;
        this.param_current.defence += my_param.defence;

        // キャラ固有
        LdbGame.PlayerParams my_unique_param = UI_get_comm_datas.get_my_player_param(id, false);
        this.param_current.shoot += my_unique_param.shoot;
        this.param_current.dribble += my_unique_param.dribble;
        this.param_current.pass += my_unique_param.pass;
        this.param_current.tackle += my_unique_param.tackle;
        this.param_current.passcut += my_unique_param.passcut;
        this.param_current.saving += my_unique_param.saving;
        this.param_current.highball += my_unique_param.highball;
        this.param_current.pksave += my_unique_param.pksave;
        this.param_current.feed += my_unique_param.feed;
        this.param_current.response += my_unique_param.response;
        this.param_current.stamina += my_unique_param.stamina;
        this.param_current.power += my_unique_param.power;
        this.param_current.speed += my_unique_param.speed;
        this.param_current.offense += my_unique_param.offense;
        this.param_current.defence += my_unique_param.defence;

        // サークル
        LdbStudyAbroad.StudiedParam[] circle_info = UI_get_comm_datas.get_my_player_study_param(id);
        // A player with no study data gives null and adds nothing. In this branch each bonus is
        // added once, unscaled, unlike the LdbGame branch, which multiplies by a per-player rate.
        if(circle_info != null)
        {
          for(var i = 0; i < circle_info.Length; ++i)
          {
            this.param_current.shoot += circle_info[i].bonus.shoot_bonus;
            this.param_current.dribble += circle_info[i].bonus.dribble_bonus;
            this.param_current.pass += circle_info[i].bonus.pass_bonus;
            this.param_current.tackle += circle_info[i].bonus.tackle_bonus;
            this.param_current.passcut += circle_info[i].bonus.passcut_bonus;
            this.param_current.saving += circle_info[i].bonus.saving_bonus;
            this.param_current.highball += circle_info[i].bonus.highball_bonus;
            this.param_current.pksave += circle_info[i].bonus.pk_save_bonus;
            this.param_current.feed += circle_info[i].bonus.feed_bonus;
            this.param_current.response += circle_info[i].bonus.response_bonus;
            this.param_current.stamina += circle_info[i].bonus.stamina_bonus;
            this.param_current.power += circle_info[i].bonus.power_bonus;
            this.param_current.speed += circle_info[i].bonus.speed_bonus;
            this.param_current.offense += circle_info[i].bonus.offense_bonus;
            this.param_current.defence += circle_info[i].bonus.defence_bonus;
          }
        }
      }

      // Bench players are summed exactly like starters, so the totals cover starters and bench
      // together.
      foreach (long id in dekc.bench_info.player_mng_ids) {
        LdbGame.PlayerParams my_param = UI_get_comm_datas.get_my_player_param(id, true);
        this.param_current.shoot += my_param.shoot;
        this.param_current.dribble += my_param.dribble;
        this.param_current.pass += my_param.pass;
        this.param_current.tackle += my_param.tackle;
        this.param_current.passcut += my_param.passcut;
        this.param_current.saving += my_param.saving;
        this.param_current.highball += my_param.highball;
        this.param_current.pksave += my_param.pksave;
        this.param_current.feed += my_param.feed;
        this.param_current.response += my_param.response;
        this.param_current.stamina += my_param.stamina;
        this.param_current.power += my_param.power;
        this.param_current.speed += my_param.speed;
        this.param_current.offense += my_param.offense;
        this.param_current.defence += my_param.defence;
        // キャラ固有
        LdbGame.PlayerParams my_unique_param = UI_get_comm_datas.get_my_player_param(id, false);
        this.param_current.shoot += my_unique_param.shoot;
        this.param_current.dribble += my_unique_param.dribble;
        this.param_current.pass += my_unique_param.pass;
        this.param_current.tackle += my_unique_param.tackle;
        this.param_current.passcut += my_unique_param.passcut;
        this.param_current.saving += my_unique_param.saving;
        this.param_current.highball += my_unique_param.highball;
        this.param_current.pksave += my_unique_param.pksave;
        this.param_current.feed += my_unique_param.feed;
        this.param_current.response += my_unique_param.response;
        this.param_current.stamina += my_unique_param.stamina;
        this.param_current.power += my_unique_param.power;
        this.param_current.speed += my_unique_param.speed;
        this.param_current.offense += my_unique_param.offense;
        this.param_current.defence += my_unique_param.defence;
        
        // サークル
        LdbStudyAbroad.StudiedParam[] circle_info = UI_get_comm_datas.get_my_player_study_param(id);
        if(circle_info != null)
        {
          for(var i = 0; i < circle_info.Length; ++i)
          {
            this.param_current.shoot += circle_info[i].bonus.shoot_bonus;
            this.param_current.dribble += circle_info[i].bonus.dribble_bonus;
            this.param_current.pass += circle_info[i].bonus.pass_bonus;
            this.param_current.tackle += circle_info[i].bonus.tackle_bonus;
            this.param_current.passcut += circle_info[i].bonus.passcut_bonus;
            this.param_current.saving += circle_info[i].bonus.saving_bonus;
            this.param_current.highball += circle_info[i].bonus.highball_bonus;
            this.param_current.pksave += circle_info[i].bonus.pk_save_bonus;
            this.param_current.feed += circle_info[i].bonus.feed_bonus;
            this.param_current.response += circle_info[i].bonus.response_bonus;
            this.param_current.stamina += circle_info[i].bonus.stamina_bonus;
            this.param_current.power += circle_info[i].bonus.power_bonus;
            this.param_current.speed += circle_info[i].bonus.speed_bonus;
            this.param_current.offense += circle_info[i].bonus.offense_bonus;
            this.param_current.defence += circle_info[i].bonus.defence_bonus;
          }
        }
      }
    }
    else {
      // Reads my_players or op_players for the chosen side. Here base values come from
      // player.current and character-specific ones from player.bonus, instead of from a lookup by
      // id.
      LdbGame lGame = LDBManager.Instance.GetTable<LdbGame>();
      LdbGame.GamePlayer[] players = null;
      if (_is_my_team) {
        players = lGame.my_players;
      }
      else {
        players = lGame.op_players;
      }
      // ベース
      foreach (LdbGame.GamePlayer player in players) {
        this.param_current.shoot += player.current.shoot;
        this.param_current.dribble += player.current.dribble;
        this.param_current.pass += player.current.pass;
        this.param_current.tackle += player.current.tackle;
        this.param_current.passcut += player.current.passcut;
        this.param_current.saving += player.current.saving;
        this.param_current.highball += player.current.highball;
        this.param_current.pksave += player.current.pksave;
        this.param_current.feed += player.current.feed;
        this.param_current.response += player.current.response;
        this.param_current.stamina += player.current.stamina;
        this.param_current.power += player.current.power;
        this.param_current.speed += player.current.speed;
        this.param_current.offense += player.current.offense;
        this.param_current.defence += player.current.defence;

        // キャラ固有
        this.param_current.shoot += player.bonus.shoot;
        this.param_current.dribble += player.bonus.dribble;
        this.param_current.pass += player.bonus.pass;
        this.param_current.tackle += player.bonus.tackle;
        this.param_current.passcut += player.bonus.passcut;
        this.param_current.saving += player.bonus.saving;
        this.param_current.highball += player.bonus.highball;
        this.param_current.pksave += player.bonus.pksave;
        this.param_current.feed += player.bonus.feed;
        this.param_current.response += player.bonus.response;
        this.param_current.stamina += player.bonus.stamina;
        this.param_current.power += player.bonus.power;
        this.param_current.speed += player.bonus.speed;
        this.param_current.offense += player.bonus.offense;
        this.param_current.defence += player.bonus.defence;

        // サークル
        LdbStudyAbroad.StudiedParam[] circle_info = player.studied_param;
        if(circle_info != null)
        {
          // The rate is cast to int before use, so each bonus is multiplied by a whole number. For
          // example, a bonus of 3 with a rate of 2 adds 6, and a rate of 0 drops it. If the rate
          // has a fraction such as 1.5, the cast truncates it to 1.
          var _rate = (int)LdbGame.addStudiedRate(player.player_id);
          for(var i = 0; i < circle_info.Length; ++i)
          {
            this.param_current.shoot += circle_info[i].bonus.shoot_bonus * _rate;
            this.param_current.dribble += circle_info[i].bonus.dribble_bonus * _rate;
            this.param_current.pass += circle_info[i].bonus.pass_bonus * _rate;
            this.param_current.tackle += circle_info[i].bonus.tackle_bonus * _rate;
            this.param_current.passcut += circle_info[i].bonus.passcut_bonus * _rate;
            this.param_current.saving += circle_info[i].bonus.saving_bonus * _rate;
            this.param_current.highball += circle_info[i].bonus.highball_bonus * _rate;
            this.param_current.pksave += circle_info[i].bonus.pk_save_bonus * _rate;
            this.param_current.feed += circle_info[i].bonus.feed_bonus * _rate;
            this.param_current.response += circle_info[i].bonus.response_bonus * _rate;
            this.param_current.stamina += circle_info[i].bonus.stamina_bonus * _rate;
            this.param_current.power += circle_info[i].bonus.power_bonus * _rate;
            this.param_current.speed += circle_info[i].bonus.speed_bonus * _rate;
            this.param_current.offense += circle_info[i].bonus.offense_bonus * _rate;
            this.param_current.defence += circle_info[i].bonus.defence_bonus * _rate;
          }
        }
      }
      LdbGame.GamePlayer[] bench_players = null;
      if (_is_my_team) {
        bench_players = lGame.my_bench_players;
      }
      else {
        bench_players = lGame.op_bench_players;
      }
      // The bench may be null or empty for either side; then only starters count toward the
      // totals.
      if (null != bench_players && 0 < bench_players.Length) {
        foreach (LdbGame.GamePlayer player in bench_players) {
          this.param_current.shoot += player.current.shoot;
          this.param_current.dribble += player.current.dribble;
          this.param_current.pass += player.current.pass;
          this.param_current.tackle += player.current.tackle;
          this.param_current.passcut += player.current.passcut;
          this.param_current.saving += player.current.saving;
          this.param_current.highball += player.current.highball;
          this.param_current.pksave += player.current.pksave;
          this.param_current.feed += player.current.feed;
          this.param_current.response += player.current.response;
          this.param_current.stamina += player.current.stamina;
          this.param_current.power += player.current.power;
          this.param_current.speed += player.current.speed;
          this.param_current.offense += player.current.offense;
          this.param_current.defence += player.current.defence;
          // キャラ固有
          this.param_current.shoot += player.bonus.shoot;
          this.param_current.dribble += player.bonus.dribble;
          this.param_current.pass += player.bonus.pass;
          this.param_current.tackle += player.bonus.tackle;
          this.param_current.passcut += player.bonus.passcut;
          this.param_current.saving += player.bonus.saving;
          this.param_current.highball += player.bonus.highball;
          this.param_current.pksave += player.bonus.pksave;
          this.param_current.feed += player.bonus.feed;
          this.param_current.response += player.bonus.response;
          this.param_current.stamina += player.bonus.stamina;
          this.param_current.power += player.bonus.power;
          this.param_current.speed += player.bonus.speed;
          this.param_current.offense += player.bonus.offense;
          this.param_current.defence += player.bonus.defence;

          // サークル
          LdbStudyAbroad.StudiedParam[] circle_info = player.studied_param;
          if(circle_info != null)
          {
            var _rate = (int)LdbGame.addStudiedRate(player.player_id);
            for(var i = 0; i < circle_info.Length; ++i)
            {
              this.param_current.shoot += circle_info[i].bonus.shoot_bonus * _rate;
              this.param_current.dribble += circle_info[i].bonus.dribble_bonus * _rate;
              this.param_current.pass += circle_info[i].bonus.pass_bonus * _rate;
              this.param_current.tackle += circle_info[i].bonus.tackle_bonus * _rate;
              this.param_current.passcut += circle_info[i].bonus.passcut_bonus * _rate;
              this.param_current.saving += circle_info[i].bonus.saving_bonus * _rate;
              this.param_current.highball += circle_info[i].bonus.highball_bonus * _rate;
              this.param_current.pksave += circle_info[i].bonus.pk_save_bonus * _rate;
              this.param_current.feed += circle_info[i].bonus.feed_bonus * _rate;
              this.param_current.response += circle_info[i].bonus.response_bonus * _rate;
              this.param_current.stamina += circle_info[i].bonus.stamina_bonus * _rate;
              this.param_current.power += circle_info[i].bonus.power_bonus * _rate;
              this.param_current.speed += circle_info[i].bonus.speed_bonus * _rate;
              this.param_current.offense += circle_info[i].bonus.offense_bonus * _rate;
              this.param_current.defence += circle_info[i].bonus.defence_bonus * _rate;
            }
          }
        }
      }
  }
	{
	  // Only eight of the fifteen totals go into the list, in the fixed order shoot, dribble,
	  // pass, tackle, passcut, speed, power, stamina. CreateHexagram reads them by index 0 to 7,
	  // so this order decides which point each stat becomes.
	  List<int> l = new List<int>();
      l.Add(this.param_current.shoot);
      l.Add(this.param_current.dribble);
      l.Add(this.param_current.pass);
      l.Add(this.param_current.tackle);
      l.Add(this.param_current.passcut);
      l.Add(this.param_current.speed);
      l.Add(this.param_current.power);
      l.Add(this.param_current.stamina);
      // Stored in a static field, so the list outlives this component and is what CreateHexagram
      // on any instance uses for this side.
      if (_is_my_team) {
        my_params = l;
      }else{
        op_params = l;
      }
	}
  }

  // 基本ステータス
  public static GameObject Create(bool _is_my_team, GameObject _parent, Vector3 _pos, bool _is_pre_game = false) {
    // Adds the prefab from Resources as a child of _parent through NGUITools.AddChild, places it
    // at _pos and runs Init. Init is private, so callers reach it through this method.
    // _is_pre_game defaults to false, which makes my team use the deck.
    GameObject go = NGUITools.AddChild(_parent
                                       , Resources.Load("Prefabs/UI_Parts/ParameterHexagram/ParameterHexagram") as GameObject);
    // When go is null, nothing is positioned or initialised and null is returned. When the
    // component is missing, the object is returned with the totals unset.
    if (null != go) {
      go.transform.localPosition = _pos;
      ParameterHexagram param_hexagram = go.GetComponent<ParameterHexagram>();
      if (null != param_hexagram) {
        param_hexagram.Init(_is_my_team, _is_pre_game);
      }
    }
    return go;
  }

  /// <summary>
  /// Turns the capped values into eight points, each pairing a value with the same max as its y,
  /// and hands them to Hexagram.Create under go_hexgram_root at its local origin. Indexes 0 to 7
  /// are read directly, so the side's list must hold the eight entries Init writes.
  /// </summary>
  public void CreateHexagram(int max, bool _is_my_team) {
    List<Vector2> points = new List<Vector2>();

    List<int> from_list = new List<int>();
    if (_is_my_team) {
      from_list = ParameterHexagram.my_params;
    }else{
      from_list = ParameterHexagram.op_params;
    }

    // Works on a capped copy, so the static list itself keeps the uncapped totals.
    from_list = this.SetParam(from_list);
    points.Add(new Vector2(from_list[0], max));
    points.Add(new Vector2(from_list[1], max));
    points.Add(new Vector2(from_list[2], max));
    points.Add(new Vector2(from_list[3], max));
    points.Add(new Vector2(from_list[4], max));
    points.Add(new Vector2(from_list[5], max));
    points.Add(new Vector2(from_list[6], max));
    points.Add(new Vector2(from_list[7], max));
    
	// Passes red at half alpha as the colour.
	Hexagram.Create(points.ToArray(), 135, new Color(1, 0, 0, 0.5f) , -22.5f, go_hexgram_root, new Vector3(0f, 0f, 0f));
  }

  // 最大値の計算
  public static int GetMax(int _maxParam) {
    // Gives the same fixed cap SetParam uses, 10989, for any argument.
    return ParameterHexagram.PARAM_MAX;
  }

  /// <summary>
  /// Returns a new list, in the same order, with every value capped at PARAM_MAX. For example,
  /// 12000 becomes 10989, 10989 stays 10989, and 500 or a negative value passes through unchanged.
  /// The input list is not modified, and a null list throws when iterated.
  /// </summary>
  public List<int> SetParam(List<int> param_list)
  {
    List<int> list = new List<int>();
    var temp = 0;
    foreach(int i in param_list)
    {
      if(i >= ParameterHexagram.PARAM_MAX)
      {
        temp = ParameterHexagram.PARAM_MAX;
      }
      else
      {
        temp = i;
      }
      list.Add(temp);
    }
    return list;
  }
  
}
