using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Store purchases not yet confirmed by the server, kept in SQLite until the server has taken them, and the
/// campaign bonuses of the last confirmation.
/// </summary>
public class LdbPayment : LDBTableBase
{
	private const int STORE_GOOGLE = 1;
	private const int STORE_AMAZON = 2;

	private string query_column = "id INTEGER PRIMARY KEY AUTOINCREMENT,store INTEGER,product_id TEXT,receipt TEXT,sign TEXT";

	/// <summary>
	/// A bonus given for buying at least money (yen) of golden balls between start_time and end_time;
	/// money -1 means no campaign.
	/// </summary>
	public class CAMPAIGN_ITEM_INFO
	{
		public int money = -1;
		public DateTime start_time;
		public DateTime end_time;
		public LdbUser.BonusData[] items = new LdbUser.BonusData[0];
	}

	/// <summary>
	/// Sends one purchase: store (1 Google, 2 Amazon), product id, receipt (Google's purchase JSON or Amazon's
	/// receipt id) and sign (Google's signature or the Amazon user id).
	/// </summary>
	public class NwCmdPayment : NwCmdBase
	{
		public void ExecCmd(int store, string product_id, string receipt, string sign)
		{
			Init();
			SetIntParam("store", store);
			SetStrParam("product_id", product_id);
			SetStrParam("receipt", receipt);
			SetStrParam("sign", sign);
			// PurchaseManager keeps the shop addition of the purchase for this step
			LdbKeyValue kv = LDBManager.Instance.GetTable<LdbKeyValue>();
			string addition_id = kv.SelectValue("payment_addition_id_key");
			if (addition_id != kv.NO_VALUE) SetStrParam("addition_id", addition_id);
			Exec();
		}

		protected override int MakeData(JsonData data)
		{
			LDBManager.Instance.GetTable<LdbPayment>().ResponsePayment(data["data"]);
			return 0;
		}
	}

	private class Record
	{
		public int id;
		public int store;
		public string product_id;
		public string receipt;
		public string sign;
	}

	public Action onPaymentFinish;
	public Action<bool> onRecoveryFinish;
	public CAMPAIGN_ITEM_INFO[] campaign_item_infos = new CAMPAIGN_ITEM_INFO[0];

	public override void Initialize()
	{
		table_name = "payment";
		MakeColumns(query_column);
	}

	public override void CreateTable(SQLiteDB _db)
	{
		CreateTableQuery(_db, query_column);
	}

	/// <summary>
	/// Keeps a Google Play purchase and sends it; onPaymentFinish is called once the server has taken it.
	/// </summary>
	public void Start_android(string product_id, string original_json, string signature)
	{
		StartCoroutine(_send(new List<Record> { Insert(STORE_GOOGLE, product_id, original_json, signature) }, false));
	}

	/// <summary>
	/// Keeps an Amazon purchase and sends it; onPaymentFinish is called once the server has taken it.
	/// </summary>
	public void Start_amazon(string product_id, string user_id, string receipt)
	{
		StartCoroutine(_send(new List<Record> { Insert(STORE_AMAZON, product_id, receipt, user_id) }, false));
	}

	/// <summary>
	/// True when a purchase is kept that the server has not taken yet.
	/// </summary>
	public bool HasRecord()
	{
		return 0 < Select().Count;
	}

	/// <summary>
	/// Sends every kept purchase; onRecoveryFinish(is_error) is called at the end.
	/// </summary>
	public void Recovery()
	{
		StartCoroutine(_send(Select(), true));
	}

	IEnumerator _send(List<Record> records, bool is_recovery)
	{
		bool is_error = false;
		foreach (Record r in records) {
			NwCmdPayment nc = NetworkManager.Instance.GetCmd<NwCmdPayment>();
			nc.ExecCmd(r.store, r.product_id, r.receipt, r.sign);
			while (!nc.IsFinished()) {
				yield return null;
			}
			if (nc.IsError()) {
				is_error = true;
				break;
			}
			Delete(r.id);
		}
		if (is_recovery) {
			Action<bool> on_finished = onRecoveryFinish;
			onRecoveryFinish = null;
			if (on_finished != null) {
				on_finished(is_error);
			}
		} else if (!is_error && onPaymentFinish != null) {
			onPaymentFinish();
		}
	}

	/// <summary>
	/// The server's answer: "00" the golden balls after the purchase (a guessed key), the user's pass state (as LdbUser.UpdatePayment
	/// reads it) and "01" the campaign bonuses ("00" money, "01" start, "02" end, "03" items ("00" type, "01" param,
	/// "02" name, "03" num)).
	/// </summary>
	public void ResponsePayment(JsonData j)
	{
		LDBManager.Instance.GetTable<LdbUser>().SetGoldenBall((int)j["00"]);
		LDBManager.Instance.GetTable<LdbUser>().UpdatePayment(j);
		campaign_item_infos = new CAMPAIGN_ITEM_INFO[j["01"].Count];
		for (int i = 0; i < campaign_item_infos.Length; i++) {
			JsonData c = j["01"][string.Format("{0:D2}", i)];
			CAMPAIGN_ITEM_INFO info = new CAMPAIGN_ITEM_INFO();
			info.money = (int)c["00"];
			if (info.money != -1) {
				info.start_time = DateTime.Parse(c["01"].ToString());
				info.end_time = DateTime.Parse(c["02"].ToString());
				info.items = new LdbUser.BonusData[c["03"].Count];
				for (int k = 0; k < info.items.Length; k++) {
					JsonData it = c["03"][string.Format("{0:D2}", k)];
					info.items[k] = new LdbUser.BonusData((int)it["00"], (int)it["01"], it["02"].ToString(), (int)it["03"]);
				}
			}
			campaign_item_infos[i] = info;
		}
	}

	private Record Insert(int store, string product_id, string receipt, string sign)
	{
		Record r = new Record { store = store, product_id = product_id, receipt = receipt, sign = sign };
		SQLiteDB db = LDBManager.Instance.openDB();
		try {
			if (isExistTable(db) == false) {
				CreateTableQuery(db, query_column);
			}
			query = new SQLiteQuery(db, "INSERT INTO payment (store,product_id,receipt,sign) VALUES(?,?,?,?);");
			query.Bind(store);
			query.Bind(product_id);
			query.Bind(receipt);
			query.Bind(sign);
			query.Step();
			query.Release();
			query = new SQLiteQuery(db, "SELECT last_insert_rowid() AS id;");
			while (query.Step()) {
				r.id = query.GetInteger("id");
			}
			query.Release();
		}
		catch (Exception) {}
		LDBManager.Instance.closeDB();
		return r;
	}

	private List<Record> Select()
	{
		List<Record> ret = new List<Record>();
		SQLiteDB db = LDBManager.Instance.openDB();
		try {
			query = new SQLiteQuery(db, "SELECT id,store,product_id,receipt,sign FROM payment;");
			while (query.Step()) {
				ret.Add(new Record { id = query.GetInteger("id"), store = query.GetInteger("store"), product_id = query.GetString("product_id"),
					receipt = query.GetString("receipt"), sign = query.GetString("sign") });
			}
			query.Release();
		}
		catch (Exception) {}
		LDBManager.Instance.closeDB();
		return ret;
	}

	private void Delete(int id)
	{
		SQLiteDB db = LDBManager.Instance.openDB();
		try {
			query = new SQLiteQuery(db, "DELETE FROM payment WHERE id=?;");
			query.Bind(id);
			query.Step();
			query.Release();
		}
		catch (Exception) {}
		LDBManager.Instance.closeDB();
	}
}
