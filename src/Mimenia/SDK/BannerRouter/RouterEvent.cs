/*
 * Byte-backed banner router event codes, with NONE at 0.
 */
namespace Mimenia.SDK.BannerRouter
{
    public enum RouterEvent : byte
    {
        NONE,
        FIRST,
        LOGIN,
        SHOWB,
        CLICK,
        SEX,
        BDATE,
        BUY,
        LEVEL
    }
}
