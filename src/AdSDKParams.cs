/// <summary>
/// Holds static read-only keys for the ad and licensing SDKs and the in-app product identifiers,
/// read without creating an instance.
/// </summary>
public class AdSDKParams {
    public static readonly string AppLovinKey = "YOUR_APPLOVIN_SDK_KEY";
    public static readonly string AdmobUnitId = "ca-app-pub-0000000000000000/0000000000";
    public static readonly string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// Readonly fixes only the array reference, so code can still replace individual entries.
    /// </summary>
    public static readonly string[] SKUs = {
        "killbossdiamond60", //60 diamond
        "killbossdiamond22", //22 diamond
        "killbossdiamond10", //10 diamond
        "killbossads" //dismiss ads
    };
}
