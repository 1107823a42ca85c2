/*
 * Builds a scrambled page token and a time-based guid from the current clock, then posts them with
 * the user's codes to the help API and returns the URL-decoded reply. The constructor sets the
 * guid and page fields that getUrlHelp sends. f_string2code turns each character code plus an
 * offset into hex through f_convert_to_hex and f_dec_to_hex.
 */
using System;
using System.Net;
using System.Text;
using System.Web;

namespace BeldaTor
{
    public class Help
    {
        string guid;
        string page;
        public Help(string helppage)
        {

            // One reading of the clock, so the timestamp and the page digits are of one instant.
            DateTime date = DateTime.Now;
            var date0 = new DateTime(1970, 1, 1);
            var now = date.Date - date0;
            int daysSinceEpoch = (int)now.TotalDays;
            long timestamp = (daysSinceEpoch * 24 * 3600 + date.Hour * 3600 + date.Minute * 60 + date.Second - 3600) * 23L;
            guid = timestamp.ToString();
            page = helppage;
            int s = date.Second;
            int min = date.Minute;
            int h = date.Hour;

            string s1 = s.ToString().Substring(0, 1);
            string s2 = s.ToString().Substring(s.ToString().Length - 1, 1);
            string m1 = min.ToString().Substring(0, 1);
            string h1 = h.ToString().Substring(h.ToString().Length - 1, 1);
            // At 14:07:35, s1 is 3, s2 is 5, m1 is 0 and h1 is 4. The page is encoded with offset
            // 17 and wrapped in m1 and h1, then encoded again with offset 0 and placed between s1
            // and s2. A single-digit second gives the same digit twice.
            page = s1 + Help.f_string2code(m1 + Help.f_string2code(page, 17) + h1,  0) + s2;
        }

        public static string f_string2code(String inputString , int aOffset)
        {
    String strOut = "";
   
    String sTemp;
    int iStringLength = inputString.Length;
    for (int i = 0; i < iStringLength; i++)
    {
        // For example, 'A' is 65, and 65 = 4*16+1 gives 41; with offset 17 it becomes 82, giving
        // 52. Codes below 16 get a leading 0, but codes of 256 and up give three or more digits.
        sTemp = f_convert_to_hex(inputString[i] + aOffset);
        if (sTemp.Length==1)
          sTemp="0" + sTemp;
        strOut= strOut+ sTemp ;
    }
    return strOut;
}

public static string f_convert_to_hex(int alNumber) {
    if (alNumber > 15)
        return f_convert_to_hex(alNumber / 16) + f_dec_to_hex(alNumber % 16);
    else
        return f_dec_to_hex(alNumber);
}
 public static string f_dec_to_hex(int aiNumber)
{
    string result;
    switch (aiNumber)
    {
        case 10:
            result = "A";
            break;
        case 11:
            result = "B";
            break;
        case 12:
            result = "C";
            break;
        case 13:
            result = "D";
            break;
        case 14:
            result = "E";
            break;
        case 15:
            result = "F";
            break;
        default: result = aiNumber.ToString(); break;
    }
    return result;
}


        public string getUrlHelp(User user)
        { 
        System.Collections.Specialized.NameValueCollection parameters = new System.Collections.Specialized.NameValueCollection();
        parameters.Add("coCode", user.col_Code);
        parameters.Add("coLg", user.col_Lg);
        parameters.Add("guid", guid);
        parameters.Add("page", page);
        using (WebClient client = new WebClient())
        {
            client.Headers.Add("Content-Type", "application/x-www-form-urlencoded"); // Content-Type pour les paramètres POST
            client.Headers.Add("x-token", Globals.ThisAddIn.token); // Token dans l'en-tête

            // UploadValues sends the parameters as a form body along with the x-token header. A
            // failed request throws WebException instead of returning a value.
            byte[] response = client.UploadValues(Globals.ThisAddIn.smacUrl + "api/miridor/getHelp", "POST", parameters);
            string result = System.Text.Encoding.UTF8.GetString(response);
            string resultUrl = HttpUtility.UrlDecode(result);
            return resultUrl;
        }
        }

    }
}
