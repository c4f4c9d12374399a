/*
 * Sends text to a translation web service and turns the JSON reply into display text. Translate
 * builds a signed GET request and returns the raw response body, or null on any failure. Callers
 * then pass that string to GetSimpleContentByJson for only the first translated line, or to
 * GetAllContentByJson for the translation plus dictionary sections. Those sections cover meanings,
 * examples, similar words, word forms, parts of speech and general knowledge. Section headings
 * come from LanguageHelper.CurrentPackage, so the output follows the current UI language, and
 * nearly every output line is indented by two spaces.
 */
using LanleVel.Log;
using SoltaRix.Models.SubWindows;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Net;
using System.IO;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers;
using Newtonsoft.Json;
using System.Web;
using System.Windows;

namespace SoltaRix.Services.VisualizerNavigation
{
    public class BaiduTranslateSvc
    {
        /// <summary>
        /// The translation service's address, ending in "?": the Key_TranslateUrl setting.
        /// </summary>
        public static string baseUrl = LastSettingHelper.ReadValue<string>("Key_TranslateUrl");
        public static string appId = "YOUR_APP_ID";
        public static string secretKey = "YOUR_SECRET_KEY";

        public static string companyAppId = "YOUR_COMPANY_APP_ID";
        public static string companyAppsecrectKey = "YOUR_COMPANY_SECRET_KEY";
        /// <summary>
        /// Translates src from froms to tos (English to Chinese by default) and returns the
        /// service's JSON reply unparsed. Only companyAppId and companyAppsecrectKey are used to
        /// sign the request.
        /// </summary>
        public static string Translate(string src, string froms = "en", string tos = "zh")
        {
            try
            {
                string query = src;
                string from = froms;
                string to = tos;
                Random rd = new Random();
                // Random salt from 0 to 99999 as decimal text, for example "4821", so the
                // signature differs from call to call even for the same text.
                String salt = rd.Next(100000).ToString();

                // The signature is the MD5 hex of app id, query, salt and secret joined in that
                // order. It is computed over the unencoded query, while only the copy placed in
                // the URL is URL-encoded.
                string sign = GetMd5Hex(companyAppId + query + salt + companyAppsecrectKey);
                String url = baseUrl;
                url += "q=" + HttpUtility.UrlEncode(query);
                // The language codes are appended as given, without encoding.
                url += "&from=" + from;
                url += "&to=" + to;
                url += "&appid=" + companyAppId;
                url += "&salt=" + salt;
                url += "&sign=" + sign;
                url += "&tts=0";
                url += "&dict=0";


                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.ContentType = "text/html;charset=UTF-8";
                request.UserAgent = null;
                // Six-second timeout. A timeout raises a WebException, which the catch below turns
                // into a null result.
                request.Timeout = 6000;
                // HttpWebRequest also throws a WebException for non-success HTTP status codes, so
                // those end in the catch as well.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = response.GetResponseStream();
                // StreamReader defaults to UTF-8 and switches encoding only if the body starts
                // with a byte order mark.
                StreamReader myStreamReader = new StreamReader(myResponseStream);
                string retString = myStreamReader.CurrentEncoding.EncodingName;//使用的编码
                retString = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();
                return retString;
            }
            catch (Exception e)
            {
                // Any failure is logged with its message only, and null is returned, so callers
                // must check for null before handing the result to the JSON parsers.
                LogHelper.LogError("baidu Translate error:" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// The MD5 digest of str, as 32 lowercase hex characters.
        /// </summary>
        static string GetMd5Hex(string str)
        {
            MD5 md5 = MD5.Create();
            // 将字符串转换成字节数组
            byte[] byteOld = Encoding.UTF8.GetBytes(str);
            // 调用加密方法
            byte[] byteNew = md5.ComputeHash(byteOld);
            // 将加密结果转换为字符串
            StringBuilder sb = new StringBuilder();
            // The "x2" format pads each byte to two digits, for example 0x0A becomes "0a" rather
            // than "a", so every byte contributes exactly two characters.
            foreach (byte b in byteNew)
            {
                // 将字节转换成16进制表示的字符串，
                sb.Append(b.ToString("x2"));
            }
            // 返回加密的字符串
            return sb.ToString();
        }

        /// <summary>
        /// Returns the dst text of the first trans_result entry, or an empty string when the JSON
        /// deserializes to null or has no trans_result.
        /// </summary>
        public static string GetSimpleContentByJson(string jsonStr)
        {
            TransResp t = JsonConvert.DeserializeObject<TransResp>(jsonStr);
            string strCont = "";
            if (t != null)
            {
                if (t.trans_result != null)
                {
                    // Only the first trans_result entry is read, and any later entries are
                    // ignored.
                    strCont += t.trans_result.FirstOrDefault().dst;
                }
            }

            return strCont;
        }
        /// <summary>
        /// Builds the full display text in a fixed order. First the translated line, then the
        /// dictionary section chosen by lang, then word forms, then parts of speech, then general
        /// knowledge. An empty string comes back when the JSON yields null or has no trans_result.
        /// </summary>
        public static string GetAllContentByJson(string jsonStr)
        {
            TransResp t = JsonConvert.DeserializeObject<TransResp>(jsonStr);
            string strCont = "";
            if (t != null)
            { 
                if (t.trans_result != null)
                {
                    // The translated line always comes first, indented and ended with a newline.
                    strCont += "  " + t.trans_result.FirstOrDefault().dst + "\n";
                }
                // dict is held as a loosely typed value. Its text form is taken and parsed again
                // into result_dict below.
                if (t.trans_result != null && t.trans_result.FirstOrDefault()?.dict != null)
                {
                    string strDict = t.trans_result.FirstOrDefault().dict.ToString();
                    if(string.IsNullOrEmpty(strDict))
                    {
                        // An empty dict text returns just the translated line, skipping every
                        // later section, including word forms and general knowledge.
                        return strCont;
                    }
                    // Parses the dict text into result_dict through a JsonTextReader over the
                    // string.
                    result_dict words = (result_dict)new JsonSerializer().Deserialize(new JsonTextReader(new StringReader(strDict)), typeof(result_dict));
                    if(words != null)
                    {
                        // lang chooses the dictionary section here and, further down, how
                        // parts.means entries are read. Values other than 0 and 1 get no section
                        // from this switch.
                        int lang = Convert.ToInt32(words.lang);
                        switch(lang)
                        {
                            // lang 0 reads zdict. For each means, exp and des it writes the main
                            // text, then each sub on its own line, then a blank line. For example,
                            // a des with main "A" and subs "b" and "c" gives "  A\n  b\n  c\n\n".
                            case 0:
                                if(words.word_result.zdict != null)
                                {
                                    string strdicst = words.word_result.zdict.ToString();
                                    if (!string.IsNullOrEmpty(strdicst))
                                    {
                                        zdict zmeans = JsonConvert.DeserializeObject<zdict>(strdicst);
                                        if (zmeans != null && zmeans.detail != null)
                                        {
                                            if (zmeans.detail.means != null && zmeans.detail.means.Count > 0)
                                            {
                                                string strzdict = "";
                                                foreach (means item2 in zmeans.detail.means)
                                                {
                                                    if (item2.exp != null && item2.exp.Count > 0)
                                                    {
                                                        foreach (exp item3 in item2.exp)
                                                        {
                                                            foreach (var item4 in item3.des)
                                                            {
                                                                strzdict += "  " + item4.main + "\n";
                                                                foreach (var sub in item4.sub)
                                                                {
                                                                    strzdict += "  " + sub + "\n";
                                                                }
                                                                strzdict += "\n";
                                                            }

                                                        }
                                                    }

                                                }
                                                // The whole zdict block is followed by one more
                                                // newline.
                                                strCont += strzdict + "\n";
                                            }
                                        }
                                    }
                                }
                                break;
                            // lang 1 reads edict. It walks every item and every tr_group,
                            // collecting examples, English meanings and similar words into three
                            // separate buffers.
                            case 1:
                                if (words.word_result.edict != null)
                                {
                                    string stredict = words.word_result.edict.ToString();

                                    if (!string.IsNullOrEmpty(stredict))
                                    {
                                        edict emeans = JsonConvert.DeserializeObject<edict>(stredict);
                                        if (emeans != null && emeans.item != null && emeans.item.Count > 0)
                                        {
                                            string strExample = "";
                                            string streTrans = "";
                                            string strSimWord = "";
                                            // The counters run across all groups rather than
                                            // restarting per group. For example, two examples in
                                            // the first group and one in the second are numbered
                                            // 1, 2 and 3.
                                            int exampleNumber = 0;
                                            int enTransNumber = 0;
                                            for (int i = 0; i < emeans.item.Count; i++)
                                            {
                                                if (emeans.item[i].tr_group != null && emeans.item[i].tr_group.Count > 0)
                                                {
                                                    for (int j = 0; j < emeans.item[i].tr_group.Count; j++)
                                                    {
                                                        if (emeans.item[i].tr_group[j].example != null && emeans.item[i].tr_group[j].example.Count > 0)
                                                        {
                                                            foreach (var item4 in emeans.item[i].tr_group[j].example)
                                                            {
                                                                // The heading is added only before the first entry,
                                                                // because the buffer is still empty at that point.
                                                                // Headings end in "\r\n" while entries end in "\n".
                                                                if (string.IsNullOrEmpty(strExample))
                                                                {
                                                                    strExample += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_Example"] + ":\r\n";
                                                                }
                                                                exampleNumber++;
                                                                strExample += "  " + exampleNumber.ToString() + "." + item4 + "\n";
                                                            }
                                                        }
                                                        if (emeans.item[i].tr_group[j].tr != null && emeans.item[i].tr_group[j].tr.Count > 0)
                                                        {
                                                            foreach (var item4 in emeans.item[i].tr_group[j].tr)
                                                            {
                                                                if (string.IsNullOrEmpty(streTrans))
                                                                {
                                                                    streTrans += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_EnMeans"] + ":\r\n";
                                                                }
                                                                enTransNumber++;
                                                                streTrans += "  " + enTransNumber.ToString() + "." + item4 + "\n";
                                                            }
                                                        }
                                                        if (emeans.item[i].tr_group[j].similar_word != null && emeans.item[i].tr_group[j].similar_word.Count > 0)
                                                        {
                                                            foreach (var item4 in emeans.item[i].tr_group[j].similar_word)
                                                            {
                                                                if (string.IsNullOrEmpty(strSimWord))
                                                                {
                                                                    strSimWord += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_SameMeanWords"] + ":\r\n";
                                                                }
                                                                // This is a substring test on the whole buffer,
                                                                // heading included. For example, "run" is dropped if
                                                                // "running" was already added.
                                                                if (!strSimWord.Contains(item4))
                                                                {
                                                                    // Similar words stay on one line, each followed by
                                                                    // ";    ".
                                                                    strSimWord += "  " + item4 + ";    ";
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // Sections are emitted as meanings, then examples,
                                            // then similar words, whatever order they were
                                            // gathered in. Each is followed by a blank line, and
                                            // empty buffers add nothing.
                                            if (!string.IsNullOrEmpty(streTrans))
                                            {
                                                strCont += streTrans + "\n";
                                            }
                                            if (!string.IsNullOrEmpty(strExample))
                                            {
                                                strCont += strExample + "\n";
                                            }
                                            if (!String.IsNullOrEmpty(strSimWord))
                                            {
                                                strCont += strSimWord + "\n";
                                            }
                                        }

                                    }
                                }
                                break;
                        }
                        // This part runs for every lang value, after the switch.
                        if (words.word_result.simple_means != null)
                        {
                            string strDictT = words.word_result.simple_means.ToString();
                            if (!string.IsNullOrEmpty(strDictT))
                            {
                                simple_means means = JsonConvert.DeserializeObject<simple_means>(strDictT);
                                if(means.exchange != null)
                                {
                                    string strwording = "";
                                    string strworddone = "";
                                    string strwordpast = "";
                                    string strwordpl = "";
                                    string strwordThird = "";

                                    // Each of the five word-form lists becomes one line: the
                                    // heading once, then every form followed by ";    ". For
                                    // example, word_past ["ran"] gives "  <heading>:  ran;    ".
                                    exchange ex = means.exchange;
                                    if (ex.word_ing != null && ex.word_ing.Count > 0)
                                    {
                                        foreach (string item2 in ex.word_ing)
                                        {
                                            if (string.IsNullOrEmpty(strwording))
                                            {
                                                strwording += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_WordDoing"] + ":";
                                            }
                                            strwording += "  " + item2 + ";    ";
                                        }
                                    }
                                    if(ex.word_done != null && ex.word_done.Count > 0)
                                    {
                                        foreach (string item2 in ex.word_done)
                                        {
                                            if (string.IsNullOrEmpty(strworddone))
                                            {
                                                strworddone += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_WordDone"] + ":";
                                            }
                                            strworddone += "  " + item2 + ";    ";
                                        }
                                    }
                                    if (ex.word_past != null && ex.word_past.Count > 0)
                                    {
                                        foreach (string item2 in ex.word_past)
                                        {
                                            if (string.IsNullOrEmpty(strwordpast))
                                            {
                                                strwordpast += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_WordPast"] + ":";
                                            }
                                            strwordpast += "  " + item2 + ";    ";
                                        }
                                    }
                                    if (ex.word_pl != null && ex.word_pl.Count > 0)
                                    {
                                        foreach (string item2 in ex.word_pl)
                                        {
                                            if (string.IsNullOrEmpty(strwordpl))
                                            {
                                                strwordpl += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_Wordpl"] + ":";
                                            }
                                            strwordpl += "  " + item2 + ";    ";
                                        }
                                    }
                                    if (ex.word_third != null && ex.word_third.Count > 0)
                                    {
                                        foreach (string item2 in ex.word_third)
                                        {
                                            if (string.IsNullOrEmpty(strwordThird))
                                            {
                                                strwordThird += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_WordThird"] + ":";
                                            }
                                            strwordThird += "  " + item2 + ";    ";
                                        }
                                    }
                                    // The form lines are appended in the fixed order ing, done,
                                    // past, plural, third person, and empty lists produce no line.
                                    if (!string.IsNullOrEmpty(strwording))
                                    {
                                        strCont += strwording + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(strworddone))
                                    {
                                        strCont += strworddone + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(strwordpast))
                                    {
                                        strCont += strwordpast + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(strwordpl))
                                    {
                                        strCont += strwordpl + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(strwordThird))
                                    {
                                        strCont += strwordThird + "\n";
                                    }
                                }

                                // Only the parts of the first symbol are read.
                                if (means != null && means.symbols != null && means.symbols.Count > 0)
                                {
                                    string strmeans = "";
                                    foreach (parts parts in (means.symbols.FirstOrDefault()).parts)
                                    {
                                        if (parts.means != null && parts.means.Count > 0)
                                        {
                                            // lang 1: the part label goes on its own line, then
                                            // its means on one line separated by commas with no
                                            // trailing comma. For example, ["a","b"] gives "    a,
                                            // b\n".
                                            if (lang == 1)
                                            {
                                                string strlike = "";
                                                if (!string.IsNullOrEmpty(parts.part))
                                                {
                                                    strmeans += "  " + parts.part + "\n";
                                                }
                                                // The comma is skipped on the last element, so a
                                                // single meaning appears without any separator.
                                                for (int j = 0; j < parts.means.Count; j++)
                                                {
                                                    if (j == parts.means.Count - 1)
                                                    {
                                                        strlike += "  " + parts.means[j];
                                                    }
                                                    else
                                                    {
                                                        strlike += "  " + parts.means[j] + ",";
                                                    }
                                                   
                                                }
                                                if (!string.IsNullOrEmpty(strlike))
                                                {
                                                    strmeans += "  " + strlike + "\n";
                                                }
                                            }
                                            else if (lang == 0)
                                            {
                                                // lang 0: each means entry is an object that is
                                                // turned back into JSON text and parsed as zhMeans.
                                                // That gives a part line, a word_mean line, then its
                                                // means joined by "，" and followed by a blank line.
                                                foreach (object item2 in parts.means)
                                                {
                                                    zhMeans zhmeans = JsonConvert.DeserializeObject<zhMeans>(item2.ToString());

                                                    if (zhmeans != null)
                                                    {
                                                        strmeans += "  " + zhmeans.part + "\n";
                                                        strmeans += "  " + zhmeans.word_mean + "\n";
                                                        string strwordmeans = "";

                                                        if (zhmeans.means != null && zhmeans.means.Count > 0)
                                                        {
                                                            foreach (string item5 in zhmeans.means)
                                                            {
                                                                strwordmeans += "  " + item5 + "，";
                                                            }
                                                            strwordmeans += "\n\n";
                                                        }
                                                        strmeans += strwordmeans;
                                                    }

                                                }
                                            }
                                        }
                                    }
                                    // Appended even when no part produced text, which then adds
                                    // just a newline.
                                    strCont += strmeans + "\n";
                                }

                            }

                        }

                            // Runs for every lang value and appends general_knowledge's own
                            // ToString text without a trailing newline.
                            if (words.word_result.general_knowledge != null)
                            {
                            string strgeneral_knowledge = words.word_result.general_knowledge.ToString();
                            if (!string.IsNullOrEmpty(strgeneral_knowledge))
                            {
                                general_knowledge general_knowledge = JsonConvert.DeserializeObject<general_knowledge>(strgeneral_knowledge);
                                // If deserialization yields null, the ?. gives null and only the
                                // two leading spaces are added.
                                strCont += "  " + general_knowledge?.ToString();
                            }

                        }

                    }
                }
            }

            // Each section above adds to the result only when its data is present and non-empty.
            return strCont;
        }

    }
}
