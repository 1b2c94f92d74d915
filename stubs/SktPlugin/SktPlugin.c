/* Plain stand-in for the native match engine SktPlugin: it keeps what the game sets (teams, players, tactics,
   substitutions, parameters) and gives it back, and runs a match clock through first half, half time, second half
   and the end. No football is simulated: nobody moves, no goal is scored. Built by Stubs.csproj with gcc. */
#include <stdint.h>
#include <string.h>

#define NP 18                      /* players per team: 11 regulars (0..10) and the bench (11..) */
#define NS 8                       /* team skill / boost slots */
#define HALF_TICKS (45 * 60 * 30)  /* the clock counts 30 ticks a second; a half is 45 minutes */
#define STEP_TICKS 45              /* each Execute moves the clock 1.5 s, so a half is 1800 Executes */

enum { FIRST_HALF = 0, SECOND_HALF = 1 };                 /* LANTEBEX.MATCH_PHASE */
enum { OOP_NONE = -1, OOP_MATCHSTART = 0, OOP_TIMEUP = 1 }; /* LANTEBEX_OUTOFPLAY_ID */
enum { RS_KICKOFF = 0, RS_MATCHEND = 6 };                 /* LANTEBEX_RESTART_ID */
enum { ST_FEAR = 1 << 3, ST_DFBROKEN = 1 << 7 };          /* special state bits (MatchPlayerStatus.Status) */

typedef struct { float x, y, z; } Vec3;
typedef struct { float x, y; } Vec2;
typedef struct { uint16_t v[15]; } Param;                 /* PLAYER_DATA_PARAM */
typedef struct { uint8_t v[11]; } Posilev;                /* PLAYER_DATA_POSILEV */
typedef struct { uint8_t v[12]; } Isiki;                  /* ISIKI */
typedef struct { int phase, round, omoura; float time; } MatchClock;
typedef struct { int mode, step, a_id, file, flip; Vec3 pos; float rot, frame; int mot_id, mot_flip; } CtrlMode;
typedef struct {
	int teamOwner1, teamOwner2, teamOperatorID1, teamOperatorID2, phase; float time;
	int frame_count, startFrameCount, event_num, speed, matchState, outofplayID, restartID, offenseSide;
	uint16_t updateParamCount, outOfPlayCount;
	int state, historyStep; float histTime; int MatchContext_step, playsetID, dummy[4];
} MatchInfo;
typedef struct { int teamOwner, teamOperator, coachIndicationType, teamSkillDeckType, teamSkillDeckLevel; } TeamInfo;
typedef struct { uint8_t param[15], parambase[15]; float hp; } PlayerInfo;
typedef struct { float clock_time; int team_side, eventID, scorer, assist, scorer_goals_today, isLoopShoot, isFreeKick; } MatchEvent;
typedef struct { int minute, ha, type, goal, assist, loopshoot, freekick; } Matreshis;
typedef struct {
	int state, playHandle, historyStep, histSourceID; float frame, histTime, prevFrame, prevHistTime;
	uint8_t justStarted, justEnded, histTimeEnd; float stuckForceEndAdd;
} HistoryPlayInfo;
typedef struct { int head[8]; int restartFlag, forceWinSideIfEven; int state[8]; HistoryPlayInfo hpi[8]; } HistoryInfo;

typedef struct {
	Param param; Posilev posilev; Isiki isiki; Vec2 grid;
	int base_pos, style, attribute, kiki, nation, cond, cond_excess, fear_on, avoid_hp, avoid_down, avoid_up;
	int skill[4], skill_lv[4], in_pitch, in_time, out_time;
	float hp, foul, fear_time;
} Player;
typedef struct {
	Player pl[NP];
	int formation, tactics, attribute, role[8], skill[NS], skill_param[NS], boost[NS][2];
	int goals, combo, df_break;
	float df_value, df_max;
} Team;

static struct {
	Team team[2];
	int phase, ticks, steps, out_of_play, oop_id, restart_id, offense, best[2], weather;
	int shoot_enabled, shoot_pressed, press_pressed;
	void *log;
} S;

static Team *tm(int s) { static Team none; if (s < 0 || s > 1) { memset(&none, 0, sizeof none); return &none; } return &S.team[s]; }
static Player *pl(int s, int i) { static Player none; if (s < 0 || s > 1 || i < 0 || i >= NP) { memset(&none, 0, sizeof none); return &none; } return &S.team[s].pl[i]; }
static int minute(void) { return (S.phase == SECOND_HALF ? 45 : 0) + S.ticks / 1800; }

/* ---- life cycle and the match clock ---- */
void Plugin_InitializeTactics(void) { S.team[0].tactics = S.team[1].tactics = -1; }
void Plugin_InitializeMatch(void)
{
	S.phase = FIRST_HALF; S.ticks = S.steps = S.out_of_play = 0;
	S.oop_id = OOP_MATCHSTART; S.restart_id = RS_KICKOFF; S.offense = 0; S.best[0] = S.best[1] = 0;
	for (int s = 0; s < 2; s++) {
		Team *t = &S.team[s];
		t->goals = t->combo = t->df_break = 0;
		for (int i = 0; i < NP; i++) { t->pl[i].in_pitch = i < 11; t->pl[i].in_time = i < 11 ? 0 : -1; t->pl[i].out_time = -1; t->pl[i].hp = 1.0f; }
	}
}
void Plugin_Initialize(void) { memset(&S, 0, sizeof S); Plugin_InitializeTactics(); Plugin_InitializeMatch(); }
void Plugin_Finalize(void) { Plugin_Initialize(); }
__attribute__((constructor)) static void on_load(void) { Plugin_Initialize(); }

/* 0 while play goes on; 1 when play stops (time up at the end of each half) until Restart; after full time always 1. */
int Plugin_Execute(void)
{
	if (S.out_of_play) return 1;
	S.steps++;
	for (int s = 0; s < 2; s++)
		for (int i = 0; i < NP; i++) if (S.team[s].pl[i].fear_time > 0) S.team[s].pl[i].fear_time -= 0.05f;
	S.ticks += STEP_TICKS;
	if (S.ticks < HALF_TICKS) return 0;
	S.ticks = HALF_TICKS; S.out_of_play = 1; S.oop_id = OOP_TIMEUP;
	S.restart_id = S.phase == FIRST_HALF ? RS_KICKOFF : RS_MATCHEND;
	return 1;
}
/* After the first half's time up the second half kicks off (away side); after full time the match stays ended. */
void Plugin_Restart(void)
{
	if (!S.out_of_play || S.restart_id == RS_MATCHEND) return;
	if (S.oop_id == OOP_TIMEUP && S.phase == FIRST_HALF) { S.phase = SECOND_HALF; S.ticks = 0; S.offense = 1; }
	S.out_of_play = 0; S.oop_id = OOP_NONE;
}
void Plugin_GetMatchResult(void)
{
	for (int s = 0; s < 2; s++) S.best[s] = 0; /* every player rates the same, so the first is best */
}
int Plugin_GetPhase(void) { return S.phase; }
MatchClock Plugin_GetMatchClock(void) { MatchClock c = { S.phase, 0, 0, (float)S.ticks }; return c; }
int Plugin_GetOutOfPlayID(void) { return S.oop_id; }
int Plugin_GetRestartID(void) { return S.restart_id; }
int Plugin_GetRestartSide(void) { return S.offense; }
int Plugin_GetOffenseSide(void) { return S.offense; }
int Plugin_GetTeamGoal(int s) { return tm(s)->goals; }
void Plugin_GetOutOfPlayPlayer(int *ridx, int *goals, int *assist_ridx, int *assist_num) { *ridx = 0; *goals = 0; *assist_ridx = -1; *assist_num = 0; }
MatchInfo Plugin_GetMatchInfo(void)
{
	MatchInfo m; memset(&m, 0, sizeof m);
	m.phase = S.phase; m.time = minute() + (S.ticks % 1800) / 1800.0f; m.frame_count = S.steps; m.speed = 1;
	m.outofplayID = S.oop_id; m.restartID = S.restart_id; m.offenseSide = S.offense;
	return m;
}
void Plugin_SetWeather(int weather) { S.weather = weather; }
void Plugin_SetDebugLog(void *fn) { S.log = fn; }

/* ---- positions and motions: everyone stands on the grid the game set; the ball stays on the centre spot ---- */
Vec3 Plugin_GetBallPosition(void) { Vec3 v = { 0, 0, 0 }; return v; }
Vec3 Plugin_GetPlayerPosition(int s, int i)
{
	Player *p = pl(s, i); float f = ((s == 0) == (S.phase == FIRST_HALF)) ? 1.0f : -1.0f;
	Vec3 v = { p->grid.x * f, 0, p->grid.y * f }; return v;
}
float Plugin_GetPlayerOrientation(int s, int i) { (void)i; return ((s == 0) == (S.phase == FIRST_HALF)) ? 0.0f : 3.14159265f; }
void Plugin_GetPlayerMotion(int s, int i, int *motion_id, float *frame, int *flip) { (void)s; (void)i; *motion_id = 0; *frame = 0; *flip = 0; }
int Plugin_IsInPitch(int s, int i) { return pl(s, i)->in_pitch; }
CtrlMode Plugin_GetPlayerControlMode(int s, int i) { CtrlMode c; (void)s; (void)i; memset(&c, 0, sizeof c); c.file = -1; return c; }
CtrlMode Plugin_GetBallControlMode(void) { CtrlMode c; memset(&c, 0, sizeof c); c.file = -1; return c; }
void Plugin_GetPassPosition(Vec3 *start, Vec3 *end) { memset(start, 0, sizeof *start); memset(end, 0, sizeof *end); }
void Plugin_GetPrevPassPosition(Vec3 *start, Vec3 *end) { Plugin_GetPassPosition(start, end); }
int Plugin_GetBallCharge(void) { return 0; }

/* ---- plays, events and history: none happen ---- */
int Plugin_GetSceneEventTypeNow(int *actor_type, int *side, int *ridx, int *lastside, int *lastridx)
{ *actor_type = 0; *side = -1; *ridx = -1; *lastside = -1; *lastridx = -1; return -1; }
int Plugin_GetAimCategory(void) { return -1; }
int Plugin_GetPrevAimCategory(void) { return -1; }
int Plugin_GetLastKickType(void) { return 0; }
int Plugin_GetShootPlayer(int *side, int *ridx) { *side = -1; *ridx = -1; return 0; }
int Plugin_GetDefensePlayer(int *side, int *ridx) { *side = -1; *ridx = -1; return 0; }
int Plugin_GetMatchEventNum(void) { return 0; }
MatchEvent Plugin_GetMatchEvent(int index) { MatchEvent e; (void)index; memset(&e, 0, sizeof e); return e; }
Matreshis Plugin_GetMatchHistory(int index) { Matreshis h; (void)index; memset(&h, 0, sizeof h); return h; }
int Plugin_GetHistoryPlayInfoNum(void) { return 0; }
int Plugin_GetPlayAimCategory(int index, int *side, int *ridx, int *sub_side, int *sub_ridx)
{ (void)index; *side = *ridx = *sub_side = *sub_ridx = -1; return -1; }
int Plugin_GetPlayAimCategoryReady(int *side, int *ridx, int *sub_side, int *sub_ridx) { return Plugin_GetPlayAimCategory(0, side, ridx, sub_side, sub_ridx); }
void Plugin_GetHistoryPlayInfo(int index, int *side, int *ridx, int *sub_side, int *sub_ridx, int *state, int *aim)
{ Plugin_GetPlayAimCategory(index, side, ridx, sub_side, sub_ridx); *state = 0; *aim = -1; }
HistoryInfo Plugin_GetHistoryInfo(void) { HistoryInfo h; memset(&h, 0, sizeof h); h.head[2] = S.steps; return h; }
int Plugin_CancelHistoryPlayInfo(void) { return 0; }
int Plugin_MatchPlayerSkill(void *data) { (void)data; return 0; }
int Plugin_GetPlayerSkill(int *side, int *ridx, int *skill_id, Vec3 *pos) { *side = -1; *ridx = -1; *skill_id = 0; memset(pos, 0, sizeof *pos); return 0; }
int Plugin_GetPlayerSkillHoldEffectNum(int skill_id) { (void)skill_id; return 0; }
void Plugin_GetSkillEffect(int skill_id, int effect_index, int *condition, int *target, int *effect_side, int *effect, int *val)
{ (void)skill_id; (void)effect_index; *condition = *target = *effect_side = *effect = *val = 0; }
float Plugin_GetPlayerEvalPoint(int s, int i) { (void)s; (void)i; return 6.0f; }
int Plugin_GetPlayerInTime(int s, int i) { return pl(s, i)->in_time; }
int Plugin_GetPlayerOutTime(int s, int i) { return pl(s, i)->out_time; }
int Plugin_GetBestPlayer(int s) { return (s == 0 || s == 1) ? S.best[s] : 0; }

/* ---- team: buttons, skills, defence gauge, combo, tactics, roles ---- */
void Plugin_EnableShootButton(int enable) { S.shoot_enabled = enable; }
void Plugin_SetShootButton(int on) { S.shoot_pressed = on; }
int Plugin_GetShootButton(void) { return S.shoot_pressed; }
void PluginTeam_SetShootButton(int on) { S.shoot_pressed = on; }
void PluginTeam_SetPressButton(int on) { S.press_pressed = on; }
int Plugin_SetTeamSkill(int s, int slot, int skill_id, int param)
{ if (s < 0 || s > 1 || slot < 0 || slot >= NS) return 0; S.team[s].skill[slot] = skill_id; S.team[s].skill_param[slot] = param; return 1; }
int Plugin_ExecTeamSkill(int s, int slot, int param) { (void)param; return s >= 0 && s <= 1 && slot >= 0 && slot < NS && S.team[s].skill[slot] != 0; }
void Plugin_ResetTeamSkill(int s, int slot) { if (slot >= 0 && slot < NS) { tm(s)->skill[slot] = 0; tm(s)->skill_param[slot] = 0; } }
void Plugin_ResetTeamSkillAll(int s) { for (int k = 0; k < NS; k++) Plugin_ResetTeamSkill(s, k); }
TeamInfo Plugin_GetTeamInfo(int s) { TeamInfo t; memset(&t, 0, sizeof t); t.coachIndicationType = tm(s)->tactics; return t; }
float Plugin_GetDefenseValue(int s) { return tm(s)->df_value; }
float Plugin_GetDefenseValueMax(int s) { return tm(s)->df_max; }
void Plugin_SetDefenseValue(int s, float v) { tm(s)->df_value = v; }
int Plugin_GetDefenseChangeValue(int s, int *ridx, float *value, int *id, float *time, float *value_act, float *value_combo, int *skill, int *stock_guts)
{ (void)s; (void)ridx; (void)value; (void)id; (void)time; (void)value_act; (void)value_combo; (void)skill; (void)stock_guts; return 0; }
int Plugin_GetComboCount(int s) { return tm(s)->combo; }
void Plugin_IncComboCount(int s) { tm(s)->combo++; }
void Plugin_ClearComboCount(int s) { tm(s)->combo = 0; }
void Plugin_SetSubstitution(int s, int ridx, int flag, int bidx)
{
	Player *out = pl(s, ridx), *in = pl(s, bidx);
	out->in_pitch = !flag; in->in_pitch = flag;
	if (flag) { out->out_time = minute(); in->in_time = minute(); }
}
void PluginTeam_InitializeTeamParameter(int s, int formation) { Team *t = tm(s); t->formation = formation; t->tactics = -1; t->df_value = t->df_max = 0; t->combo = 0; }
void PluginTeam_ResetDefenseValue(int s) { tm(s)->df_value = tm(s)->df_max; }
void PluginTeam_SetDefenseValueMax(int s, int max) { tm(s)->df_max = (float)max; }
void PluginTeam_SetTactics(int s, int tactics) { tm(s)->tactics = tactics; }
void PluginTeam_SetAttribute(int s, int attribute) { tm(s)->attribute = attribute; }
void PluginTeam_SetRole(int s, int captain, int keyman, int pk, int ck_l, int ck_r, int fk_d, int fk_i, int gk)
{ int r[8] = { captain, keyman, pk, ck_l, ck_r, fk_d, fk_i, gk }; memcpy(tm(s)->role, r, sizeof r); }
void PluginTeam_SetBoost(int s, int slot, int status, int val) { if (slot >= 0 && slot < NS) { tm(s)->boost[slot][0] = status; tm(s)->boost[slot][1] = val; } }
void PluginTeam_ClearBoost(int s, int slot) { PluginTeam_SetBoost(s, slot, 0, 0); }
int PluginTeam_GetIsGutsState(int s) { (void)s; return 0; }

/* ---- player: parameters, position, style, habits, skills ---- */
void *Plugin_GetPlayerParam(int s, int i) { return &pl(s, i)->param; }
PlayerInfo Plugin_GetPlayerInfo(int s, int i)
{
	Player *p = pl(s, i); PlayerInfo r;
	for (int k = 0; k < 15; k++) r.param[k] = r.parambase[k] = (uint8_t)p->param.v[k];
	r.hp = p->hp; return r;
}
void PluginPlayer_SetPlayerParameterAll(int s, int i, Param param) { pl(s, i)->param = param; }
void PluginPlayer_SetPlayerParameter(int s, int i, int index, int32_t value) { if (index >= 0 && index < 15) pl(s, i)->param.v[index] = (uint16_t)value; }
void PluginPlayer_GetPlayerCorrectParameter(int s, int i, Param *param) { *param = pl(s, i)->param; }
void PluginPlayer_GetPlayerBaseParameter(int s, int i, Param *param) { *param = pl(s, i)->param; }
void PluginPlayer_SetPlayerParameterOffense(int s, int i, int val) { pl(s, i)->param.v[13] = (uint16_t)val; }
void PluginPlayer_SetPlayerParameterDefense(int s, int i, int val) { pl(s, i)->param.v[14] = (uint16_t)val; }
int PluginPlayer_GetPlayerParameterDefense(int s, int i) { return pl(s, i)->param.v[14]; }
void PluginPlayer_SetPlayerPosilev(int s, int i, Posilev param) { pl(s, i)->posilev = param; }
void PluginPlayer_GetPlayerPosilev(int s, int i, Posilev *param) { *param = pl(s, i)->posilev; }
void PluginPlayer_SetBasePosition(int s, int i, int pos) { pl(s, i)->base_pos = pos; }
int PluginPlayer_GetBasePosition(int s, int i) { return pl(s, i)->base_pos; }
int PluginPlayer_GetPosition(int s, int i) { static const int detail[4] = { 0, 3, 7, 10 }; int b = pl(s, i)->base_pos; return (b >= 0 && b < 4) ? detail[b] : 0; }
void PluginPlayer_SetPlayStyle(int s, int i, int style) { pl(s, i)->style = style; }
int PluginPlayer_GetPlayStyle(int s, int i) { return pl(s, i)->style; }
void PluginPlayer_SetIsiki(int s, int i) { (void)s; (void)i; } /* the engine would derive the habits itself; they stay as they are */
void PluginPlayer_GetIsiki(int s, int i, Isiki *isiki) { *isiki = pl(s, i)->isiki; }
void PluginPlayer_SetAttribute(int s, int i, int attribute) { pl(s, i)->attribute = attribute; }
int PluginPlayer_GetAttribute(int s, int i) { return pl(s, i)->attribute; }
void PluginPlayer_SetFieldGrid(int s, int i, float x, float y) { pl(s, i)->grid.x = x; pl(s, i)->grid.y = y; }
Vec2 PluginPlayer_GetFieldGrid(int s, int i) { return pl(s, i)->grid; }
void PluginPlayer_SetKiki(int s, int i, int kiki) { pl(s, i)->kiki = kiki; }
void PluginPlayer_SetNation(int s, int i, int nation) { pl(s, i)->nation = nation; }
void PluginPlayer_SetSkill(int s, int i, int slot, int skill_id, int level) { if (slot >= 0 && slot < 4) { pl(s, i)->skill[slot] = skill_id; pl(s, i)->skill_lv[slot] = level; } }

/* ---- player: special states, condition, stamina ---- */
int PluginPlayer_GetSpecialStateFlag(int s, int i)
{ Player *p = pl(s, i); return (p->fear_on && p->fear_time > 0 ? ST_FEAR : 0) | (tm(s)->df_break ? ST_DFBROKEN : 0); }
void PluginPlayer_GetSpecialStateFlagSplitBySkill(int s, int i, int *by_skill, int *flags) { *by_skill = 0; *flags = PluginPlayer_GetSpecialStateFlag(s, i); }
void PluginPlayer_SetSpecialStateDefenseBreak(int s) { tm(s)->df_break = 1; }
void PluginPlayer_ClearSpecialStateDefenseBreak(int s) { tm(s)->df_break = 0; }
void PluginPlayer_SetSpecialStateFear(int s, int i, float time) { pl(s, i)->fear_on = 1; pl(s, i)->fear_time = time; }
void PluginPlayer_ClearSpecialStateFear(int s, int i) { pl(s, i)->fear_on = 0; pl(s, i)->fear_time = 0; }
int PluginPlayer_IsSpecialStateFearActive(int s, int i) { return pl(s, i)->fear_on && pl(s, i)->fear_time > 0; }
int PluginPlayer_GetCondition(int s, int i) { return pl(s, i)->cond; }
void PluginPlayer_SetCondition(int s, int i, int condition) { pl(s, i)->cond = condition; }
/* updown > 0 is better (towards VERYGOOD = 0), < 0 worse (towards VERYBAD = 4) */
void PluginPlayer_AddCondition(int s, int i, int updown, int excess)
{ Player *p = pl(s, i); int c = p->cond - updown; p->cond = c < 0 ? 0 : c > 4 ? 4 : c; p->cond_excess = excess; }
void PluginPlayer_CancelCondition(int s, int i, int updown) { PluginPlayer_AddCondition(s, i, -updown, 0); }
int PluginPlayer_GetConditionExcess(int s, int i) { return pl(s, i)->cond_excess; }
float PluginPlayer_GetHpRate(int s, int i) { return pl(s, i)->hp; }
void PluginPlayer_AddHpRate(int s, int i, float rate) { Player *p = pl(s, i); float h = p->hp + rate; p->hp = h < 0 ? 0 : h > 1 ? 1 : h; }
void PluginPlayer_AvoidHpChange(int s, int i, int type) { pl(s, i)->avoid_hp = type; }
int PluginPlayer_GetAvoidHpChange(int s, int i) { return pl(s, i)->avoid_hp; }
void PluginPlayer_SetFoulFreq(int s, int i, float val) { pl(s, i)->foul = val; }
float PluginPlayer_GetFoulFreq(int s, int i) { return pl(s, i)->foul; }
void PluginPlayer_SetAvoidConditionDown(int s, int i, int b) { pl(s, i)->avoid_down = b; }
int PluginPlayer_GetAvoidConditionDown(int s, int i) { return pl(s, i)->avoid_down; }
void PluginPlayer_SetAvoidConditionUp(int s, int i, int b) { pl(s, i)->avoid_up = b; }
int PluginPlayer_GetAvoidConditionUp(int s, int i) { return pl(s, i)->avoid_up; }
void PluginPlayer_GetSkillTypeProbGeneralDynamicCorrect(int s, int i, int *up, int *down) { (void)s; (void)i; *up = 0; *down = 0; }

/* ---- corrections and invalidations that only the engine's own play would read: taken and dropped ---- */
void PluginPlayer_SetSkillInvalidateFlag(int s, int i, int flags) { (void)s; (void)i; (void)flags; }
void PluginPlayer_SetSkillEffectInvalidateFlag(int s, int i, int flags) { (void)s; (void)i; (void)flags; }
void PluginPlayer_SetStatusCorrect(int s, int i, int correct_id, int status, int value) { (void)s; (void)i; (void)correct_id; (void)status; (void)value; }
void PluginPlayer_ClearStatusCorrect(int s, int i, int correct_id) { (void)s; (void)i; (void)correct_id; }
void PluginPlayer_SetPersonalParamCorrect(int s, int i, int correct_id, int shoot, int pass, int dribble, int longshoot, int longpass,
	int kirikomi, int keep, int offence, int defence, int delay, int tobidasi, int goal_no_kyuukaku)
{ (void)s; (void)i; (void)correct_id; (void)shoot; (void)pass; (void)dribble; (void)longshoot; (void)longpass;
  (void)kirikomi; (void)keep; (void)offence; (void)defence; (void)delay; (void)tobidasi; (void)goal_no_kyuukaku; }
void PluginPlayer_ClearPersonalParamCorrect(int s, int i, int correct_id) { (void)s; (void)i; (void)correct_id; }
void PluginPlayer_SetSkillTypeProbCorrect(int s, int i, int type, int prob) { (void)s; (void)i; (void)type; (void)prob; }
void PluginPlayer_ClearSkillTypeProbCorrect(int s, int i) { (void)s; (void)i; }
void PluginPlayer_AddSkillTypeProbCorrect(int s, int i, int type, int prob) { (void)s; (void)i; (void)type; (void)prob; }
void PluginPlayer_SetSkillTypeProbDynamicCorrect(int s, int i, int type, float prob) { (void)s; (void)i; (void)type; (void)prob; }
void PluginPlayer_ClearSkillTypeProbDynamicCorrect(int s, int i, int type) { (void)s; (void)i; (void)type; }
void PluginPlayer_SetAvoidSpecialState(int state, int s, int i, int b) { (void)state; (void)s; (void)i; (void)b; }
void PluginPlayer_SetAvoidHpDown(int s, int i, float rate) { (void)s; (void)i; (void)rate; } /* stamina drain rates: no drain here */
void PluginPlayer_SetDecHpRate(int s, int i, float rate) { (void)s; (void)i; (void)rate; }
