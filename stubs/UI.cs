// Stand-in for the Ixlelin framework's web renderer: plain HTML, one <form method="post"> per page.
// Buttons set ZZEventArgs, ZZEventStatus and ZZEventOpts and submit; the status data, the panel
// values and every control are posted back and read again on the next request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// A control: an input named Name holding Text, editable in the view statuses of STATUS_CODE
    /// ("ADDNEW,UPDATE"), hidden when STATUS_CODE is HIDDEN.
    /// </summary>
    public class AComponent : XObject
    {
        private string _Name = "";
        private string _Text = "";
        private string _Caption = "";
        private string _STATUS_CODE = "";
        private string _VIEW_STATUS_CODE = "";
        private string _VIEW_STAGEU_CODE = "";
        private int _Length = 0;
        private int _Height = 0;
        private int _Decimal_Point = 0;
        private int _COLSPAN = 1;
        private int _ROWSPAN = 1;
        private int _Index = 0;
        private bool _Compulsory = false;
        private bool _NEW_LINE = false;
        private bool _NEW_CELL = false;
        private bool _LINE_REVEAL = false;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; }
        }
        public string STATUS_CODE
        {
            get { return _STATUS_CODE; }
            set { _STATUS_CODE = value; }
        }
        public string VIEW_STATUS_CODE
        {
            get { return _VIEW_STATUS_CODE; }
            set { _VIEW_STATUS_CODE = value; }
        }
        public string VIEW_STAGEU_CODE
        {
            get { return _VIEW_STAGEU_CODE; }
            set { _VIEW_STAGEU_CODE = value; }
        }
        public int Length
        {
            get { return _Length; }
            set { _Length = value; }
        }
        public int Height
        {
            get { return _Height; }
            set { _Height = value; }
        }
        public int Decimal_Point
        {
            get { return _Decimal_Point; }
            set { _Decimal_Point = value; }
        }
        public int COLSPAN
        {
            get { return _COLSPAN; }
            set { _COLSPAN = value; }
        }
        public int ROWSPAN
        {
            get { return _ROWSPAN; }
            set { _ROWSPAN = value; }
        }
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        public bool Compulsory
        {
            get { return _Compulsory; }
            set { _Compulsory = value; }
        }
        public bool NEW_LINE
        {
            get { return _NEW_LINE; }
            set { _NEW_LINE = value; }
        }
        public bool NEW_CELL
        {
            get { return _NEW_CELL; }
            set { _NEW_CELL = value; }
        }
        public bool LINE_REVEAL
        {
            get { return _LINE_REVEAL; }
            set { _LINE_REVEAL = value; }
        }
    }

    public class WebTextBox : AComponent
    {
        private string _OnBlurEvents = "";
        public string OnBlurEvents
        {
            get { return _OnBlurEvents; }
            set { _OnBlurEvents = value; }
        }
    }

    public class WebDigitBox : WebTextBox
    {
    }

    public class WebFloatBox : AComponent
    {
    }

    public class WebDateBox : AComponent
    {
    }

    public class WebCheckBox : AComponent
    {
    }

    public class WebCaption : AComponent
    {
    }

    public class WebHideBox : AComponent
    {
    }

    /// <summary>
    /// The choice of lookup column: (value, caption) pairs; the first is taken when none is posted.
    /// </summary>
    public class WebOption : AComponent
    {
        private List<string[]> _Options = new List<string[]>();
        public List<string[]> Options
        {
            get { return _Options; }
        }
        public void Add(string VALUE, string CAPTION)
        {
            _Options.Add(new string[] { VALUE, CAPTION });
        }
    }

    public class WebLookup : AComponent
    {
        private string _UGET_CODE = "";
        private WebOption _XWebOption = new WebOption();
        public WebLookup()
        {
            Name = "Txt_Quick_Lookup";
        }
        public string UGET_CODE
        {
            get { return _UGET_CODE; }
            set { _UGET_CODE = value; }
        }
        public WebOption XWebOption
        {
            get { return _XWebOption; }
            set { _XWebOption = value; }
        }
    }

    /// <summary>
    /// The values a screen keeps between requests, by panel (tab) and key.
    /// </summary>
    public class WebPanels
    {
        private List<string> _Panels = new List<string>();
        private Dictionary<string, object> _Values = new Dictionary<string, object>();
        public List<string> Panels
        {
            get { return _Panels; }
        }
        public Dictionary<string, object> Values
        {
            get { return _Values; }
        }
        public string this[string UID_CODE, string KEY]
        {
            get { return getValue(UID_CODE, KEY) as string ?? ""; }
            set { setValue(UID_CODE, KEY, value); }
        }
        private object getValue(string UID_CODE, string KEY)
        {
            object o;
            return _Values.TryGetValue(UID_CODE + "|" + KEY, out o) ? o : null;
        }
        public VContexts getVContexts(string UID_CODE, string KEY)
        {
            return getValue(UID_CODE, KEY) as VContexts ?? new VContexts();
        }
        public void setValue(string UID_CODE, string KEY, object VALUE)
        {
            _Values[UID_CODE + "|" + KEY] = VALUE;
        }
    }

    public class dbTab : XObject
    {
        private WebPanels _Panels = new WebPanels();
        public WebPanels Panels
        {
            get { return _Panels; }
        }
        public void Create()
        {
            _Panels = new WebPanels();
            _Panels.Panels.Add(UID_CODE);
        }
    }

    /// <summary>
    /// The status data of the page, read from the request and written back as hidden fields.
    /// </summary>
    public class XStatus : XData
    {
        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string KEY in new string[] { "ZZLiveBlock", "LOGON_LANG", "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" })
            {
                this[KEY] = objHttpContext.Request[KEY] ?? "";
            }
        }
    }

    public class XForm : XObject
    {
        private List<AComponent> _Objects = new List<AComponent>();
        private List<AComponent> _AuthObjects = new List<AComponent>();
        private List<VContexts> _Depends = new List<VContexts>();
        /// <summary>
        /// The controls in Index order, then those put on by AuthObject.
        /// </summary>
        public List<AComponent> Objects
        {
            get { return _Objects.OrderBy(o => o.Index).Concat(_AuthObjects).ToList(); }
        }
        public void AddObject(AComponent oObject)
        {
            _Objects.Add(oObject);
        }
        public void AuthObject(AComponent oObject)
        {
            _AuthObjects.Add(oObject);
        }
        public void AddXDepend(List<VContexts> oDepends)
        {
            _Depends.AddRange(oDepends);
        }
    }

    /// <summary>
    /// Toolbar buttons: caption, ZZEventArgs, ZZEventStatus, the view statuses that show it.
    /// </summary>
    public class WebBTNS : List<string[]>
    {
    }

    /// <summary>
    /// A set of buttons by BTNS_CODE: BASIC is First to Cancel; the registry holds no other set.
    /// </summary>
    public class ZZBTNS : AComponent
    {
        private static readonly string[][] BASIC = {
            new string[] { "First", "RETRIEVE;FIRST", "VIEW", "VIEW" },
            new string[] { "Prev", "RETRIEVE;PREV", "VIEW", "VIEW" },
            new string[] { "Next", "RETRIEVE;NEXT", "VIEW", "VIEW" },
            new string[] { "Last", "RETRIEVE;LAST", "VIEW", "VIEW" },
            new string[] { "Add", "DEFAULT", "ADDNEW", "VIEW" },
            new string[] { "Edit", "RETRIEVE;", "UPDATE", "VIEW" },
            new string[] { "Delete", "DELETE", "VIEW", "VIEW" },
            new string[] { "Save", "SAVE", "VIEW", "ADDNEW,UPDATE" },
            new string[] { "Cancel", "RETRIEVE;CANCEL", "VIEW", "ADDNEW,UPDATE" } };
        private string _BTNS_CODE = "";
        private string _BTN_CLASS_CODE = "";
        private string _DATA_STATUS_CODE = "";
        private WebBTNS _XWebBTNS = new WebBTNS();
        public string BTNS_CODE
        {
            get { return _BTNS_CODE; }
            set { _BTNS_CODE = value; }
        }
        public string BTN_CLASS_CODE
        {
            get { return _BTN_CLASS_CODE; }
            set { _BTN_CLASS_CODE = value; }
        }
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }
        public WebBTNS XWebBTNS
        {
            get { return _XWebBTNS; }
        }
        public void Process()
        {
            _XWebBTNS = new WebBTNS();
            if (_BTNS_CODE.StartsWith("BASIC;"))
            {
                _XWebBTNS.AddRange(BASIC);
            }
        }
    }

    public class dbToolbar : ZZBTNS
    {
    }

    /// <summary>
    /// The list: rows of the registered statement USQL_CODE with the where clauses added, at most
    /// PageSize, each with its PK_DATA; Pointer_Value is the current row's.
    /// </summary>
    public class WebCellsPanel : AComponent
    {
        private string _ZZMUKI_EDITION = "";
        private string _USQL_CODE = "";
        private string _ZZEventArgs = "";
        private string _Pointer_Value = "";
        private bool _IsRender = false;
        private bool _WxfLook_Up = false;
        private int _PageSize = 0;
        private VContexts _VIEW_STATUS = new VContexts();
        private List<string[]> _XWhereClauses = new List<string[]>();
        private Wxf _Wxf = new Wxf();
        public string ZZMUKI_EDITION
        {
            get { return _ZZMUKI_EDITION; }
            set { _ZZMUKI_EDITION = value; }
        }
        public string USQL_CODE
        {
            get { return _USQL_CODE; }
            set { _USQL_CODE = value; }
        }
        public string ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value; }
        }
        public string Pointer_Value
        {
            get { return _Pointer_Value; }
            set { _Pointer_Value = value; }
        }
        public bool IsRender
        {
            get { return _IsRender; }
            set { _IsRender = value; }
        }
        public bool WxfLook_Up
        {
            get { return _WxfLook_Up; }
            set { _WxfLook_Up = value; }
        }
        public int PageSize
        {
            get { return _PageSize; }
            set { _PageSize = value; }
        }
        public VContexts VIEW_STATUS
        {
            get { return _VIEW_STATUS; }
            set { _VIEW_STATUS = value; }
        }
        public Wxf Wxf
        {
            get { return _Wxf; }
        }
        public void OnInit(HttpContext objHttpContext)
        {
            ZZLOGON_ID = XLiveManagement.getInstance()[objHttpContext.Request["ZZLiveBlock"] ?? ""].getValue("LOGON_ID");
        }
        public void AddXWhereClause(string MODE, string COLUMN_NAMES, string VALUE)
        {
            _XWhereClauses.Add(new string[] { MODE, COLUMN_NAMES, VALUE });
        }
        /// <summary>
        /// Lists nothing to a user without the ACCESS right on UID_CODE.
        /// </summary>
        public void Process()
        {
            ZZDocsPermission oPermission = new ZZDocsPermission();
            oPermission.Trans = Trans;
            _Wxf = new Wxf();
            if (!oPermission.AccessRight(UID_CODE, ZZLOGON_ID, "ACCESS"))
            {
                return;
            }
            ZZSQLStatement oStatement = new ZZSQLStatement();
            oStatement.Trans = Trans;
            oStatement.UID_CODE = UID_CODE;
            oStatement.Process(_USQL_CODE);
            ZZQLite oQLite = oStatement.oZZQLite;
            foreach (string[] o in _XWhereClauses)
            {
                oQLite.AddXWhereClause(o[0], o[1], o[2]);
            }
            oQLite.Make();
            QueryRows oQuery = new QueryRows(Trans);
            oQuery.CommandText = oQLite.SQLStatement;
            oQuery.Top = _PageSize;
            oQuery.Open();
            ZZCOLUMN oColumn = new ZZCOLUMN();
            oColumn.Trans = Trans;
            _Wxf.XDeclareStart();
            oQLite.AttributeMappings.ForEach(_Wxf.XDeclare);
            _Wxf.XDeclareFinal();
            for (; !oQuery.EOF; oQuery.MoveNext())
            {
                _Wxf.AddNew();
                List<string> PK_DATA = new List<string>();
                for (int i = 0; i < oQLite.AttributeMappings.Count; i++)
                {
                    AttributeMapping o = oQLite.AttributeMappings[i];
                    _Wxf[o.Name] = oQuery[i];
                    oColumn.getDefault(o.TableName, o.ColumnName);
                    if (oColumn.PK_COLUMN_BIT)
                    {
                        PK_DATA.Add(ZZGeneral.Base64Encoder(o.ColumnName + "=" + oQuery[i]));
                    }
                }
                _Wxf.PK_DATA = string.Join("|", PK_DATA);
                _Wxf.Update();
            }
            oQuery.Close();
        }
    }

    /// <summary>
    /// The page: tabs, toolbar, lookup, form, list, exceptions and the hidden status and panel values.
    /// </summary>
    public class Window : AComponent
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup = new WebLookup();
        private XForm _Form = new XForm();
        private WebCellsPanel _WxfPanel;
        private WebBTNS _ToolBar = new WebBTNS();
        private XStatus _WindowsStatus = new XStatus();
        private List<LogisticException> _Exceptions = new List<LogisticException>();
        private string _LOGON_LANG = "";
        private string _Template = "";
        public string LOGON_LANG
        {
            get { return _LOGON_LANG; }
            set { _LOGON_LANG = value; }
        }
        public string Template
        {
            get { return _Template; }
            set { _Template = value; }
        }
        public XStatus WindowsStatus
        {
            get { return _WindowsStatus; }
            set { _WindowsStatus = value; }
        }
        public List<LogisticException> Exceptions
        {
            get { return _Exceptions; }
            set { _Exceptions = value; }
        }
        public void AddPanels(WebPanels oPanels)
        {
            _Panels = oPanels;
        }
        public void AddLookUp(WebLookup oLookup)
        {
            _Lookup = oLookup;
        }
        public void AddWebForm(XForm oForm)
        {
            _Form = oForm;
        }
        public void AddWxfPanel(WebCellsPanel oPanel)
        {
            _WxfPanel = oPanel;
        }
        /// <summary>
        /// Adds a set of buttons to the toolbar, after those already on it.
        /// </summary>
        public void AddToolBar(WebBTNS oButtons)
        {
            _ToolBar.AddRange(oButtons);
        }

        /// <summary>
        /// Reads the posted controls, lookup, option and panel values back.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            HttpRequest oRequest = objHttpContext.Request;
            foreach (AComponent o in _Form.Objects.Concat(new AComponent[] { _Lookup, _Lookup.XWebOption }))
            {
                o.Text = oRequest[o.Name] ?? o.Text;
            }
            foreach (string KEY in oRequest.Form.AllKeys.Concat(oRequest.QueryString.AllKeys).Where(o => o != null && o.StartsWith("ZZPanel|")))
            {
                string[] oKey = KEY.Split('|');
                _Panels.setValue(oKey[1], oKey[2], oRequest[KEY]);
            }
        }

        private static string Encode(object VALUE)
        {
            return HttpUtility.HtmlAttributeEncode(Convert.ToString(VALUE));
        }
        private static string Button(string CAPTION, string ARGS, string STATUS, string OPTS)
        {
            return "<button type=\"button\" onclick=\"ZZ('" + ARGS + "','" + STATUS + "','" + Encode(OPTS) + "')\">" + Encode(CAPTION) + "</button> ";
        }
        private static string Input(string NAME, string TEXT, string MORE)
        {
            return "<input name=\"" + Encode(NAME) + "\" value=\"" + Encode(TEXT) + "\"" + MORE + ">";
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            string STATUS = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE;
            StringBuilder o = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + Encode(UID_CODE) + "</title>"
                + "<script>function ZZ(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}</script>"
                + "<style>input[readonly]{background:#eee}tr.current{font-weight:bold}</style></head><body><form method=\"post\"><p>");
            foreach (string PANEL in _Panels.Panels)
            {
                o.Append(Button(PANEL, "RETRIEVE;ACTIVETAB", "VIEW", ""));
            }
            o.Append("</p><p>");
            foreach (string[] oButton in _ToolBar.Where(b => b[3].Split(',').Contains(STATUS)))
            {
                o.Append(Button(oButton[0], oButton[1], oButton[2], ""));
            }
            WebOption oOption = _Lookup.XWebOption;
            string OPTION = oOption.Text != "" || oOption.Options.Count == 0 ? oOption.Text : oOption.Options[0][0];
            o.Append("</p><p>" + Input(_Lookup.Name, _Lookup.Text, ""));
            if (oOption.STATUS_CODE == "HIDDEN")
            {
                o.Append(Input(oOption.Name, OPTION, " type=\"hidden\""));
            }
            else
            {
                o.Append(" <select name=\"" + Encode(oOption.Name) + "\">");
                foreach (string[] oItem in oOption.Options)
                {
                    o.Append("<option value=\"" + Encode(oItem[0]) + "\"" + (oItem[0] == OPTION ? " selected" : "") + ">" + Encode(oItem[1]) + "</option>");
                }
                o.Append("</select> ");
            }
            o.Append(Button("Lookup", "RETRIEVE;LOOKUP", "VIEW", "") + "</p>");
            foreach (AComponent oObject in _Form.Objects)
            {
                if (oObject.STATUS_CODE == "HIDDEN")
                {
                    o.Append(Input(oObject.Name, oObject.Text, " type=\"hidden\""));
                    continue;
                }
                o.Append((oObject.NEW_LINE ? "<br>" : " ") + "<label>" + Encode(oObject.Caption) + " "
                    + Input(oObject.Name, oObject.Text, oObject.STATUS_CODE.Split(',').Contains(STATUS) ? "" : " readonly") + "</label>");
            }
            if (_WxfPanel != null)
            {
                o.Append("<table border=\"1\"><tr>");
                _WxfPanel.Wxf.Columns.ForEach(c => o.Append("<th>" + Encode(c.Name) + "</th>"));
                foreach (VContexts oRow in _WxfPanel.Wxf.Rows)
                {
                    o.Append("</tr><tr" + (oRow.getValue("PK_DATA") == _WxfPanel.Pointer_Value ? " class=\"current\"" : "")
                        + " onclick=\"ZZ('RETRIEVE;PICKUP','VIEW','" + Encode(oRow.getValue("PK_DATA")) + "')\">");
                    _WxfPanel.Wxf.Columns.ForEach(c => o.Append("<td>" + Encode(oRow.getValue(c.Name)) + "</td>"));
                }
                o.Append("</tr></table>");
            }
            o.Append("<ul class=\"exceptions\">");
            foreach (LogisticException oException in _Exceptions)
            {
                o.Append("<li>" + Encode(oException.Name + ": " + oException.Logistic + " " + oException.Refx) + "</li>");
            }
            o.Append("</ul>");
            _WindowsStatus["IsPostBack"] = "YES";
            foreach (string KEY in new string[] { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts" })
            {
                _WindowsStatus[KEY] = "";
            }
            foreach (KeyValuePair<string, string> oItem in _WindowsStatus)
            {
                o.Append(Input(oItem.Key, oItem.Value, " type=\"hidden\""));
            }
            foreach (KeyValuePair<string, object> oItem in _Panels.Values.Where(v => v.Value is string))
            {
                o.Append(Input("ZZPanel|" + oItem.Key, (string)oItem.Value, " type=\"hidden\""));
            }
            objTextWriter.Write(o.Append("</form></body></html>").ToString());
        }
    }
}
