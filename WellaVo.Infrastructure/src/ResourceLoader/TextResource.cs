/*
 * Holds one resource's text in three fixed languages, chosen by a two-letter code compared without
 * case, so "EN" and "en" both map to English.
 */
using System;

namespace WellaVo.Infrastructure.ResourceLoader
{
    public class TextResource
    {
        public string English { get; set; }
        public string German { get; set; }
        public string Bulgarian { get; set; }

        public string GetResourceText(string langaugeCode)
        {
            // ToLower uses the current culture; a null code throws, and codes other than en, de or
            // bg fall through to null.
            switch (langaugeCode.ToLower())
            {
                case "en":
                    return English;
                case "de":
                    return German;
                case "bg":
                    return Bulgarian;
            }

            return null;
        }

        public void SetResourceText(string langaugeCode, string text)
        {
            // Codes other than en, de or bg are silently ignored, so their text is dropped.
            switch (langaugeCode.ToLower())
            {
                case "en":
                    English = text;
                    break;
                case "de":
                    German = text;
                    break;
                case "bg":
                    Bulgarian = text;
                    break;
            }
        }
    }
}
