/*
 * Shows a medal total as one digit sprite per place, with comma sprites between groups of three,
 * and sums the medals given for selling skills. Start sets commaMax, builds the digit sprites and
 * then the comma sprites under MedalRoot, and then calls SetMedal(0), which needs both arrays.
 * Digit index 0 is the ones place at startPosition, and each higher place steps left.
 */
using UnityEngine;

public class SaleHeader : MonoBehaviour
{
	public GameObject SpriteNumberPrefab;
	public GameObject SpriteCommaPrefab;

	private UISprite[] spriteNumbers;
	private UISprite[] spriteMedalCommaArray;

	public string number_texture_prefix = "text_baikyaku-kakaku_num_";
	public int numberMax = 8;

	public float numberSpace = 30f;
	public float commaSpace = 25f;
	public int spriteDepth = 5;
	public float commaMedalPositionY = -50f;
	public float spriteZ = -1f;

	private int commaMax;

	public Vector3 startPosition = Vector3.zero;
	public GameObject MedalRoot;

	// Use this for initialization
	void Start()
	{
		// One comma before every third digit: numberMax 8 gives 2 commas, enough for 99,999,999.
		commaMax = (numberMax - 1) / 3;
		InitSpriteNumbers();
		InitSpriteCommas(); //カンマ配置
		SetMedal(0);
	}

	/// <summary>
	/// スプライトナンバーを初期化.
	/// </summary>
	private void InitSpriteNumbers()
	{
		if (numberMax <= 0)
		{
			return;
		}
		spriteNumbers = new UISprite[numberMax];

		// Running leftward offset. A place that starts a new group of three adds commaSpace*2
		// instead of numberSpace to leave a gap for the comma, so with 30 and 25 places 1 to 7 sit
		// at 30, 60, 110, 140, 170, 220 and 250.
		float plus = 0f;
		for (int i = 0; i < numberMax; i++)
		{
			bool isComa = (i != 0 && 0 == (i % 3));	// 3桁ごとにカンマ

			if (i > 0)
			{
				if (!isComa)
				{
					plus += numberSpace;
				}
				else
				{
					plus += commaSpace * 2;
				}
			}

			Vector3 pos = startPosition;
			pos.x -= plus;
			pos.z = spriteZ;
			GameObject obj = Object.Instantiate(SpriteNumberPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.parent = MedalRoot.transform;
			obj.transform.localPosition = pos;
			obj.layer = gameObject.layer;
			UISprite sp = obj.GetComponent<UISprite>();
			sp.depth = spriteDepth;
			sp.enabled = false;

			spriteNumbers[i] = sp;
		}
	}

	/// カンマ初期化
	public void InitSpriteCommas()
	{
		if (commaMax <= 0)
		{
			return;
		}

		spriteMedalCommaArray = new UISprite[commaMax];

		float plus = 0;
		for (int i = 0; i < commaMax; i++)
		{
			// With 30 and 25 the commas land at 85 and 195, inside the gaps between places 2 and 3
			// (60/110) and between places 5 and 6 (170/220).
			plus += numberSpace * 2 + commaSpace * (i + 1);
			Vector3 spPos = startPosition;
			spPos.y = commaMedalPositionY;
			spPos.x -= plus;
			spPos.z = spriteZ;
			GameObject obj = Object.Instantiate(SpriteCommaPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.parent = MedalRoot.transform;
			obj.transform.localPosition = spPos;
			obj.layer = gameObject.layer;
			UISprite sp = obj.GetComponent<UISprite>();
			sp.depth = spriteDepth;
			sp.enabled = true;

			spriteMedalCommaArray[i] = sp;
		}
	}

	/// <summary>
	/// メダルの数値を設定する
	/// </summary>
	public void SetMedal(int num)
	{
		// Place value of the top digit, divided by 10 on each pass. The % 10 drops anything above
		// numberMax places, so only 0 to 10^numberMax − 1 shows in full.
		int nn = (int)Mathf.Pow(10f, (float)(numberMax - 1));
		bool first = false;
		for (int j = 0; j < commaMax; j++)
		{
			spriteMedalCommaArray[j].enabled = false;
		}
		for (int i = numberMax - 1; i >= 0; i--)
		{
			// For 1234 with numberMax 8, places 7 to 4 give 0 and stay hidden, and place 3 gives 1
			// and sets first, so 1,234 is shown.
			int ctx = num / (int)nn % 10;
			if (ctx > 0)
			{
				first = true;
			}
			if (i == 0)
			{	//最後の桁は0でも表示
				first = true;
			}
			if (first)	// 最大値の桁以下は表示
			{
				spriteNumbers[i].spriteName = number_texture_prefix + ctx;
				spriteNumbers[i].enabled = true;
				spriteNumbers[i].MakePixelPerfect();	// ドット絵スプライトのスケール調整
				spriteNumbers[i].Update();

				// カンマ表示
				int amari = i % 3;
				bool isComa = (i != 0 && 0 == (amari));	// 3桁ごとにカンマ
				if (isComa)
				{
					// Place 3 maps to comma 0 and place 6 to comma 1, which is the order
					// InitSpriteCommas lays them out in.
					int index = (i / 3) - 1;
					spriteMedalCommaArray[index].enabled = true;
					spriteMedalCommaArray[index].MakePixelPerfect();	// ドット絵スプライトのスケール調整
					spriteMedalCommaArray[index].Update();
				}
			}
			else	// 最大値の桁以上は非表示
			{
				if (spriteNumbers != null)
				{
					spriteNumbers[i].enabled = false;
				}
			}
			nn /= 10;
		}

	}

	/// <summary>
	/// スキルの売却した際にもらえるメダル類を計算する.
	/// </summary>
	/// <returns>The sale medal price.</returns>
	/// <param name="ids">Identifiers.</param>
	public int CalculateSaleMedalPrice(int[] ids)
	{
		int medal = 0;

		if (ids == null)
		{
			return 0;
		}
		if (ids.Length <= 0)
		{
			return 0;
		}
		int sumMedal = 0;

		// Each id is looked up and added, so a repeated id counts every time; the displayed
		// sprites are not touched.
		var table = LDBManager.Instance.GetComponent<LdbTacticalSkill>();
		foreach (int skill in ids) {
						sumMedal += table.GetSkillChangeMedal(skill);
				}

		medal = sumMedal;

		return medal;
	}
}
