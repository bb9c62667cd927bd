/*
 * Integration tests that run the prefix model UID02102AM against the database named by
 * ZZGeneral.DbName(). Before each test, the DatabaseTest constructor resets ZUPREFXM and the
 * settings, defaults and permission tables. Each test seeds rows with Prefixes or raw Sql, builds
 * a fresh model through Model, calls one operation, and checks two things: the returned entity's
 * Exceptions, flattened to "Name Logistic" pairs, and the stored row read back by Row. Parallel
 * runs are turned off for the whole assembly because every test shares these tables.
 */
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.UserPanel.Tests
{
    /// <summary>
    /// Each test starts on an empty ZUPREFXM with no settings, defaults or data permissions; DEMO
    /// has every right, GUEST only ACCESS, and any other live block signs in nobody.
    /// </summary>
    public class DatabaseTest
    {
        /// <summary>
        /// xUnit constructs the class again for each test, so this reset runs before every one. The
        /// GUEST live block and its ACCESS right are deleted before they are inserted, so exactly
        /// one of each is left however often the tests run.
        /// </summary>
        public DatabaseTest()
        {
            Sql("DELETE FROM ZUPREFXM; DELETE FROM ZZSETTING; DELETE FROM ZZDEFAULT; DELETE FROM ZZDATA_AUTH;"
                + " DELETE FROM ZZDOCS_AUTH WHERE LOGON_ID = 'GUEST'; DELETE FROM ZZLIVE_BLOCK WHERE LIVE_BLOCK = 'GUEST';"
                + " INSERT INTO ZZLIVE_BLOCK VALUES ('GUEST', 'GUEST', 'en'); INSERT INTO ZZDOCS_AUTH VALUES ('UID02102A', 'GUEST', 'ACCESS')");
        }
        /// <summary>
        /// Runs SQL in which {0}, {1}... stand for the VALUES.
        /// </summary>
        protected static void Sql(string SQL, params object[] VALUES)
        {
            StreamContext o = new StreamContext(ZZGeneral.DbName());
            // Every value passes through StreamContext.Parameter, and the SQL gets what that call
            // returns, not the raw value. The text always goes through string.Format, even with no
            // values, so any literal brace in it must be doubled.
            o.Execute(string.Format(SQL, VALUES.Select(v => o.Parameter(v)).ToArray()));
        }
        /// <summary>
        /// A row for each code: name "Name CODE", value "VCODE".
        /// </summary>
        protected static void Prefixes(params string[] CODES)
        {
            foreach (string CODE in CODES)
            {
                // Prefixes("B", "A", "C") inserts B, A and C in that order, named "Name B" and so
                // on with values "VB" and so on. The Lookup test relies on "vb" appearing in the
                // value but not in the name.
                Sql("INSERT INTO ZUPREFXM (PREFIX_CODE, PREFIX_NAME01, PREFIX_VALUE) VALUES ({0}, {1}, {2})", CODE, "Name " + CODE, "V" + CODE);
            }
        }
        protected static VContexts Row(string CODE)
        {
            StreamContext o = new StreamContext(ZZGeneral.DbName());
            // FirstOrDefault gives null when no row has the code, which is how the tests show that
            // a refused add or a delete left nothing stored.
            return o.Rows("SELECT * FROM ZUPREFXM WHERE PREFIX_CODE = " + o.Parameter(CODE)).FirstOrDefault();
        }
    }

    public class UID02102AMTest : DatabaseTest
    {
        // As UID02102AUI joins the model: Trans, ZZLiveBlock and ZZLOGON_ID set, then Initialize().
        private static UID02102AM Model(string LOGON_ID = "DEMO")
        {
            UID02102AM o = new UID02102AM();
            o.Trans = new StreamContext(ZZGeneral.DbName());
            // The logon ID doubles as the live block. GUEST gets the block inserted by the
            // constructor, while a code such as NOBODY has none.
            o.ZZLiveBlock = LOGON_ID;
            o.ZZLOGON_ID = LOGON_ID;
            o.Initialize();
            return o;
        }
        private static UID02102AE Entity(string CODE, string NAME = "Invoice")
        {
            // These fixed values are what the AddNew test reads back. LAST_NO 7 and TOTAL_WIDTH 10
            // come back from the row as the strings "7" and "10".
            return new UID02102AE { PREFIX_CODE = CODE, PREFIX_NAME01 = NAME, PREFIX_VALUE = "INV", LAST_NO = 7, TOTAL_WIDTH = 10 };
        }
        private static XEventArgs Args(string UDEF_CODE, params string[] DATA)
        {
            XEventArgs o = new XEventArgs();
            o.UDEF_CODE = UDEF_CODE;
            // DATA is read as key, value pairs: Args("LOOKUP", "LOOKUP_DATA", "vb") sets
            // Data["LOOKUP_DATA"] to "vb".
            for (int i = 0; i < DATA.Length; i += 2)
            {
                o.Data[DATA[i]] = DATA[i + 1];
            }
            return o;
        }
        private static UID02102AE Retrieve(string UDEF_CODE, string CODE, string LOGON_ID = "DEMO", params string[] DATA)
        {
            // DATA follows the optional LOGON_ID, so a call that passes pairs must also name the
            // user, as the Lookup test does with "DEMO".
            return Model(LOGON_ID).Retrieves(Args(UDEF_CODE, DATA), new UID02102AE { PREFIX_CODE = CODE });
        }
        private static string Exceptions(UID02102AE o)
        {
            // Each exception is joined in order, giving for example "PREFIX_CODE
            // DataMiss,PREFIX_NAME01 DataMiss". No exceptions gives an empty string.
            return string.Join(",", o.Exceptions.Select(e => e.Name + " " + e.Logistic));
        }

        [Fact]
        public void AddNew_inserts_the_trimmed_code_with_add_date_user_and_the_users_security_codes()
        {
            // DEMO's data permission supplies the security codes and the right of 30, which the
            // new row is expected to carry.
            Sql("INSERT INTO ZZDATA_AUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_CODE6, SECURITY_RIGHT) VALUES ('DEMO', 'ZUPREFXM', 'HQ', 'X6', 30)");
            UID02102AE o = Model().AddNew(Entity(" AB "));
            Assert.Empty(o.Exceptions);
            Assert.Equal(DATA_STATUS_CODEs.Verified, o.DATA_STATUS_CODE);
            Assert.Equal("HQ", o.USECURITY_CODE1);
            VContexts oRow = Row("AB");
            // The column names are mapped through getValue in the same order as the expected
            // values. An empty ZCHG_DATE shows that an insert sets no change date.
            Assert.Equal(new[] { "Invoice", "INV", "7", "10", "DEMO", "HQ", "X6", "30", "" },
                new[] { "PREFIX_NAME01", "PREFIX_VALUE", "LAST_NO", "TOTAL_WIDTH", "ZADD_USER", "ZSECURITY_CODE1", "ZSECURITY_CODE6", "ZSECURITY_RIGHT", "ZCHG_DATE" }.Select(oRow.getValue));
            Assert.NotEqual("", oRow.getValue("ZADD_DATE"));
        }

        [Fact]
        public void AddNew_refuses_missing_values_an_existing_code_and_a_user_without_the_right()
        {
            Prefixes("AB");
            // A code of a single space counts as missing, as the trimmed code would be blank. Both
            // missing fields are reported, code first.
            Assert.Equal("PREFIX_CODE DataMiss,PREFIX_NAME01 DataMiss", Exceptions(Model().AddNew(Entity(" ", ""))));
            Assert.Equal("PREFIX_CODE DataExist", Exceptions(Model().AddNew(Entity("AB"))));
            // GUEST holds only ACCESS, so the add is refused. The next two checks confirm that CD
            // was not written and that AB kept its seeded name despite the duplicate attempt.
            Assert.Equal("UID02102A NotAddnewRight", Exceptions(Model("GUEST").AddNew(Entity("CD"))));
            Assert.Null(Row("CD"));
            Assert.Equal("Name AB", Row("AB").getValue("PREFIX_NAME01"));
        }

        [Fact]
        public void Update_changes_the_row_with_change_date_and_user_or_refuses()
        {
            Prefixes("AB");
            Assert.Empty(Model().Update(Entity("AB", "Renamed")).Exceptions);
            Assert.Equal("Renamed", Row("AB").getValue("PREFIX_NAME01"));
            Assert.Equal("DEMO", Row("AB").getValue("ZCHG_USER"));
            Assert.Equal("PREFIX_CODE DataNotFd", Exceptions(Model().Update(Entity("ZZ"))));
            Assert.Equal("PREFIX_NAME01 DataMiss", Exceptions(Model().Update(Entity("AB", ""))));
            // The refused GUEST update leaves the name that DEMO set two steps earlier.
            Assert.Equal("UID02102A NotUpdateRight", Exceptions(Model("GUEST").Update(Entity("AB", "Guest"))));
            Assert.Equal("Renamed", Row("AB").getValue("PREFIX_NAME01"));
        }

        [Fact]
        public void Delete_removes_the_row_or_refuses()
        {
            Prefixes("AB", "CD");
            Assert.Equal("UID02102A NotDeleteRight", Exceptions(Model("GUEST").Delete(Entity("AB"))));
            Assert.Empty(Model().Delete(Entity("AB")).Exceptions);
            Assert.Null(Row("AB"));
            Assert.NotNull(Row("CD"));
            // Deleting AB a second time finds nothing, while CD is untouched by the first delete.
            Assert.Equal("PREFIX_CODE DataNotFd", Exceptions(Model().Delete(Entity("AB"))));
        }

        [Fact]
        public void Browse_goes_in_code_order_reports_the_ends_and_reverses_with_ZZOrderByAsc_NO()
        {
            // With the table still empty, FIRST reports DataBlank rather than an end of data.
            Assert.Equal("PREFIX_CODE DataBlank", Exceptions(Retrieve("FIRST", "")));
            Prefixes("B", "A", "C");
            Assert.Equal("A", Retrieve("FIRST", "").PREFIX_CODE);
            Assert.Equal("C", Retrieve("LAST", "").PREFIX_CODE);
            Assert.Equal("B", Retrieve("NEXT", "A").PREFIX_CODE);
            Assert.Equal("B", Retrieve("PREV", "C").PREFIX_CODE);
            Assert.Equal("PREFIX_CODE DataEOF", Exceptions(Retrieve("NEXT", "C")));
            Assert.Equal("PREFIX_CODE DataBOF", Exceptions(Retrieve("PREV", "A")));
            Assert.Equal("Name B", Retrieve("", "B").PREFIX_NAME01);
            // With ZZOrderByAsc set to NO the order is C, B, A. FIRST therefore gives C, NEXT from
            // C gives B, and PREV from C runs off the start.
            Sql("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
            Assert.Equal("C", Retrieve("FIRST", "").PREFIX_CODE);
            Assert.Equal("B", Retrieve("NEXT", "C").PREFIX_CODE);
            Assert.Equal("PREFIX_CODE DataBOF", Exceptions(Retrieve("PREV", "C")));
        }

        [Fact]
        public void Lookup_finds_the_first_match_in_any_column_or_in_the_chosen_one()
        {
            Prefixes("A", "B", "C");
            // A column list that starts with ';' searches every listed column. "vb" is expected to
            // match the value "VB" of row B, regardless of case.
            Assert.Equal("B", Retrieve("LOOKUP", "", "DEMO", "LOOKUP_DATA", "vb", "LOOKUP_COLUMN_NAME", ";ZUPREFXM.PREFIX_CODE;ZUPREFXM.PREFIX_NAME01;ZUPREFXM.PREFIX_VALUE").PREFIX_CODE);
            Assert.Equal("B", Retrieve("LOOKUP", "", "DEMO", "LOOKUP_DATA", "vb", "LOOKUP_COLUMN_NAME", "ZUPREFXM.PREFIX_VALUE").PREFIX_CODE);
            // Searching the name column alone finds nothing, since no name contains "vb". The
            // entity comes back with an empty code and is not Verified.
            UID02102AE o = Retrieve("LOOKUP", "", "DEMO", "LOOKUP_DATA", "vb", "LOOKUP_COLUMN_NAME", "ZUPREFXM.PREFIX_NAME01");
            Assert.Equal("", o.PREFIX_CODE);
            Assert.NotEqual(DATA_STATUS_CODEs.Verified, o.DATA_STATUS_CODE);
        }

        [Fact]
        public void Data_permission_hides_and_protects_rows_of_other_security_codes()
        {
            Prefixes("A", "B");
            // A is given BR and B is given HQ. DEMO is allowed only HQ, so A is skipped when
            // browsing, and updates or deletes of A report DataNotFd while A's row stays as it
            // was.
            Sql("UPDATE ZUPREFXM SET ZSECURITY_CODE1 = CASE PREFIX_CODE WHEN 'A' THEN 'BR' ELSE 'HQ' END");
            Sql("INSERT INTO ZZDATA_AUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1) VALUES ('DEMO', 'ZUPREFXM', 'HQ')");
            Assert.Equal("B", Retrieve("FIRST", "").PREFIX_CODE);
            Assert.Equal("PREFIX_CODE DataNotFd", Exceptions(Model().Update(Entity("A"))));
            Assert.Equal("PREFIX_CODE DataNotFd", Exceptions(Model().Delete(Entity("A"))));
            Assert.Equal("Name A", Row("A").getValue("PREFIX_NAME01"));
        }

        [Fact]
        public void Default_takes_the_registered_defaults_and_keeps_the_rest()
        {
            // The registered defaults replace the entity's "INV" and 10, while its code, name and
            // LAST_NO are kept.
            Sql("INSERT INTO ZZDEFAULT VALUES ('UID02102A', 'PREFIX_VALUE', 'PO'), ('UID02102A', 'TOTAL_WIDTH', '12')");
            UID02102AE o = Model().Default(Entity("AB"));
            Assert.Equal(new object[] { "AB", "Invoice", "PO", 7, 12 }, new object[] { o.PREFIX_CODE, o.PREFIX_NAME01, o.PREFIX_VALUE, o.LAST_NO, o.TOTAL_WIDTH });
        }

        [Fact]
        public void Search_returns_the_matching_rows_of_QID02102A_with_their_keys()
        {
            Prefixes("A", "B", "C");
            // Three conditions are given as T/V pairs: the name contains "Name", the value
            // contains "V", and the code matches "b". Only row B meets all three.
            UID02102AE o = Model().Search(Args("", "T1", "ZUPREFXM.PREFIX_NAME01", "V1", "Name", "T2", "ZUPREFXM.PREFIX_VALUE", "V2", "V", "T3", "PREFIX_CODE", "V3", "b"), new UID02102AE());
            VContexts oRow = Assert.Single(o.Wxf.Rows);
            Assert.Equal("Name B", oRow.getValue("PREFIX_NAME01"));
            Assert.Equal(new UID02102AE { PREFIX_CODE = "B" }.PK_DATA, oRow.getValue("PK_DATA"));
            // With no conditions, all three rows are listed. Setting Top to 2 caps the list at two
            // rows.
            Assert.Equal(3, Model().Search(Args(""), new UID02102AE()).Wxf.Rows.Count);
            XEventArgs oArgs = Args("");
            oArgs.Top = 2;
            Assert.Equal(2, Model().Search(oArgs, new UID02102AE()).Wxf.Rows.Count);
        }

        [Fact]
        public void A_user_without_the_access_right_gets_NotAccessRight()
        {
            Prefixes("A");
            // NOBODY has no live block, so the Retrieve and the Search are both refused with
            // NotAccessRight.
            Assert.Equal("UID02102A NotAccessRight", Exceptions(Retrieve("FIRST", "", "NOBODY")));
            Assert.Equal("UID02102A NotAccessRight", Exceptions(Model("NOBODY").Search(Args(""), new UID02102AE())));
        }
    }
}
