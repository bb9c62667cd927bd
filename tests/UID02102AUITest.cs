/*
 * Runs the UID02102A screen in-process and checks the HTML it returns. Page fakes a request
 * carrying only a query string and captures whatever the handler writes. Post carries every input
 * from the last page forward, sets the event fields and any overrides, and requests again. Click
 * finds the ZZ call behind a visible caption and passes its three arguments to Post. Tests seed
 * rows with Prefixes, start from Open, and check the stored rows with Row.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
    /// <summary>
    /// Each job as a browser runs it: a request through the screen's handler, then clicks on the
    /// page's buttons, which post back every field of the page.
    /// </summary>
    public class UID02102AUITest : DatabaseTest
    {
        private static string Page(string QUERY)
        {
            StringWriter oWriter = new StringWriter();
            // HttpContext.Current is static, so each request replaces the previous context. All
            // posted fields travel in this query string.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/UID02102A.aspx", QUERY), new HttpResponse(oWriter));
            new UID02102AH().ProcessRequest(HttpContext.Current);
            return oWriter.ToString();
        }
        private static string Post(string PAGE, string ARGS, string STATUS, string OPTS, params string[] FIELDS)
        {
            Dictionary<string, string> oFields = new Dictionary<string, string>();
            // The pattern needs name directly before value with one space between. Inputs written
            // any other way are not carried over. Later duplicates overwrite earlier ones.
            foreach (Match o in Regex.Matches(PAGE, "<input name=\"([^\"]*)\" value=\"([^\"]*)\""))
            {
                oFields[HttpUtility.HtmlDecode(o.Groups[1].Value)] = HttpUtility.HtmlDecode(o.Groups[2].Value);
            }
            // These are set after scraping, so the clicked event always overrides what the page
            // held.
            oFields["ZZEventArgs"] = ARGS;
            oFields["ZZEventStatus"] = STATUS;
            oFields["ZZEventOpts"] = OPTS;
            // FIELDS are name/value pairs; an odd count throws on FIELDS[i + 1]. They overwrite
            // scraped values, so passing "" empties a field.
            for (int i = 0; i < FIELDS.Length; i += 2)
            {
                oFields[FIELDS[i]] = FIELDS[i + 1];
            }
            return Page(string.Join("&", oFields.Select(o => HttpUtility.UrlEncode(o.Key) + "=" + HttpUtility.UrlEncode(o.Value))));
        }
        /// <summary>
        /// Clicks what the page shows as TARGET (a button's caption, or a list row's first cell).
        /// </summary>
        private static string Click(string PAGE, string TARGET, params string[] FIELDS)
        {
            // Because "<" must follow the caption, "A" cannot match "Add" and "C" cannot match
            // "Cancel". The first match on the page wins.
            Match o = Regex.Match(PAGE, "onclick=\"ZZ\\('([^']*)','([^']*)','([^']*)'\\)\">(<td>)?" + Regex.Escape(TARGET) + "<");
            Assert.True(o.Success, TARGET + " is not on the page");
            return Post(PAGE, o.Groups[1].Value, o.Groups[2].Value, o.Groups[3].Value, FIELDS);
        }
        private static string Field(string PAGE, string NAME)
        {
            // NAME goes into the pattern unescaped. A missing field yields "", which the
            // refused-access test relies on.
            return HttpUtility.HtmlDecode(Regex.Match(PAGE, "name=\"" + NAME + "\" value=\"([^\"]*)\"").Groups[1].Value);
        }
        private static string Code(string PAGE)
        {
            return Field(PAGE, "Txt_ZUPREFXM_PREFIX_CODE");
        }
        private static string Open()
        {
            // ZZLiveBlock selects the user. DEMO is the user the other tests expect to have
            // rights.
            return Page("ZZLiveBlock=DEMO");
        }

        [Fact]
        public void Open_shows_the_first_record_toolbar_lookup_list_and_custom_fields()
        {
            // B is seeded first, so showing A proves the first record is not the first one
            // inserted.
            Prefixes("B", "A");
            string PAGE = Open();
            Assert.Equal("A", Code(PAGE));
            Assert.Equal("Name A", Field(PAGE, "Txt_ZUPREFXM_PREFIX_NAME01"));
            Assert.Contains(">Next<", PAGE);
            Assert.Contains("name=\"Txt_Quick_Lookup\"", PAGE);
            // The list still shows B while A is on display.
            Assert.Contains("<td>B</td>", PAGE);
            Assert.Contains("<label>Remark <input name=\"Txt_CDF_REMARK\"", PAGE);
        }

        [Fact]
        public void Open_by_link_shows_that_record()
        {
            Prefixes("A", "B");
            Assert.Equal("B", Code(Page("ZZLiveBlock=DEMO&lnk_ZUPREFXM_PREFIX_CODE=B")));
        }

        [Fact]
        public void Browse_moves_through_the_records_and_reports_the_end()
        {
            Prefixes("A", "B", "C");
            string PAGE = Click(Open(), "Next");
            Assert.Equal("B", Code(PAGE));
            // Next on the last record stays on C and reports DataEOF instead of moving.
            PAGE = Click(Click(PAGE, "Last"), "Next");
            Assert.Equal("C", Code(PAGE));
            Assert.Contains("PREFIX_CODE: DataEOF", PAGE);
            Assert.Equal("A", Code(Click(Click(PAGE, "Prev"), "First")));
        }

        [Fact]
        public void Lookup_shows_the_first_match_and_lists_only_matches()
        {
            Prefixes("A", "B", "C");
            // Among the three seeded rows, "vb" finds only B, and the list narrows with it.
            string PAGE = Click(Open(), "Lookup", "Txt_Quick_Lookup", "vb");
            Assert.Equal("B", Code(PAGE));
            Assert.Contains("<td>B</td>", PAGE);
            Assert.DoesNotContain("<td>A</td>", PAGE);
        }

        [Fact]
        public void Picking_a_row_shows_its_record_marked_in_the_list()
        {
            Prefixes("A", "B", "C");
            string PAGE = Click(Open(), "C");
            Assert.Equal("C", Code(PAGE));
            Assert.Matches("<tr class=\"current\"[^>]*><td>C</td>", PAGE);
        }

        [Fact]
        public void The_tab_brings_back_the_kept_lookup_and_record()
        {
            Prefixes("A", "B", "C");
            // Next is posted with the lookup box emptied. The kept "vb" must therefore come from
            // the server when the tab is clicked.
            string PAGE = Click(Click(Open(), "Lookup", "Txt_Quick_Lookup", "vb"), "Next", "Txt_Quick_Lookup", "");
            Assert.Equal("C", Code(PAGE));
            PAGE = Click(PAGE, "UID02102A");
            Assert.Equal("vb", Field(PAGE, "Txt_Quick_Lookup"));
            Assert.Equal("C", Code(PAGE));
            Assert.DoesNotContain("<td>A</td>", PAGE);
            // A second round clears Txt_Quick_Field as well. A new lookup after the tab must still
            // find C.
            PAGE = Click(Click(Open(), "Lookup", "Txt_Quick_Lookup", "b", "Txt_Quick_Field", ""), "UID02102A");
            Assert.Equal("C", Code(Click(PAGE, "Lookup", "Txt_Quick_Lookup", "c")));
        }

        [Fact]
        public void Add_saves_a_new_row_and_shows_DataMiss_for_an_empty_name()
        {
            string PAGE = Click(Open(), "Add");
            // After Add the code field must not be read-only.
            Assert.DoesNotContain("name=\"Txt_ZUPREFXM_PREFIX_CODE\" value=\"\" readonly", PAGE);
            PAGE = Click(PAGE, "Save", "Txt_ZUPREFXM_PREFIX_CODE", "N", "Txt_ZUPREFXM_PREFIX_NAME01", "");
            Assert.Contains("PREFIX_NAME01: DataMiss", PAGE);
            Assert.Null(Row("N"));
            // The code is not posted again here, so this relies on the page carrying N back. A
            // 41-character name is refused with a message under the screen's id.
            PAGE = Click(PAGE, "Save", "Txt_ZUPREFXM_PREFIX_NAME01", new string('N', 41), "Txt_ZUPREFXM_PREFIX_VALUE", "NV", "Txt_ZUPREFXM_TOTAL_WIDTH", "8");
            Assert.Contains("<li>UID02102A: ", PAGE);
            Assert.Null(Row("N"));
            PAGE = Click(PAGE, "Save", "Txt_ZUPREFXM_PREFIX_NAME01", "New", "Txt_ZUPREFXM_PREFIX_VALUE", "NV", "Txt_ZUPREFXM_TOTAL_WIDTH", "8");
            // The add user is stamped from the ZZLiveBlock user.
            Assert.Equal("DEMO", Field(PAGE, "Txt_ZUPREFXM_UZADD_USER"));
            Assert.Equal("8", Row("N").getValue("TOTAL_WIDTH"));
            // A successful save returns to a view that offers Add again.
            Assert.Contains(">Add<", PAGE);
        }

        [Fact]
        public void Edit_saves_the_changes_with_the_code_locked()
        {
            Prefixes("A");
            string PAGE = Click(Open(), "Edit");
            Assert.Contains("name=\"Txt_ZUPREFXM_PREFIX_CODE\" value=\"A\" readonly", PAGE);
            PAGE = Click(PAGE, "Save", "Txt_ZUPREFXM_PREFIX_NAME01", "Changed");
            Assert.Equal("Changed", Row("A").getValue("PREFIX_NAME01"));
            Assert.Equal("DEMO", Field(PAGE, "Txt_ZUPREFXM_UZCHG_USER"));
        }

        [Fact]
        public void Delete_removes_the_record_and_shows_the_next()
        {
            Prefixes("A", "B");
            Assert.Equal("B", Code(Click(Open(), "Delete")));
            Assert.Null(Row("A"));
        }

        [Fact]
        public void Cancel_goes_back_to_the_first_record_in_view()
        {
            Prefixes("A", "B");
            // Cancel from Add returns to A, not to B, where Add was clicked.
            string PAGE = Click(Click(Click(Open(), "Next"), "Add"), "Cancel");
            Assert.Equal("A", Code(PAGE));
            Assert.Equal("VIEW", Field(PAGE, "ZZVIEW_STATUS_CODE"));
        }

        [Fact]
        public void A_user_action_keeps_the_record_and_moves_the_status_on()
        {
            Prefixes("A", "B");
            // An action posted directly keeps the shown record and echoes the given status back.
            string PAGE = Post(Open(), "PRINT;X", "UPDATE", "");
            Assert.Equal("A", Code(PAGE));
            Assert.Equal("UPDATE", Field(PAGE, "ZZVIEW_STATUS_CODE"));
        }

        [Fact]
        public void A_user_without_a_right_is_refused_and_nothing_changes()
        {
            Prefixes("A");
            string PAGE = Page("ZZLiveBlock=NOBODY");
            Assert.Contains("UID02102A: NotAccessRight", PAGE);
            // Refused access shows no code field at all, so Field returns "".
            Assert.Equal("", Code(PAGE));
            Assert.DoesNotContain("<td>A</td>", PAGE);
            // GUEST can open the screen, but Delete is refused and row A stays.
            PAGE = Click(Page("ZZLiveBlock=GUEST"), "Delete");
            Assert.Contains("UID02102A: NotDeleteRight", PAGE);
            Assert.NotNull(Row("A"));
        }
    }
}
