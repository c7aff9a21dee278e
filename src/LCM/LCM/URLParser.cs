using System;
using System.Collections.Generic;


namespace LCM.LCM
{
    public class URLParser
    {
        private Dictionary<String, String> parameters = new Dictionary<String, String>();

        public URLParser(String url)
        {
            // The split limit of 2 keeps any later "://" inside the rest. RemoveEmptyEntries means
            // "://net" gives one part and is rejected.
            String[] prot_and_rest = url.Split(new String[] { "://" }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (prot_and_rest.Length < 2)
            {
                throw new ArgumentException("URLParser: Invalid URL: " + url);
            }

            // Text after a second '?' lands in a third element, which nothing reads, so it is
            // dropped.
            String[] network_and_params = prot_and_rest[1].Split(new Char[] { '?' });

            // Custom Add

            parameters.Add("protocol", prot_and_rest[0]);

            if (network_and_params[0].Length > 0)
            {
                // The network key is left out when nothing sits between "://" and '?', so
                // Get("network") then returns null.
                parameters.Add("network", network_and_params[0]);
            }

            // If params exist
            if (network_and_params.Length > 1)
            {
                String[] key_val_pairs = network_and_params[1].Split(new Char[] { '&' });

                for (int i = 0; i < key_val_pairs.Length; ++i)
                {
                    // "a=b=c" splits into three parts and "flag" into one, so both are reported
                    // and skipped.
                    String[] kv = key_val_pairs[i].Split(new Char[] { '=' });
                    if (kv.Length != 2)
                    {
                        System.Console.Error.WriteLine("Invalid key-value pair in URL : " + key_val_pairs[i]);
                        continue;
                    }
                    // Dictionary.Add throws ArgumentException on a repeated key, including a query
                    // key named protocol or network.
                    parameters.Add(kv[0], kv[1]);
                }
            }
        }

        public String Get(String key)
        {
            String v;
            // TryGetValue leaves v null for a missing key, so a missing key yields null.
            parameters.TryGetValue(key, out v);
            return v;
        }

        public String Get(String key, String def)
        {
            String v;
            parameters.TryGetValue(key, out v);
            if (v == null)
            {
                return def;
            }
            return v;
        }

        public int Get(String key, int def)
        {
            String val = Get(key);
            if (val == null)
            {
                return def;
            }
            // Int32.Parse throws FormatException for non-numeric text such as "abc".
            return Int32.Parse(val);
        }

        public bool Get(String key, bool def)
        {
            String val = Get(key);
            if (val == null)
            {
                return def;
            }
            // "1" is accepted as true and "0" as false. Any other text must be a Boolean.Parse
            // literal, such as true or false in any letter case, or a FormatException is thrown.
            return val.Equals("1") || (!val.Equals("0") && Boolean.Parse(val));
        }

        public double Get(String key, double def)
        {
            String val = Get(key);
            if (val == null)
            {
                return def;
            }
            return Double.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    
}
