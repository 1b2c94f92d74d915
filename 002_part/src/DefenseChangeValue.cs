/*
 * Shows a floating number that steps through the values in val_table, one every _stepTime seconds.
 * It then slides by target over _moveTime, reports the last value through the handler, and
 * destroys itself. StartValue only starts the coroutine, so the caller receives the result later,
 * and isGutsState is passed as false.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ディフェンスの増減値 (飛んでいく数字). 段階ごとの値 (アクション・コンボ・キーマン・チーム補正) を順に見せ、
/// ゲージの位置まで動いたら最後の値を知らせて消える
/// </summary>
public class DefenseChangeValue : MonoBehaviour
{
	public delegate void ChangeValueEventHandler(int side, float value, bool isBreak, bool isGutsState);

	public UILabel	_label;
	public Color[]	_attrColors		= { Color.white };					// 属性ごとの色
	public Color	_boostColor		= new Color(1f, 0.5f, 0f, 1f);		// チーム補正で増えたとき
	public Color	_dropColor		= new Color(0.3f, 0.6f, 1f, 1f);	// チーム補正で減ったとき
	public float	_stepTime		= 0.2f;
	public float	_moveTime		= 0.3f;

	public void StartValue(int side, int attr, int b_flag, float[] val_table, Vector3 target, bool isBreak, ChangeValueEventHandler handler)
	{
		if (null == _label) {
			_label = GetComponentInChildren<UILabel>();
		}
		StartCoroutine(Play(side, attr, b_flag, val_table, target, isBreak, handler));
	}

	private IEnumerator Play(int side, int attr, int b_flag, float[] val_table, Vector3 target, bool isBreak, ChangeValueEventHandler handler)
	{
		for (int i = 0; i < val_table.Length; i++) {
			if (null != _label) {
				_label.text = Mathf.RoundToInt(Mathf.Abs(val_table[i])).ToString();
				// Only the last step uses the boost or drop colour, chosen by the sign of b_flag.
				// Other steps use the attribute colour, and attr is clamped so an out-of-range
				// attribute takes the nearest entry.
				_label.color = (i == val_table.Length - 1 && b_flag != 0) ? (b_flag > 0 ? _boostColor : _dropColor) : _attrColors[Mathf.Clamp(attr, 0, _attrColors.Length - 1)];
			}
			yield return new WaitForSeconds(_stepTime);
		}
		// target はこの数字から見た位置
		Vector3 start = transform.localPosition;
		// target is scaled by this object's localScale before it is added: target (100,50,0) with
		// scale 0.5 ends (50,25,0) away.
		Vector3 end = start + Vector3.Scale(target, transform.localScale);
		for (float t = 0f; t < _moveTime; t += Time.deltaTime) {
			transform.localPosition = Vector3.Lerp(start, end, t / _moveTime);
			yield return null;
		}
		if (null != handler) {
			// The handler runs only after the move ends, so the receiver gets the value when the
			// number reaches the gauge.
			handler(side, val_table[val_table.Length - 1], isBreak, false);
		}
		Destroy(gameObject);
	}
}
