/*
 * Test helpers that drive a WebForms page over HTTP and inspect each response by applying regular
 * expressions to the raw HTML. WebFormsClient signs in through a stub page in its constructor and
 * keeps that session in its own cookie jar. Open then fetches the bid page, and PostBack rebuilds
 * the next request from the previous WebPage's FormFields, overrides chosen fields and posts to
 * the form's action. WebPage reads input values, labels, dropdowns and script-emitted messages out
 * of one response. TestDb reloads the sample SQL and runs parameterised scalar queries, so tests
 * can reset state before driving the site and check rows afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace BondBid.Tests
{
    /// <summary>
    /// A page as the browser received it: its form fields, messages and redirect.
    /// </summary>
    public class WebPage
    {
        public string Html;
        public HttpStatusCode Status;
        public string Location;

        public string Value(string sName)
        {
            // Matches the first input tag carrying this exact name, whatever the attribute order;
            // returns null when no such input exists, and "" when it has no value attribute.
            Match objMatch = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(sName) + "\"[^>]*>");
            return objMatch.Success ? Attribute(objMatch.Value, "value") ?? "" : null;
        }

        public string Text(string sId)
        {
            // The \1 backreference makes the closing tag the same kind as the opening one, and the
            // lazy match ends at the first such closing tag; Singleline lets the content span
            // lines.
            Match objMatch = Regex.Match(Html, "<(span|td)[^>]*id=\"" + Regex.Escape(sId) + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
            return objMatch.Success ? WebUtility.HtmlDecode(objMatch.Groups[2].Value.Trim()) : null;
        }

        public bool IsDisabled(string sId)
        {
            Match objMatch = Regex.Match(Html, "<(input|select)[^>]*id=\"" + Regex.Escape(sId) + "\"[^>]*>");
            // Asserting here makes a missing control fail the test instead of reading as enabled.
            Assert.True(objMatch.Success, sId + " not on the page");
            return objMatch.Value.Contains("disabled=\"disabled\"");
        }

        public List<string> Options(string sName)
        {
            // Returns each option's decoded display text in page order, not its value.
            return Regex.Matches(SelectHtml(sName), "<option[^>]*>(.*?)</option>").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
        }

        public string Selected(string sName)
        {
            // Two alternatives cover selected appearing before or after value: for option
            // selected="selected" value="B" group 1 holds B, and for option value="B"
            // selected="selected" group 2 does.
            Match objMatch = Regex.Match(SelectHtml(sName), "<option[^>]*selected=\"selected\"[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected=\"selected\"");
            if (objMatch.Success)
            {
                return WebUtility.HtmlDecode(objMatch.Groups[1].Success && objMatch.Groups[1].Value != "" ? objMatch.Groups[1].Value : objMatch.Groups[2].Value);
            }
            // With no selected option, the first option's value is used, as a browser would post
            // it.
            Match objFirst = Regex.Match(SelectHtml(sName), "<option[^>]*value=\"([^\"]*)\"");
            return objFirst.Success ? WebUtility.HtmlDecode(objFirst.Groups[1].Value) : null;
        }

        /// <summary>
        /// The messages shown through ShowCustomizedErrorMessage on this response.
        /// </summary>
        public string Messages
        {
            get
            {
                // Each match is one script call of the form 'customErrorMessage'…})("text"); on a
                // single line, because '.' does not cross newlines here; the literal is unescaped,
                // and the result is an empty string when there are none.
                return string.Join("\n", Regex.Matches(Html, "'customErrorMessage'.*?\\}\\)\\(\"(.*?)\"\\);")
                    .Select(m => Regex.Unescape(m.Groups[1].Value)));
            }
        }

        private string SelectHtml(string sName)
        {
            Match objMatch = Regex.Match(Html, "<select[^>]*name=\"" + Regex.Escape(sName) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            Assert.True(objMatch.Success, sName + " not on the page");
            return objMatch.Groups[1].Value;
        }

        internal static string Attribute(string sTag, string sName)
        {
            // The leading \s keeps "name" from matching inside a longer attribute such as
            // "data-name"; the name is not regex-escaped and the match ignores case.
            Match objMatch = Regex.Match(sTag, "\\s" + sName + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return objMatch.Success ? WebUtility.HtmlDecode(objMatch.Groups[1].Value) : null;
        }

        /// <summary>
        /// The fields a browser would post: enabled inputs, checked boxes, selected options.
        /// </summary>
        internal List<KeyValuePair<string, string>> FormFields()
        {
            var lstFields = new List<KeyValuePair<string, string>>();
            foreach (Match objInput in Regex.Matches(Html, "<input[^>]*>"))
            {
                string sTag = objInput.Value, sName = Attribute(sTag, "name"), sType = Attribute(sTag, "type") ?? "text";
                // Buttons are left out here because PostBack adds only the one that was clicked.
                if (sName == null || sTag.Contains("disabled=\"disabled\"") || sType == "submit" || sType == "image")
                {
                    continue;
                }
                // Unchecked boxes and radios are not posted at all, matching browser behaviour.
                if ((sType == "checkbox" || sType == "radio") && !sTag.Contains("checked=\"checked\""))
                {
                    continue;
                }
                // A checkbox without a value attribute posts "on"; other inputs post "".
                lstFields.Add(new KeyValuePair<string, string>(sName, Attribute(sTag, "value") ?? (sType == "checkbox" ? "on" : "")));
            }
            foreach (Match objSelect in Regex.Matches(Html, "<select([^>]*)>", RegexOptions.Singleline))
            {
                string sName = Attribute(objSelect.Value, "name");
                // A select is posted only when it is enabled and has at least one option, with the
                // value Selected resolves.
                if (!objSelect.Value.Contains("disabled=\"disabled\"") && Options(sName).Count > 0)
                {
                    lstFields.Add(new KeyValuePair<string, string>(sName, Selected(sName)));
                }
            }
            return lstFields;
        }
    }

    /// <summary>
    /// Drives a WebForms site over HTTP as a desktop browser would, with its own cookies.
    /// </summary>
    public class WebFormsClient
    {
        /// <summary>
        /// Environment variables override the default local addresses.
        /// </summary>
        public static readonly string ClientUrl = Environment.GetEnvironmentVariable("CLIENT_URL") ?? "http://127.0.0.1:8091";
        public static readonly string AdminUrl = Environment.GetEnvironmentVariable("ADMIN_URL") ?? "http://127.0.0.1:8092";
        public const string PagePath = "/src/frmBondBidTransactionNew.aspx";

        private readonly HttpClient objHttp;
        private readonly string sBaseUrl;

        public WebFormsClient(string sBaseUrl, string sUserId, string sGroupId)
        {
            this.sBaseUrl = sBaseUrl;
            // Redirects are not followed, so a 302 and its Location reach the test; the cookie
            // container holds the sign-in session for this instance only.
            objHttp = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
            objHttp.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0.0.0 Safari/537.36");
            // Sign-in happens during construction and its response is ignored; the ids are
            // concatenated into the query without encoding.
            Get("/stubs/SignIn.aspx?UserId=" + sUserId + "&GroupId=" + sGroupId + "&ReturnUrl=/");
        }

        public static WebFormsClient Client()
        {
            return new WebFormsClient(ClientUrl, "C1001", "G01");
        }

        public static WebFormsClient Admin(string sUserId = "ADMIN1", string sGroupId = "")
        {
            return new WebFormsClient(AdminUrl, sUserId, sGroupId);
        }

        public WebPage Open(string sBondCode, string sQuery = "BidMode=1")
        {
            // Requiring 200 means a redirect away from the page fails the test here.
            WebPage objPage = Get(PagePath + "?BondCode=" + sBondCode + "&" + sQuery);
            Assert.Equal(HttpStatusCode.OK, objPage.Status);
            return objPage;
        }

        public WebPage Get(string sPath)
        {
            // Blocks on the task, so every call is synchronous.
            return Read(objHttp.GetAsync(sBaseUrl + sPath).Result);
        }

        /// <summary>
        /// Posts the page back: sTarget is an auto-postback control's name (__EVENTTARGET) or, with bButton, a button's name.
        /// A null value in arrFields leaves the field out (an unticked box).
        /// </summary>
        public WebPage PostBack(WebPage objPage, string sTarget, bool bButton, params (string sName, string sValue)[] arrFields)
        {
            // Starts from what the browser would post, so hidden inputs such as view state carry
            // over to the next request.
            var lstFields = objPage.FormFields();
            foreach (var objField in arrFields)
            {
                // Removing every existing pair first makes an override replace the field rather
                // than duplicate it; a null value leaves it removed.
                lstFields.RemoveAll(f => f.Key == objField.sName);
                if (objField.sValue != null)
                {
                    lstFields.Add(new KeyValuePair<string, string>(objField.sName, objField.sValue));
                }
            }
            lstFields.RemoveAll(f => f.Key == "__EVENTTARGET");
            // A button click sends an empty event target plus the button's own name and value
            // pair; an auto-postback sends the control's name as the target.
            lstFields.Add(new KeyValuePair<string, string>("__EVENTTARGET", bButton ? "" : sTarget));
            if (bButton)
            {
                Match objButton = Regex.Match(objPage.Html, "<input[^>]*type=\"submit\"[^>]*name=\"" + Regex.Escape(sTarget) + "\"[^>]*>");
                lstFields.Add(new KeyValuePair<string, string>(sTarget, WebPage.Attribute(objButton.Value, "value")));
            }
            Match objAction = Regex.Match(objPage.Html, "<form[^>]*action=\"([^\"]*)\"");
            string sAction = WebUtility.HtmlDecode(objAction.Groups[1].Value);
            // An absolute action is appended to the base URL; a relative one such as "./frmX.aspx"
            // becomes base + "/src/frmX.aspx", the folder PagePath uses.
            string sUrl = sAction.StartsWith("/") ? sBaseUrl + sAction : sBaseUrl + "/src/" + sAction.TrimStart('.', '/');
            WebPage objResult = Read(objHttp.PostAsync(sUrl, new FormUrlEncodedContent(lstFields)).Result);
            // Both 200 and 302 count as success, and the response body becomes the failure
            // message.
            Assert.True(objResult.Status == HttpStatusCode.OK || objResult.Status == HttpStatusCode.Found, objResult.Html);
            return objResult;
        }

        private static WebPage Read(HttpResponseMessage objResponse)
        {
            return new WebPage
            {
                Html = objResponse.Content.ReadAsStringAsync().Result,
                Status = objResponse.StatusCode,
                Location = objResponse.Headers.Location == null ? null : WebUtility.UrlDecode(objResponse.Headers.Location.OriginalString)
            };
        }
    }

    /// <summary>
    /// The test database: reset to the sample data, and read.
    /// </summary>
    public static class TestDb
    {
        private const string CON_STRING = "Host=127.0.0.1;Port=5432;Database=bondbid;Username=bondbid;Password=bondbid";

        public static void Reset()
        {
            string sDir = AppContext.BaseDirectory;
            // Walks up parent directories from the test binaries until it finds db/sample.sql.
            while (!System.IO.File.Exists(System.IO.Path.Combine(sDir, "db", "sample.sql")))
            {
                sDir = System.IO.Path.GetDirectoryName(sDir.TrimEnd('/'));
            }
            // The whole script runs as a single command.
            Execute(System.IO.File.ReadAllText(System.IO.Path.Combine(sDir, "db", "sample.sql")));
        }

        public static object Scalar(string sQuery, params object[] arrValues)
        {
            using var objCon = new NpgsqlConnection(CON_STRING);
            objCon.Open();
            using var objCmd = new NpgsqlCommand(sQuery, objCon);
            foreach (object objValue in arrValues)
            {
                // The parameters are unnamed, so the query refers to them positionally as $1, $2
                // in the order they are given.
                objCmd.Parameters.Add(new NpgsqlParameter { Value = objValue });
            }
            // Returns the first column of the first row, null when there are no rows, and DBNull
            // for an SQL null.
            return objCmd.ExecuteScalar();
        }

        public static void Execute(string sQuery)
        {
            // Opens a new connection per call and discards the scalar result.
            Scalar(sQuery);
        }
    }
}
