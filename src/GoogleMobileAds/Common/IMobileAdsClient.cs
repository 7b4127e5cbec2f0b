/*
 * Initializes the mobile ads SDK with an app id and sets app volume, muting and iOS background
 * pausing.
 */
using UnityEngine;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	public interface IMobileAdsClient
	{
		void Initialize(string appId);

		void SetApplicationVolume(float volume);

		void SetApplicationMuted(bool muted);

		void SetiOSAppPauseOnBackground(bool pause);
	}
}
