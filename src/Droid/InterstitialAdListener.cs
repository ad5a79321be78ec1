/*
 * Passes AdMob interstitial open and close events on to settable delegates, and each delegate does
 * nothing until it is set. When an ad closes, ClosedAction runs before BaseClosedAction.
 */
using System;
using Android.Gms.Ads;

namespace DeckShelf.Droid
{
	public class InterstitialAdListener : AdListener
	{
		public InterstitialAdListener()
		{

		}

		public override void OnAdOpened()
		{
			base.OnAdOpened();
			OpenedAction();
		}

		public override void OnAdClosed()
		{
			base.OnAdClosed();
			ClosedAction();
			BaseClosedAction();
		}

		public System.Action OpenedAction { get; set; } = () => { };
		public System.Action ClosedAction { get; set; } = () => { };
		public System.Action BaseClosedAction { get; set; } = () => { };

		/// <summary>
		/// Runs OpenedAction and then ClosedAction without any ad, so callers get the same open and
		/// close sequence as when an ad is shown.
		/// </summary>
		public void OnAdNotLoaded()
		{
			OpenedAction();
			ClosedAction();
		}
	}
}
