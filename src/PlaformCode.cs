/*
 * 이쪽은 서버에서 쓰는 플랫폼코드이므로 클라이언트의 팀원은 건들지 마세요.
 */


using UnityEngine;

/// <summary>
/// Holds string codes as public static fields; they are not readonly, so any code can reassign them
/// at run time.
/// </summary>
public class PlaformCode 
{
    /// <summary>
    /// Each code is four digit characters followed by a NUL character, so every string here has
    /// Length 5; adding a char to a string literal yields that single string.
    /// </summary>
    public static string IPhone_Free = "0100" + '\0';
    /// <summary>
    /// Each Paid field differs from the Free field above it only in its first digit, 1 instead of
    /// 0, and the last three digits match.
    /// </summary>
    public static string IPhone_Paid = "1100" + '\0';

    public static string IPad_Free = "0200" + '\0';
    public static string IPad_Paid = "1200" + '\0';

    /// <summary>
    /// The ATap entries share a second digit of 3 and vary the last two digits from 01 to 06, one
    /// for each suffix in the field names.
    /// </summary>
    public static string ATap_TStore_Free = "0301" + '\0';
    public static string ATap_TStore_Paid = "1301" + '\0';

    public static string ATap_Olleh_Free = "0302" + '\0';
    public static string ATap_Olleh_Paid = "1302" + '\0';

    public static string ATap_UPlus_Free = "0303" + '\0';
    public static string ATap_UPlus_Paid = "1303" + '\0';

    public static string ATap_Google_Free = "0304" + '\0';
    public static string ATap_Google_Paid = "1304" + '\0';

    public static string ATap_Google_Ent_Free = "0305" + '\0';
    public static string ATap_Google_Ent_PAid = "1305" + '\0';

    public static string ATap_Samsumg_Free = "0306" + '\0';
    public static string ATap_Samsumg_Paid = "1306" + '\0';

    public static string APhone_TStore_Free = "0401" + '\0';
    public static string APhone_TStore_Paid = "1401" + '\0';

    public static string APhone_Olleh_Free = "0402" + '\0';
    public static string APhone_Olleh_Paid = "1402" + '\0';

    public static string APhone_UPlus_Free = "0403" + '\0';
    public static string APhone_UPlus_Paid = "1403" + '\0';

    public static string APhone_Google_Free = "0404" + '\0';
    public static string APhone_Google_Paid = "1404" + '\0';

    public static string APhone_Google_Ent_Free = "0405" + '\0';
    public static string APhone_Google_Ent_PAid = "1405" + '\0';

    public static string APhone_Samsumg_Free = "0406" + '\0';
    public static string APhone_Samsumg_Paid = "1406" + '\0';

    /// <summary>
    /// The HVGA group repeats the APhone suffixes 01 to 06 under a second digit of 5 instead of 4.
    /// </summary>
    public static string APhone_TStore_HVGA_Free = "0501" + '\0';
    public static string APhone_TStore_HVGA_Paid = "1501" + '\0';

    public static string APhone_Olleh_HVGA_Free = "0502" + '\0';
    public static string APhone_Olleh_HVGA_Paid = "1502" + '\0';

    public static string APhone_UPlus_HVGA_Free = "0503" + '\0';
    public static string APhone_UPlus_HVGA_Paid = "1503" + '\0';

    public static string APhone_Google_HVGA_Free = "0504" + '\0';
    public static string APhone_Google_HVGA_Paid = "1504" + '\0';

    public static string APhone_Google_Ent_HVGA_Free = "0505" + '\0';
    public static string APhone_Google_Ent_HVGA_PAid = "1505" + '\0';

    public static string APhone_Samsumg_HVGA_Free = "0506" + '\0';
    public static string APhone_Samsumg_HVGA_Paid = "1506" + '\0';
}
