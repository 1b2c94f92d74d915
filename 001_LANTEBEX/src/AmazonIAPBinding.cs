/*
 * Static wrappers that forward in-app purchase calls to Android Java plugin classes through
 * Unity's AndroidJavaClass, so they work only where those classes exist at runtime. The request
 * methods return void, so any purchase, product or user result must come back through the plugin
 * rather than from these calls. setMessageReceiver should therefore run before other requests, and
 * init before the store calls. Only the two device checks return a value directly.
 */
using UnityEngine;
using System;
using System.Text;

public class AmazonIAPBinding : MonoBehaviour {

	/// <summary>
	/// Plain holder for the product id, user id and receipt strings that describe one purchase.
	/// </summary>
	public struct Product{
		public string product_id;
		public string user_id;
		public string receipt;
	}

	public static void init(){
		// Each method builds a fresh handle to the plugin class and calls a static method on it by
		// name, so a misspelled name fails only at runtime.
		AndroidJavaClass jc = new AndroidJavaClass("jp.co.belvotia.amazoniapv2plugin.AmazonIAPV2Plugin");
		jc.CallStatic("init");
	}

	/// <summary>
	/// メッセージ受け取り用オブジェクト名をセット (通知先ゲームオブジェクト名)
	/// 
	/// コールバックには次の文字列が指定される。    
	/// onGetProductDataResponse (通知先ゲームオブジェクト名)
	/// onPurchaseResponse       (通知先ゲームオブジェクト名)
	/// onGetUserIdResponse      (通知先ゲームオブジェクト名)
	/// onGetPurchaseUpdates     (通知先ゲームオブジェクト名)
	/// </summary>
	/// <param name="message_receiver">Message receiver.</param>
	public static void setMessageReceiver(string message_receiver){
		AndroidJavaClass jc = new AndroidJavaClass("jp.co.belvotia.amazoniapv2plugin.AmazonIAPV2Plugin");
		jc.CallStatic("setMessageReceiver",message_receiver);
	}

	/// <summary>
	/// 商品IDのリストから商品情報を取得する(複数可)
	/// </summary>
	/// <param name="product_ids">Product identifiers.(有効な商品ID配列) </param>
	public static void getProductData(String[] product_ids){
		AndroidJavaClass jc = new AndroidJavaClass("jp.co.belvotia.amazoniapv2plugin.AmazonIAPV2Plugin");

		StringBuilder sb = new StringBuilder();
		// Joins the ids into one comma-separated string, e.g. {"a","b","c"} becomes "a,b,c"; the
		// comma is skipped after the last id, an empty array sends "", and a null array throws at
		// Length.
		for (int i = 0; i < product_ids.Length; i++) {
			sb.Append (product_ids [i]);
			if (i < product_ids.Length - 1) {
				sb.Append (",");					
			}
		}

		jc.CallStatic("getProductData",sb.ToString());
	}

	/// <summary>
	/// 商品購入
	/// </summary>
	/// <param name="product_id">Product identifier.(有効な商品ID)</param>
	public static void purchase(String product_id){
		AndroidJavaClass jc = new AndroidJavaClass("jp.co.belvotia.amazoniapv2plugin.AmazonIAPV2Plugin");
		jc.CallStatic("purchase",product_id);
	}

	/// <summary>
	/// 全購買アップデートを取得する
	/// 
	/// 戻り値：成功時(status=1)は購入商品情報、購入取り消し商品のJSON 失敗時(status=0)は固定文字列updatesが返却される
	/// 非消費型をリストア時、復帰のたびに都度呼び出す    
	/// 消費型をリストア時、復帰のたびに購入がある限り呼び出す
	/// </summary>
	/// <param name="reset">If set to <c>true</c> reset.</param>
	public static void getPurchaseUpdates(bool reset){
		AndroidJavaClass jc = new AndroidJavaClass("jp.co.belvotia.amazoniapv2plugin.AmazonIAPV2Plugin");
		// The flag is passed to the plugin unchanged.
		jc.CallStatic("getPurchaseUpdates",reset);
	}

	/// <summary>
	/// ユーザーデータを取得する
	/// </summary>
	public static void getUserData(){
		AndroidJavaClass jc = new AndroidJavaClass("jp.co.belvotia.amazoniapv2plugin.AmazonIAPV2Plugin");
		jc.CallStatic("getUserData");
	}

	/// <summary>
	/// 購入した商品を開発者で消費したら呼び出して通知する。購入後AMAZONからの返却した返却レシートを渡す
	/// </summary>
	/// <param name="receipt">Receipt.</param>
	public static void notifyFulfillment(String receipt){
		AndroidJavaClass jc = new AndroidJavaClass("jp.co.belvotia.amazoniapv2plugin.AmazonIAPV2Plugin");
		jc.CallStatic("notifyFulfillment",receipt);
	}

	/// <summary>
	/// Amazonのデバイスかどうか判別する
	/// </summary>
	public static bool isAmazonDevice(){
		// Uses a different plugin class than the store calls and returns its bool synchronously.
		AndroidJavaClass jc = new AndroidJavaClass("com.dorbetor.sakatsukushoot.SakatsukuShootPlugin");
		return jc.CallStatic<bool>("isAmazonDevice");
	}

	/// <summary>
	/// Amazonのストアからのインストールかを判別する
	/// </summary>
	public static bool isInstalledFromAmazon(){
		AndroidJavaClass jc = new AndroidJavaClass("com.dorbetor.sakatsukushoot.SakatsukuShootPlugin");
		return jc.CallStatic<bool>("isInstalledFromAmazon");
	}
}
