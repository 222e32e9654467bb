/*
 * Checks promo codes against a list of SHA-1 hashes with end dates, loaded from a JSON array in
 * Resources. TryActivate upper-cases the code with the en-US culture, hashes its ISO-8859-1 bytes,
 * writes the digest as lowercase hex and looks it up. A known, unexpired code sets
 * Options.IsActivated, which ActivatedWithPromoCode reads back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Assets.FenvilorLib.Unity3D.Application;
using Boomlagoon.JSON;

namespace Assets.FenvilorLib.Unity3D.PromoCode
{
    public class ActivationCodeManager
    {
        private static string PathToJson = "promo_codes";

        public static bool ActivatedWithPromoCode { get { return ApplicationBase.Options.IsActivated; } }

        private Dictionary<string, DateTime> _activationCodes = new Dictionary<string, DateTime>(); 

        public ActivationCodeManager() : this(PathToJson)
        {

        }

        public ActivationCodeManager(string pathToJson)
        {
            // Assigning the static path means later parameterless instances load this path too.
            // Each entry needs a hash and an end; end is parsed as an en-US date, and a repeated
            // hash makes Dictionary.Add throw.
            PathToJson = pathToJson;
            var text = UnityEngine.Resources.Load<UnityEngine.TextAsset>(PathToJson).text;
            var jsonArray = JSONArray.Parse(text);
            foreach (var jsonValue in jsonArray)
            {
                _activationCodes.Add(jsonValue.Obj.GetString("hash"), Convert.ToDateTime(jsonValue.Obj.GetString("end"), new CultureInfo("en-US")));
            }
        }

        public ActivationResult TryActivate(string code)
        {
            string hash = SHA1(code.ToUpper(new CultureInfo("en-US", false)));
            if (!_activationCodes.ContainsKey(hash))
            {
                return ActivationResult.InvalidCode;
            }
            // Compares the midnight that starts the end day with the current time, so a code
            // ending on day D is already expired once D begins.
            if (_activationCodes[hash].Date < DateTime.Now)
            {
                return ActivationResult.ExpiredCode;
            }
            ApplicationBase.Options.IsActivated = true;
            return ActivationResult.Success;
        }

        private string ConvertToHex(byte[] data)
        {
            var result = new StringBuilder();
            foreach (byte b in data)
            {
                // Each byte gives two characters, the high nibble and then the low one, because
                // the loop runs for i 0 and 1; 0xAF gives a and then f.
                int d = b >> 4 & 15;
                int i = 0;
                do
                {
                    result.Append((char)((0 <= d && d <= 9) ? (48 + d) : (97 + (d - 10))));
                    d = b & 15;
                } while (i++ < 1);
            }
            return result.ToString();
        }

        private string SHA1(string text)
        {
            var iso = Encoding.GetEncoding("ISO-8859-1");
            var sha1 = new SHA1CryptoServiceProvider();
            var data = iso.GetBytes(text);
            var hash = sha1.ComputeHash(data);
            return ConvertToHex(hash);
        }

        public enum ActivationResult
        {
            Success,
            InvalidCode,
            ExpiredCode
        }
    }
}
