/*
 * Declares a two-state enum in which NotReady is zero and Ready is one.
 */
namespace GoogleMobileAds.Api
{
    public enum AdapterState
    {
        NotReady = 0,
        Ready = 1
    }
}
