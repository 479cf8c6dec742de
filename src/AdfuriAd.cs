using UnityEngine;

/// <summary>
///   加工面が四角いモデル(Planeなど)にアタッチすることで、そのモデルの画面上の位置に広告を表示させることができます。
/// </summary>
public class AdfuriAd : MonoBehaviour {

    public AdfuriAd.AdType adType;
    public string appIdIOS;
    public string appIdAndroid;

    private bool isInitialized = false;
    private int adIndex = -1;

    /// <summary>
    /// 広告のサイズタイプ
    /// </summary>
    public enum AdType
    {
        Banner = 0,
        Icon1,
        Icon2,
        Icon3,
        Icon4,
        SquareSmall,
        SquareBig,
        Rectangle,
        HalfBanner
    }

    void Start()
    {
        // Guards against creating the ad more than once.
        if (isInitialized)
        {
            return;
        }
        isInitialized = true;

        string appID = GetAppId();
        // With no app id, adIndex stays -1 and Show and Hide do nothing.
        if(appID == null || appID.Length == 0)
        {
            //app idがセットされていない時は終了
            return;
        }

        Vector2 pos = Camera.main.WorldToScreenPoint(transform.position);
        // Unity screen points start at the bottom-left, so y is flipped to measure from the top.
        pos.y = Screen.height - pos.y;
        Vector2 adSizeAD = GetAdSize(adType);
        float density = AdfurikunUtility.instance.density;
        // Sizes are scaled by density, e.g. a 320x50 banner at density 2 becomes 640x100 pixels.
        Vector2 adSize = new Vector2(adSizeAD.x * density, adSizeAD.y * density);
        // Centres the ad on the object, e.g. pos (500,800) with size 640x100 starts at (180,750).
        Vector2 startPos = new Vector2(pos.x - adSize.x / 2f, pos.y - adSize.y / 2f);

        //広告生成
        adIndex = AdfurikunUtility.instance.addCustomSizeAd(appID, startPos.x, startPos.y, adSize.x, adSize.y, AdfurikunBannerAd.AndroidTransition.NONE, true);

        // The mesh only marks the position, so it is hidden once the ad exists.
        HideRenderer();

    }

    /// <summary>
    /// Hides the ad so it doesn't remain on screen after this object is gone.
    /// </summary>
    void OnDestroy () { 
        Hide();
    }

    void HideRenderer ()
    {
        MeshRenderer renderer = GetComponent<MeshRenderer> ();

        if (renderer == null)
        {
            return;
        }
        renderer.enabled = false;
    }

    public void Show ()
    {
        if (adIndex == -1)
        {
            return;
        }
        AdfurikunUtility.instance.showCustomSizeAd (adIndex);
    }

    public void Hide ()
    {
        if (adIndex == -1)
        {
            return;
        }
        AdfurikunUtility.instance.hideCustomSizeAd (adIndex);
    }

    string GetAppId ()
    {
#if UNITY_IPHONE
        return appIdIOS;
#else
        return appIdAndroid;
#endif
    }

    static Vector2 GetAdSize (AdfuriAd.AdType adType_)
    {

        switch (adType_) {
        case AdfuriAd.AdType.Banner:
            return new Vector2 (320, 50);

        case AdfuriAd.AdType.Icon1:
            return new Vector2 (73, 75);

        case AdfuriAd.AdType.Icon2:
            return new Vector2 (150, 75);

        case AdfuriAd.AdType.Icon3:
            return new Vector2 (225, 75);

        case AdfuriAd.AdType.Icon4:
            return new Vector2 (320, 75);

        case AdfuriAd.AdType.SquareSmall:
            return new Vector2 (200, 200);

        case AdfuriAd.AdType.SquareBig:
            return new Vector2 (250, 250);

        case AdfuriAd.AdType.Rectangle:
            return new Vector2 (300, 250);

        case AdfuriAd.AdType.HalfBanner:
            return new Vector2 (160, 50);
        }

        // An unlisted type gives a zero-sized ad.
        return Vector2.zero;
    }
}
