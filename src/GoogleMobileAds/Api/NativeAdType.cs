/*
 * Lists native ad kinds; a custom template is the only kind.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
