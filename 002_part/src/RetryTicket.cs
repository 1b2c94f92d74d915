using UnityEngine;

/// <summary>
/// チケット確認ポップアップ
/// Retryシーンに配置する
/// </summary>
public class RetryTicket : SeqBase
{
	
	int ticket;
	GameObject ticketLabel;
	
	void Awake()
	{		
		ticket=0;
	}
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}	

	/// <summary>
	/// Noボタンタッチ
	/// </summary>
	void TouchNoButton()
	{
		print("Touch No Button!");	
	}
	/// <summary>
	/// Yesボタンタッチ
	/// </summary>
	void TouchYesButton()
	{
		print("Touch Yes Button!");	
		// Decrements only while positive, so the count stays at zero or above; nothing else here
		// raises it.
		if (ticket>0){
			ticket--;
		}	
	}
}
