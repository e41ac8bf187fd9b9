using UnityEngine;

namespace ChartboostSDK {
	/// <summary>
	/// The values are explicit and 7 is skipped, so don't renumber them or assume the codes are
	/// contiguous.
	/// </summary>
	public enum CBImpressionError {
        Internal = 0,                           // An error occurred inside the Chartboost Library
        InternetUnavailable = 1,                // The internet connection is unavailable.
        TooManyConnections = 2,                 // Too many concurrent requests are in process.
        WrongOrientation = 3,                   // Wrong orientation.
        FirstSessionInterstitialsDisabled = 4,  // The first user session does not allow interstitials.
        NetworkFailure = 5,                     // There has been a network failure.
        NoAdFound = 6,                          // No ad was found.
        ImpressionAlreadyVisible = 8,           // An impression is already visible.
        NoHostActivity = 9,                     // The Host Activity is null.
        UserCancellation = 10,                  // The impression was cancelled by the user.
    }
}
