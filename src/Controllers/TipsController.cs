/*
 * Draws the row of hint arrows for the current level and tracks the tip balance, kept as the
 * "tips_currency" item in Soomla's store inventory. InitializeWithTips rebuilds the arrows from
 * swipe directions and leaves them hidden. Show and hide fade the arrows' alpha, and HighlightTip
 * enlarges one arrow, raises its sorting order and, while the panel is visible, switches on its
 * first child. The number label changes only when UpdateTipsCount or SetTipCount is called, not
 * when the balance itself changes.
 */
using UnityEngine;
using BelreZa.UI;
using BelreZa.Controllers;
using System.Collections.Generic;
using Soomla.Store;
using DaikonForge.Tween;

namespace BelreZa.Controllers {
	public class TipsController : MonoBehaviour {

		public GameObject tipsButton; 										// button that opens tips panel
		public NumberDrawer tipsCountLabel; 								// tips count label with numbers drawn as images
		public GameObject tipsPanel; 										// panel for displaying tips
		public GameObject arrowPrefab; 										// arrow icon prefab
		/// <summary>
		/// Show and hide return early when this already matches, so it must be true for a hide to
		/// fade anything.
		/// </summary>
		public bool isTipsVisible;
		public float maxTipPanelWidth = 3; 									// max with of tips panel

		/// <summary>
		/// Measured once in Start from the prefab, so InitializeWithTips must run after Start.
		/// </summary>
		private Vector3 arrowSize;
		private float scale;
		private List<GameObject> tipArrows;									// arrows
		/// <summary>
		/// -1 means no arrow is highlighted.
		/// </summary>
		private int highlightedTipIndex = -1;

		void Start () {
			arrowSize = arrowPrefab.renderer.bounds.size;
			HideTipsButton();
			HideTipsPanel(false);
		} // Start

		
		void Update () {
		} // Update

		public void InitializeWithTips(SwipeDirection[] swipeDirections) {
			// Destroy takes effect at the end of the frame, so old arrows linger briefly beside
			// the new ones.
			Clear();
			tipArrows = new List<GameObject>(swipeDirections.Length);
			// Arrows are at most half size and shrink further so the row fits maxTipPanelWidth.
			// With 1-unit arrows, 8 directions give 3/8 = 0.375, while 4 give 0.75, capped at .5.
			// An empty array divides by zero, giving infinity, so .5 is used.
			scale = Mathf.Min (.5f, maxTipPanelWidth / (arrowSize.x * swipeDirections.Length));
			float xPosition = 0;
			foreach (SwipeDirection swipeDirection in swipeDirections) {
				int degrees;
				// Angles turn about z counterclockwise: up is 90, left 180, down 270; right and
				// any unlisted direction stay at 0.
				switch (swipeDirection) {
					case SwipeDirection.UP:
						degrees = 90;
						break;
					case SwipeDirection.DOWN:
						degrees = 270;
						break;
					case SwipeDirection.LEFT:
						degrees = 180;
						break;
					default:
						degrees = 0;
						break;
				}
				GameObject arrowObject = (GameObject)Instantiate(arrowPrefab, Vector3.zero, Quaternion.Euler(0f, 0f, degrees));
				arrowObject.transform.parent = tipsPanel.transform;
				// Arrows are laid left to right from the panel's local origin, each advanced by
				// its scaled width.
				arrowObject.transform.localPosition = new Vector3(xPosition, 0f, 0f);
				arrowObject.transform.localScale = new Vector3(scale, scale, scale);
				xPosition += arrowSize.x * scale;
				tipArrows.Add(arrowObject);
			}
			highlightedTipIndex = -1;
			// Set true first so the following hide actually runs and turns the new arrows
			// invisible at once.
			isTipsVisible = true;
			HideTipsPanel(false);
		} // InitializeWithTips

		public void ShowTipsPanel(bool animated) {
			if (isTipsVisible) {
				return;
			}
			isTipsVisible = true;
			foreach (GameObject tipArrow in tipArrows) {
				tipArrow.renderer.TweenAlpha().SetStartValue(0f).SetEndValue(1f).SetDuration(animated ? 1 : 0).Play();
			}
			// Re-applies the highlight now that the panel is visible, which also switches on the
			// arrow's child marker.
			if (highlightedTipIndex >= 0) {
				HighlightTip(highlightedTipIndex);
			}
		} // ShowTipsPanel

		public void HideTipsPanel(bool animated) {
			if (!isTipsVisible) {
				return;
			}
			isTipsVisible = false;
			foreach (GameObject tipArrow in tipArrows) {
				tipArrow.renderer.TweenAlpha().SetStartValue(1f).SetEndValue(0f).SetDuration(animated ? 1 : 0).Play();
			}
		} // HideTipsPanel

		public void ShowTipsButton() {
			tipsButton.SetActive(true);
			UpdateTipsCount();
		} // ShowTipsButton

		public void HideTipsButton() {
			tipsButton.SetActive(false);
		} // HideTipsButton

		public void HighlightTip(int tipIndex) {
			// The old highlight is shrunk back and lowered first, so at most one arrow is
			// highlighted at a time.
			if (highlightedTipIndex >= 0) {
				tipArrows[highlightedTipIndex].transform.TweenScale().SetStartValue(Vector3.one * (scale * 1.3f)).SetEndValue(Vector3.one * scale).SetDuration(.3f).Play();
				tipArrows[highlightedTipIndex].GetComponent<SpriteRenderer>().sortingOrder = 0;
				if (isTipsVisible) {
					tipArrows[highlightedTipIndex].transform.GetChild(0).gameObject.SetActive(false);
				}
				highlightedTipIndex = -1;
			}
			// An index at or past the arrow count clears the old highlight and sets none.
			if (tipIndex < tipArrows.Count) {
				tipArrows[tipIndex].transform.TweenScale().SetStartValue(Vector3.one * scale).SetEndValue(Vector3.one * (scale * 1.3f)).SetDuration(.3f).Play();
				tipArrows[tipIndex].GetComponent<SpriteRenderer>().sortingOrder = 2;
				if (isTipsVisible) {
					tipArrows[tipIndex].transform.GetChild(0).gameObject.SetActive(true);
				}
				highlightedTipIndex = tipIndex;
			}
		} // HighlightTip

		public void ResetHighlighTips() {
			if (highlightedTipIndex >= 0) {
				tipArrows[highlightedTipIndex].transform.TweenScale().SetStartValue(Vector3.one * (scale * 1.3f)).SetEndValue(Vector3.one * scale).SetDuration(.3f).Play();
				tipArrows[highlightedTipIndex].GetComponent<SpriteRenderer>().sortingOrder = 0;
				if (isTipsVisible) {
					tipArrows[highlightedTipIndex].transform.GetChild(0).gameObject.SetActive(false);
				}
				highlightedTipIndex = -1;
			}
		} // ResetHighlighTips

		public void AddTips(int tipsCount) {
			// Changes only the store balance; the label follows when UpdateTipsCount runs, for
			// example from StoreController's balance event.
			StoreInventory.GiveItem("tips_currency", tipsCount);
		} // AddTips

		public void DecreaseTipsCount() {
			// Takes exactly one tip per call.
			StoreInventory.TakeItem("tips_currency", 1);
		} // DecreaseTipsCount()

		public void UpdateTipsCount() {
			SetTipCount(StoreInventory.GetItemBalance("tips_currency"));
		} // UpdateTipsCount

		public void SetTipCount(int tipsCount) {
			tipsCountLabel.SetNumber(tipsCount);
		} // SetTipCount

		// private methods
		private void Clear() {
			// Destroys every child of the panel, including any not created by InitializeWithTips.
			foreach (Transform child in tipsPanel.transform) {
				GameObject.Destroy(child.gameObject);
			}
		} // Clear

	} // TipsController

} // BelreZa.Controllers
