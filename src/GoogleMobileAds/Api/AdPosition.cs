using UnityEngine;

using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    // Represents the positions a banner or smart banner ad can be shown on the screen.
    public enum AdPosition
    {
		/// <summary>
		/// Banner position type for top.
		/// </summary>
		Top,
		/// <summary>
		/// Banner position type for bottom.
		/// </summary>
		Bottom,
		/// <summary>
		/// Banner position type for top left.
		/// </summary>
		TopLeft,
		/// <summary>
		/// Banner position type for top right.
		/// </summary>
		TopRight,
		/// <summary>
		/// Banner position type for bottom left.
		/// </summary>
		BottomLeft,
		/// <summary>
		/// Banner position type for bottom right.
		/// </summary>
		BottomRight,
		/// <summary>
		/// Banner position type for center.
		/// </summary>
		Center
	}
}
