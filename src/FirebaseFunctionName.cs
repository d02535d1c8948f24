/*
 * Holds one string constant naming a function for analytics tracking.
 */
using Studio;
public class FirebaseFunctionName
{
    public static string NANG_CAP_DOI_HINH = "nang_cap_hoi_hinh";
}
