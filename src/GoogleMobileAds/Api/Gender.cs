/*
 * Lists gender values, with Unknown as a value of its own.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    };
}
