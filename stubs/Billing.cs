// Stand-in for the app store's billing service: every purchase answers unpaid. Only a test's own call sets
// answerPaid to make it answer paid.
using System;
using UnityEngine;

public static class Billing {
	public static bool answerPaid;

	public static void Purchase(string product, Action<bool> onResult) {
		Debug.Log("Billing: " + product + (answerPaid ? " paid" : " unpaid"));
		onResult(answerPaid);
	}
}
