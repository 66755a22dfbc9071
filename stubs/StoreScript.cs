// Stand-in for the billing plug-in's store script. It reaches no store and nothing in it is ever paid: a purchase
// is answered as failed on the next frame, and a restore finds nothing to restore.
using System;
using UnityEngine;

public class StoreScript : MonoBehaviour {
	public event Action<string> SuccessfullPurchase_Event;
	public event Action ProductFailure_Event;
	private bool answerPending;

	public void PurchaseProduct(string productId) {
		print("Store: purchase of " + productId + " asked for");
		answerPending = true;
	}

	public void consumeProduct(string productId) {
		print("Store: consume " + productId);
	}

	public void RestoreProduct() {
		print("Store: restore asked for; nothing to restore");
	}

	void Update() {
		if (!answerPending) return;
		answerPending = false;
		print("Store: not paid");
		if (ProductFailure_Event != null) ProductFailure_Event();
	}
}
