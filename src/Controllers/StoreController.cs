/*
 * Runs the tips store. It opens and closes the store and receive-tips dialogs and buys tip packs
 * through Soomla's store inventory. Free tips come from a rewarded video or, when no ad is ready,
 * from Tapjoy offer points. Soomla events report purchases and balance changes, and Tapjoy plugin
 * events report its results; all of these subscriptions are removed again in OnDestroy. Tips are
 * granted and counted by the TipsController found in Start, and every reward path shows the
 * receive dialog with its number replaced by the amount received.
 */
using UnityEngine;
using BelreZa.UI;
using BelreZa.Store;
using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine.Advertisements;

namespace BelreZa.Controllers {
	public class StoreController : MonoBehaviour {

		private static StoreController instance = null;

		public dfPanel storeDialog;
		public dfPanel receiveTipsDialog;
		public dfLabel receiveTipsMessage;

		private TipsController tipsController;
		private AnalyticsController analyticsController;
		/// <summary>
		/// Set by the offer button and only read for the log line in OnApplicationPause.
		/// </summary>
		private bool shouldTransition;

		/// <summary>
		/// Subscribes the Tapjoy result handlers; each one added here has a matching removal in
		/// OnDestroy.
		/// </summary>
		void Awake () {
			//Add callbacks
			TapjoyPlugin.tapPointsEarned += HandleTapPointsEarned;
			TapjoyPlugin.spendTapPointsSucceeded += HandleSpendTapPointsSucceeded;

			TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
			TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;			      
			TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
			TapjoyPlugin.getTapPointsFailed += HandleGetTapPointsFailed;
			TapjoyPlugin.spendTapPointsFailed += HandleSpendTapPointsFailed;
			TapjoyPlugin.awardTapPointsSucceeded += HandleAwardTapPointsSucceeded;
			TapjoyPlugin.awardTapPointsFailed += HandleAwardTapPointsFailed;			
		} // Awake


		void Start () {
			//Set event listeners
			StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
			StoreEvents.OnItemPurchased += OnItemPurchased;

			// Both lookups expect a tagged object carrying the component; if no object has the
			// tag, GetComponent is called on null and throws.
			tipsController = GameObject.FindGameObjectWithTag(Tags.TIPS_CONTROLLER_TAG).GetComponent<TipsController>();
			analyticsController = GameObject.FindGameObjectWithTag(Tags.GOOGLE_ANALYTICS_TAG).GetComponent<AnalyticsController>();

			// The store is initialized before any tips are given or read below, since AddTips and
			// UpdateTipsCount go through StoreInventory.
			SoomlaStore.Initialize(new CatsAndSweetsAssets());

			// setting initial tips
			if (!GameState.GetInstance().IsInitialTipsReceived()) {
				// First run only: 3 starting tips are given and the saved flag stops later runs
				// from repeating this.
				tipsController.AddTips(3);
				GameState.GetInstance().SetInitialTipsReceived(true);
				GameState.GetInstance().SaveState();
			}

			// Refreshes the label from the store balance whether or not tips were just added.
			tipsController.UpdateTipsCount();
		} // Start

		public void ShowStore() {
			storeDialog.gameObject.SetActive(true);
		} //ShowStore
		/// <summary>
		/// Raises the currency balance changed event.
		/// </summary>
		/// <param name="virtualCurrency">Virtual currency.</param>
		/// <param name="balance">Balance.</param>
		/// <param name="amountAdded">Amount added.</param>
		public void OnCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
		{
			// Ignores the arguments and redraws the label from the stored balance on any currency
			// change.
			tipsController.UpdateTipsCount();
		} // OnCurrencyBalanceChanged

		/// <summary>
		/// Raises the item purchased event.
		/// </summary>
		/// <param name="pvi">Pvi.</param>
		/// <param name="payload">Payload.</param>
		public void OnItemPurchased(PurchasableVirtualItem pvi, string payload)
		{
			// A completed purchase swaps the store dialog for the receive-tips dialog.
			storeDialog.gameObject.SetActive(false);
			receiveTipsDialog.gameObject.SetActive(true);

			// For a currency pack the message shows the tip amount; any other item shows its id
			// instead.
			string ammount = pvi.ItemId;
			if (pvi is VirtualCurrencyPack) {
				ammount = ((VirtualCurrencyPack)pvi).CurrencyAmount.ToString();
			}

			// Replaces every run of digits in the current message with the amount, so "You got 10
			// tips" becomes "You got 25 tips" after a 25-tip pack. The text is edited in place, so
			// the last amount shown is what gets replaced next time.
			Regex rgx = new Regex(@"\d+");
			receiveTipsMessage.Text = rgx.Replace(receiveTipsMessage.Text, ammount);
		} // OnItemPurchased

		public void OnBackButtonClick(dfControl control, dfMouseEventArgs mouseEvent) {
			SoundController.Instance.PlayClick();
			storeDialog.gameObject.SetActive(false);
		} // OnBackButtonClick

		/// <summary>
		/// Buys the virtual item.
		/// </summary>
		public void OnBuyTenTipsButtonClick(dfControl control, dfMouseEventArgs mouseEvent) {
			SoundController.Instance.PlayClick();
			// Only starts the purchase; the dialog change and label refresh come later through the
			// Soomla events.
			StoreInventory.BuyItem(CatsAndSweetsAssets.TEN_TIPS_PACK.ItemId);

			// Logged on click, whether or not the purchase goes through.
			analyticsController.LogClickStorePack(CatsAndSweetsAssets.TEN_TIPS_PACK.ItemId);
		} //OnBuyTenTipsButtonClick

		public void OnBuyTwentyFiveTipsButtonClick(dfControl control, dfMouseEventArgs mouseEvent) {
			SoundController.Instance.PlayClick();
			StoreInventory.BuyItem(CatsAndSweetsAssets.TWENTY_FIVE_TIPS_PACK.ItemId);

			analyticsController.LogClickStorePack(CatsAndSweetsAssets.TWENTY_FIVE_TIPS_PACK.ItemId);
		} // OnBuyTwentyFiveTipsButtonClick

		public void OnBuyEightyTipsButtonClick(dfControl control, dfMouseEventArgs mouseEvent) {
			SoundController.Instance.PlayClick();
			StoreInventory.BuyItem(CatsAndSweetsAssets.EIGHTY_TIPS_PACK.ItemId);

			analyticsController.LogClickStorePack(CatsAndSweetsAssets.EIGHTY_TIPS_PACK.ItemId);
		} // OnBuyEightyTipsButtonClick

		public void OnTapJoyTipsButtonClick(dfControl control, dfMouseEventArgs mouseEvent) {
			SoundController.Instance.PlayClick();
			shouldTransition = true;
			// A ready rewarded video is used first; otherwise the Tapjoy offer wall opens, and its
			// points are collected later in HandleGetTapPointsSucceeded.
			if (Advertisement.isReady ()) {
				ShowOptions options = new ShowOptions();
				options.pause = true;
				options.resultCallback = delegate(ShowResult result) {
					// Only a fully watched ad grants the single tip; any other result does
					// nothing.
					if (result == ShowResult.Finished) {
						tipsController.AddTips(1);

						storeDialog.gameObject.SetActive(false);
						receiveTipsDialog.gameObject.SetActive(true);

						Regex rgx = new Regex(@"\d+");
						receiveTipsMessage.Text = rgx.Replace(receiveTipsMessage.Text, "1");
					}
				};
				Advertisement.Show(null, options);
			} else {
				TapjoyPlugin.ShowOffers();
			}

			// Both the ad path and the offer-wall path are logged under the same "tapjoy" id.
			analyticsController.LogClickStorePack("tapjoy");
		} //OnTapJoyTipsButtonClick

		public void OnReceiveTipsDialogBackButtonClick(dfControl control, dfMouseEventArgs mouseEvent) {
			SoundController.Instance.PlayClick();
			receiveTipsDialog.gameObject.SetActive(false);
		} // OnReceiveTipsDialogBackButtonClick

		public void HandleTapPointsEarned(int points)
		{
			Debug.Log ("C#: CurrencyEarned: " + points);
		} // HandleTapPointsEarned

		 public void HandleSpendTapPointsSucceeded(int points)
		{
			Debug.Log ("C#: CurrencySpend: " + points);
		} // HandleSpendTapPointsSucceeded

		/// <summary>
		/// Mirrors the subscriptions made in Awake and Start, so the static events keep no handler
		/// of a destroyed controller.
		/// </summary>
		void OnDestroy () {
			StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
			StoreEvents.OnItemPurchased -= OnItemPurchased;

			TapjoyPlugin.tapPointsEarned -= HandleTapPointsEarned;
			TapjoyPlugin.spendTapPointsSucceeded -= HandleSpendTapPointsSucceeded;

			TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
			TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
			TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
			TapjoyPlugin.getTapPointsFailed -= HandleGetTapPointsFailed;
			TapjoyPlugin.spendTapPointsFailed -= HandleSpendTapPointsFailed;
			TapjoyPlugin.awardTapPointsSucceeded -= HandleAwardTapPointsSucceeded;
			TapjoyPlugin.awardTapPointsFailed -= HandleAwardTapPointsFailed;
		} // OnDestroy()

		// iOS and Android Only
		void OnApplicationPause (bool pause)
		{
			Debug.Log ("C#: Application Pause: " + pause + " expected transition: " + shouldTransition);
			// Tapjoy is told about pause and resume, and on resume the points balance is fetched
			// again so points earned while away reach HandleGetTapPointsSucceeded.
			if (pause)
			{
				TapjoyPlugin.AppPause();
			}
			else
			{			
				TapjoyPlugin.AppResume();
				TapjoyPlugin.GetTapPoints();
			}
		} // OnApplicationPause

		public void HandleTapjoyConnectSuccess()
		{
			Debug.Log ("C#: HandleTapjoyConnectSuccess");
			// Fetches the points balance as soon as the connection succeeds.
			TapjoyPlugin.GetTapPoints();
		} // HandleTapjoyConnectSuccess

		public void HandleTapjoyConnectFailed()
		{
			Debug.Log ("C#: HandleTapjoyConnectFailed");
		} // HandleTapjoyConnectFailed

		private void HandleGetTapPointsSucceeded(int points)
		{
			Debug.Log ("C#: HandleGetTapPointsSucceeded: " + points);
			// A zero balance does nothing. Any positive balance is spent on Tapjoy and credited as
			// the same number of tips, so 5 points give 5 tips.
			if (points > 0) {
				// Tips are added without waiting for the spend result; a failed spend only reaches
				// the log in HandleSpendTapPointsFailed.
				TapjoyPlugin.SpendTapPoints(points);
				tipsController.AddTips(points);

				storeDialog.gameObject.SetActive(false);
				receiveTipsDialog.gameObject.SetActive(true);

				Regex rgx = new Regex(@"\d+");
				receiveTipsMessage.Text = rgx.Replace(receiveTipsMessage.Text, points.ToString());
			}
		} // HandleGetTapPointsSucceeded

		public void HandleGetTapPointsFailed()
		{
			Debug.Log ("C#: HandleGetTapPointsFailed");
		} // HandleGetTapPointsFailed

		public void HandleSpendTapPointsFailed()
		{
			Debug.Log ("C#: HandleSpendTapPointsFailed");
		} // HandleSpendTapPointsFailed

		public void HandleAwardTapPointsSucceeded()
		{
			Debug.Log ("C#: HandleAwardTapPointsSucceeded");
		} // HandleAwardTapPointsSucceeded

		public void HandleAwardTapPointsFailed()
		{
			Debug.Log ("C#: HandleAwardTapPointsFailed");
		} // HandleAwardTapPointsFailed

	} // StoreController

} // BelreZa.Controllers
