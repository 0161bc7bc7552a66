// Stand-in for the in-app purchase store: answers every purchase on the spot, unpaid unless a test
// set AnswerPaid.
using UnityEngine;

public static class InAppStore
{
	public static bool AnswerPaid { get; set; }

	public static void Purchase(string productId, System.Action<string, bool> onAnswer)
	{
		bool paid = AnswerPaid;
		Debug.Log("store: purchase " + productId + " -> " + (paid ? "paid" : "unpaid"));
		onAnswer(productId, paid);
	}
}
