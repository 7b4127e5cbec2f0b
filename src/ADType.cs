/// <summary>
/// The three ad formats the app handles: banner, interstitial and video.
/// </summary>
public enum ADType
{
    banner,
    interstitial,//插
    video,
}
