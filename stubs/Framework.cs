// Stand-in for the Ixlelin framework's core: the action base, event data, trace, and the registry
// (settings, defaults, grants, data permissions, sign-in live blocks, captions, custom fields,
// statements) kept in the PostgreSQL tables of stubs/registry.sql.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;

namespace Ixlelin.Framework
{
    /// <summary>
    /// What the framework's objects share: the database, the signed-in user and the screen.
    /// </summary>
    public class XObject
    {
        private StreamContext _Trans;
        private string _DbName = "";
        private string _ZZLiveBlock = "";
        private string _ZZLOGON_ID = "";
        private string _UID_CODE = "";
        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }
        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }
        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }
        public string ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }
        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }
        /// <summary>
        /// Rows of a registry select; {0}, {1}... in SQL stand for the VALUES, passed as parameters.
        /// </summary>
        protected List<VContexts> Rows(string SQL, params object[] VALUES)
        {
            StreamContext oTrans = Trans ?? new StreamContext(DbName);
            return oTrans.Rows(string.Format(SQL, VALUES.Select(o => oTrans.Parameter(o)).ToArray()));
        }
    }

    /// <summary>
    /// Values by name; a missing one reads as "".
    /// </summary>
    public class XData : Dictionary<string, string>
    {
        public new string this[string KEY]
        {
            get { string o; return TryGetValue(KEY, out o) ? o : ""; }
            set { base[KEY] = value; }
        }
    }

    public class XEventArgs
    {
        private string _UDEF_CODE = "";
        private string _Events = "";
        private string _STATUS_CODE = "";
        private string _Sender = "";
        private int _Top = 0;
        private XData _Data = new XData();
        public string UDEF_CODE
        {
            get { return _UDEF_CODE; }
            set { _UDEF_CODE = value; }
        }
        public string Events
        {
            get { return _Events; }
            set { _Events = value; }
        }
        public string STATUS_CODE
        {
            get { return _STATUS_CODE; }
            set { _STATUS_CODE = value; }
        }
        public string Sender
        {
            get { return _Sender; }
            set { _Sender = value; }
        }
        public int Top
        {
            get { return _Top; }
            set { _Top = value; }
        }
        public XData Data
        {
            get { return _Data; }
        }
    }

    public class DATA_STATUS_CODEs
    {
        public const string Verified = "Verified";
    }

    public class ZZTrace
    {
        private static bool _IXLELIN_DEBUG_LOG = false;
        public static bool IXLELIN_DEBUG_LOG
        {
            get { return _IXLELIN_DEBUG_LOG; }
            set { _IXLELIN_DEBUG_LOG = value; }
        }
        public static void Debug(string ZFILE_NAME, string MESSAGE)
        {
            if (_IXLELIN_DEBUG_LOG)
            {
                Console.Error.WriteLine(ZFILE_NAME + ": " + MESSAGE);
            }
        }
        public static void Error(string ZFILE_NAME, object MESSAGE)
        {
            Console.Error.WriteLine(ZFILE_NAME + ": " + MESSAGE);
        }
    }

    /// <summary>
    /// A screen's action: OnInit, Process (which dispatches ZZEventArgs, "ACTION;UDEF"), Render.
    /// </summary>
    public class BaseAction : XObject
    {
        private string _ZZEventArgs = "";
        private string _ZZVIEW_STATUS_CODE = "";
        public string ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value; }
        }
        public string ZZVIEW_STATUS_CODE
        {
            get { return _ZZVIEW_STATUS_CODE; }
            set { _ZZVIEW_STATUS_CODE = value; }
        }
        public virtual void OnInit(HttpContext objHttpContext)
        {
        }
        public virtual void Render(HtmlTextWriter objTextWriter)
        {
        }
        public virtual void OnRetrieve(string cDefined_Code)
        {
        }
        public virtual void OnDefault()
        {
        }
        public virtual void OnAddNew()
        {
        }
        public virtual void OnUpdate()
        {
        }
        public virtual void OnDelete()
        {
        }
        public virtual void OnUserDef(string cAction_Code, string cDefined_Code)
        {
        }
        public virtual void Process()
        {
            string[] oArgs = (ZZEventArgs + ";").Split(';');
            switch (oArgs[0])
            {
                case "":
                    OnRetrieve("");
                    break;
                case "RETRIEVE":
                    OnRetrieve(oArgs[1]);
                    break;
                case "DEFAULT":
                    OnDefault();
                    break;
                case "SAVE":
                    if (ZZVIEW_STATUS_CODE == "ADDNEW")
                    {
                        OnAddNew();
                    }
                    else if (ZZVIEW_STATUS_CODE == "UPDATE")
                    {
                        OnUpdate();
                    }
                    break;
                case "DELETE":
                    OnDelete();
                    break;
                default:
                    OnUserDef(oArgs[0], oArgs[1]);
                    break;
            }
        }
    }

    public class ZZSetting : XObject
    {
        /// <summary>
        /// The registered YES/NO of SETTING_CODE, else DEFAULT_VALUE, is YES.
        /// </summary>
        public bool getBoolean(string SETTING_CODE, string DEFAULT_VALUE)
        {
            foreach (VContexts o in Rows("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = {0}", SETTING_CODE))
            {
                DEFAULT_VALUE = o.getValue("SETTING_VALUE");
            }
            return DEFAULT_VALUE == "YES";
        }
    }

    public class ZZDefault : XObject
    {
        public string getDefault(string COLUMN_NAME, string VALUE)
        {
            foreach (VContexts o in Rows("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = {0} AND COLUMN_NAME = {1}", UID_CODE, COLUMN_NAME))
            {
                VALUE = o.getValue("DEFAULT_VALUE");
            }
            return VALUE;
        }
        public int getDefault(string COLUMN_NAME, int VALUE)
        {
            return int.Parse(getDefault(COLUMN_NAME, VALUE.ToString()));
        }
    }

    public class ZZDocsPermission : XObject
    {
        public bool AccessRight(string UID_CODE, string LOGON_ID, string RIGHT_CODE)
        {
            return Rows("SELECT 1 FROM ZZDOCS_AUTH WHERE UID_CODE = {0} AND LOGON_ID = {1} AND RIGHT_CODE = {2}", UID_CODE, LOGON_ID, RIGHT_CODE).Count > 0;
        }
    }

    /// <summary>
    /// The user's security codes on TABLE_NAME: the rows they may reach carry the same codes.
    /// </summary>
    public class ZZDataPermission : XObject
    {
        private string _TABLE_NAME = "";
        private VContexts _ACCESS_AUTH = new VContexts();
        public string TABLE_NAME
        {
            get { return _TABLE_NAME; }
            set { _TABLE_NAME = value; }
        }
        public VContexts ACCESS_AUTH
        {
            get { return _ACCESS_AUTH; }
        }
        public void DataAccessRight()
        {
            _ACCESS_AUTH = Rows("SELECT * FROM ZZDATA_AUTH WHERE LOGON_ID = {0} AND TABLE_NAME = {1}", ZZLOGON_ID, TABLE_NAME).FirstOrDefault() ?? new VContexts();
        }
        public void AccessCondition(Condition objCondition)
        {
            for (int i = 1; i <= 6; i++)
            {
                if (_ACCESS_AUTH.getValue("SECURITY_CODE" + i) != "")
                {
                    objCondition.Equals("ZSECURITY_CODE" + i, _ACCESS_AUTH.getValue("SECURITY_CODE" + i));
                }
            }
        }
        public void UpdateCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }
        public void DeleteCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }
    }

    /// <summary>
    /// Sign-in stand-in: a live block names a signed-in user (LOGON_ID, LOGON_LANG) in ZZLIVE_BLOCK.
    /// </summary>
    public class XLiveManagement : XObject
    {
        private static XLiveManagement _Instance = new XLiveManagement();
        public static XLiveManagement getInstance()
        {
            return _Instance;
        }
        public VContexts this[string LIVE_BLOCK]
        {
            get { return Rows("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE_BLOCK WHERE LIVE_BLOCK = {0}", LIVE_BLOCK).FirstOrDefault() ?? new VContexts(); }
        }
    }

    public class ZZCaptions : XObject
    {
        private List<VContexts> _Captions = new List<VContexts>();
        public void LoadCaption()
        {
            _Captions = Rows("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION");
        }
        public string Caption(string UID_CODE, string LABEL_ID)
        {
            VContexts o = _Captions.FirstOrDefault(c => c.getValue("UID_CODE") == UID_CODE && c.getValue("LABEL_ID") == LABEL_ID);
            return o == null ? LABEL_ID : o.getValue("CAPTION");
        }
    }

    /// <summary>
    /// The custom fields registered for UID_CODE, in ORDINAL order.
    /// </summary>
    public class ZZCDF : XObject
    {
        private List<VContexts> _ZZCDFS = new List<VContexts>();
        public List<VContexts> ZZCDFS
        {
            get { return _ZZCDFS; }
        }
        public void Process()
        {
            _ZZCDFS = Rows("SELECT * FROM ZZCDF WHERE UID_CODE = {0} ORDER BY ORDINAL", UID_CODE);
        }
    }

    public class XOption : XObject
    {
    }

    /// <summary>
    /// Dependencies between a screen's fields; the registry holds none, so Depends stays empty.
    /// </summary>
    public class XDepend : XObject
    {
        private List<VContexts> _Depends = new List<VContexts>();
        public List<VContexts> Depends
        {
            get { return _Depends; }
        }
        public void Process()
        {
        }
    }
}

namespace Ixlelin.Framework.Business
{
    public class BLogic : XObject
    {
    }

    public class ZZHDKeyLib : XObject
    {
    }

    public class ZZCOLUMN : XObject
    {
        private bool _PK_COLUMN_BIT = false;
        public bool PK_COLUMN_BIT
        {
            get { return _PK_COLUMN_BIT; }
        }
        public void getDefault(string TABLE_NAME, string COLUMN_NAME)
        {
            _PK_COLUMN_BIT = Trans.PrimaryKey(TABLE_NAME).Contains(COLUMN_NAME, StringComparer.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Loads a registered statement (select items TABLE.COLUMN, from, order) into oZZQLite.
    /// </summary>
    public class ZZSQLStatement : XObject
    {
        private int _Restrict = 0;
        private ZZQLite _oZZQLite;
        public int Restrict
        {
            get { return _Restrict; }
            set { _Restrict = value; }
        }
        public ZZQLite oZZQLite
        {
            get { return _oZZQLite; }
        }
        public void Process(string USQL_CODE)
        {
            _oZZQLite = new ZZQLite(Trans, Rows("SELECT * FROM ZZSQLSTATEMENT WHERE USQL_CODE = {0}", USQL_CODE).First());
        }
    }

    public class ZZQLite
    {
        private StreamContext _Trans;
        private VContexts _Statement;
        private List<AttributeMapping> _AttributeMappings;
        private List<string> _Wheres = new List<string>();
        private string _SQLStatement = "";
        public ZZQLite(StreamContext Trans, VContexts Statement)
        {
            _Trans = Trans;
            _Statement = Statement;
            _AttributeMappings = Statement.getValue("SQL_SELECT").Split(',').Select(o => o.Trim().Split('.'))
                .Select(o => new AttributeMapping { TableName = o[0], ColumnName = o[1] }).ToList();
        }
        public List<AttributeMapping> AttributeMappings
        {
            get { return _AttributeMappings; }
        }
        public string SQLStatement
        {
            get { return _SQLStatement; }
        }
        /// <summary>
        /// VALUE is contained in the column (mode "") or in any of the ';'-separated columns (mode
        /// ZZLOOKUP_ANY_COLUMN); columns that are not select items, or an empty VALUE, add nothing.
        /// </summary>
        public void AddXWhereClause(string MODE, string COLUMN_NAMES, string VALUE)
        {
            string[] oNames = MODE == "ZZLOOKUP_ANY_COLUMN" ? COLUMN_NAMES.Split(';') : new string[] { COLUMN_NAMES };
            List<string> oTerms = _AttributeMappings
                .Where(o => oNames.Any(n => n.Equals(o.TableName + "." + o.ColumnName, StringComparison.OrdinalIgnoreCase) || n.Equals(o.ColumnName, StringComparison.OrdinalIgnoreCase)))
                .Select(o => string.Format(StreamContext.CONTAINS, o.TableName + "." + o.ColumnName, _Trans.Parameter(VALUE))).ToList();
            if (VALUE != "" && oTerms.Count > 0)
            {
                _Wheres.Add("(" + string.Join(" OR ", oTerms) + ")");
            }
        }
        public void Make()
        {
            _SQLStatement = "SELECT " + string.Join(", ", _AttributeMappings.Select(o => o.TableName + "." + o.ColumnName))
                + " FROM " + _Statement.getValue("SQL_FROM") + (_Wheres.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _Wheres))
                + (_Statement.getValue("SQL_ORDER") == "" ? "" : " ORDER BY " + _Statement.getValue("SQL_ORDER"));
        }
    }
}

namespace Ixlelin.Framework.Util
{
    public class XConvert : XObject
    {
        public string ToString(object VALUE)
        {
            return VALUE == null ? "" : VALUE.ToString();
        }
        public int ToInt(string VALUE)
        {
            int i;
            int.TryParse(VALUE, out i);
            return i;
        }
        public string ToDateTimeString(object VALUE)
        {
            return VALUE is DateTime && (DateTime)VALUE != DateTime.MinValue ? ((DateTime)VALUE).ToString("yyyy-MM-dd HH:mm:ss") : "";
        }
    }

    public class ZZGeneral
    {
        // Read once: a test host's System.Web cannot read its configuration later on.
        private static readonly string _DbName = ConfigurationManager.AppSettings["DbName"];
        public static string Base64Encoder(string TEXT)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(TEXT));
        }
        /// <summary>
        /// The database setting: appSettings DbName, the connection string of the project's database.
        /// </summary>
        public static string DbName()
        {
            return _DbName;
        }
        public static string XRequest(string NAME)
        {
            return HttpContext.Current.Request[NAME] ?? "";
        }
    }
}
