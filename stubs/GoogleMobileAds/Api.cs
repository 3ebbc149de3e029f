// Stand-in for the ad plug-in's AdSize and AdRequest, which the client interfaces in
// src/GoogleMobileAds/Common name; nothing calls a member of them, and no ad is shown.
namespace GoogleMobileAds.Api {
	public class AdSize {
	}

	public class AdRequest {
	}
}
