/*
 * Builds and renders a web page for one ZUPREFXM record, with a fixed set of input controls,
 * custom fields read from configuration, and a paged grid with a quick lookup filter. OnInit reads
 * request status and live-block values, creates one StreamContext shared by every collaborator,
 * builds the controls, and registers lookup, form and grid on oWindow. setValue copies control
 * text into the entity, and getValue copies the entity back into the controls. Render builds three
 * toolbars, turns the lookup option and text into a grid filter, writes view codes back to the
 * status bag and renders the window. OnInit must run first, because every other method uses
 * objects it wires together.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// UID02102AV 
	/// </summary>
	public class UID02102AV
	{
		
		/// <summary>
		/// Used only as the source tag passed to ZZTrace.
		/// </summary>
		private const string ZFILE_NAME = "UID02102AV";
        /// <summary>
        /// Handed to the grid as ZZMUKI_EDITION in OnInit.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Created in OnInit, so it is null until OnInit runs.
		/// </summary>
		private XForm oXForm;
		/// <summary>
		/// One StreamContext is created per OnInit call and assigned to every collaborator given a
		/// Trans, so they all work over the same context for DbName.
		/// </summary>
		private StreamContext Trans; 
		
		/// <summary>
		/// OnInit replaces this instance with the panels from dbTab, and the ZZPanels setter can
		/// replace it again; getValue and Render write into whichever instance is current.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
		private XEventArgs objXEventArgs = new XEventArgs();
		/// <summary>
		/// Gets Trans in OnInit and decides whether the security and audit captions are added to
		/// the form.
		/// </summary>
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();

		/// <summary>
		/// Request status bag: OnInit reads event and view codes from it, and Render writes the
		/// view codes back and hands the bag to oWindow.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();
		/// <summary>
		/// Holds the quick lookup text; Render pairs it with the _WebOption selection to filter the
		/// grid.
		/// </summary>
		private WebLookup _WebLookup = new WebLookup();
		/// <summary>
		/// Holds the selected lookup column key or keys; its entries are added in OnInit.
		/// </summary>
		private WebOption _WebOption = new WebOption();
		private Window oWindow = new Window();
		/// <summary>
		/// Replaced in Render by the dbToolbar result before it is added to the window.
		/// </summary>
		private WebBTNS objWebBTNS = new WebBTNS();
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
		/// <summary>
		/// The security, audit and stage captions below are added to the form only when the
		/// permission check in OnInit passes, but getValue fills their Text in every case.
		/// </summary>
		private WebCaption objZUPREFXM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objZUPREFXM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objZUPREFXM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objZUPREFXM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objZUPREFXM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objZUPREFXM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objZUPREFXM_UZADD_DATE = new WebCaption();
		private WebCaption objZUPREFXM_UZADD_USER = new WebCaption();
		private WebCaption objZUPREFXM_UZCHG_DATE = new WebCaption();
		private WebCaption objZUPREFXM_UZCHG_USER = new WebCaption();
		private WebCaption objZUPREFXM_USECURITY_RIGHT = new WebCaption();
		private WebCaption objZUPREFXM_USTAGE_CODE = new WebCaption();
		/// <summary>
		/// Index 102002 falls numerically between PREFIX_CODE (102000) and PREFIX_NAME01 (103000).
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		private WebCaption objZUPREFXM_XUID_CODE = new WebCaption();
		/// <summary>
		/// Receives one control per custom field row built in OnInit; this class only adds to it.
		/// </summary>
		private List<AComponent> _ZZCDFElect = new List<AComponent>();
		/// <summary>
		/// Public so callers can add exceptions before Render, which hands the list to oWindow.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();

		private string _ATVT_CODE = "";
		/// <summary>
		/// OnInit assigns the same value again.
		/// </summary>
		private string UID_CODE = "UID02102A";
		private string _DbName = "";
		/// <summary>
		/// Exposed through DATA_STATUS_CODE; the toolbars in Render read the entity's
		/// DATA_STATUS_CODE, not this field.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";
		private string _LOGON_LANG = "";
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";
		private XConvert _Convert = new XConvert();
		private ZZCaptions _Captions = new ZZCaptions();
		private WebTextBox objZUPREFXM_PREFIX_CODE = new WebTextBox();
		private WebTextBox objZUPREFXM_PREFIX_NAME01 = new WebTextBox();
		private WebTextBox objZUPREFXM_PREFIX_VALUE = new WebTextBox();
		private WebDigitBox objZUPREFXM_LAST_NO = new WebDigitBox();
		private WebDigitBox objZUPREFXM_TOTAL_WIDTH = new WebDigitBox();
		/// <summary>
		/// The record being edited: setValue fills it from controls, getValue shows it, and the
		/// Entity property can replace it.
		/// </summary>
		private UID02102AE _UID02102AEntity = new UID02102AE();

		/// <summary>
		/// OnInit of UID02102A View
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			UID_CODE = "UID02102A";
			// Every DbName assignment below and the StreamContext take this value.
			DbName = ZZGeneral.DbName();
			
			// The bag must be initialized from the request before any read; the two codes written
			// here match UID_CODE and the grid's USQL_CODE.
			_STATUS_DATA.OnInit(objHttpContext);
			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02102A";
			// Copied into properties so Render can use and write back the same values later in the
			// request.
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
			Trans = new StreamContext(DbName);
			ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock );
			XLiveManagement oLiveManagement = XLiveManagement.getInstance();
			oLiveManagement.DbName = DbName;
			// ZZLOGON_ID drives the permission check further down; LOGON_LANG falls back to the
			// live block only when the status bag gave an empty value.
			ZZLOGON_ID = oLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
			if (LOGON_LANG == "") LOGON_LANG = oLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;
			// A fresh captions object is loaded below, before the first Caption call.
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;
			_DocsPermission.Trans = Trans;
			var oTab = new dbTab();
			oTab.UID_CODE = UID_CODE;
			oTab.Trans = Trans;
			oTab.Create();
			objWebPanels = oTab.Panels;
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;

			var oZZSetting = new ZZSetting();
            oZZSetting.Trans = Trans;
			_Captions.LoadCaption();
			// Starts in VIEW status for both status codes.
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";
			
			// When the setting is true, an any-column entry is added first and both option status
			// codes become HIDDEN; when false, only the three column entries follow.
			bool isOpen = oZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
			if (isOpen) 
			{
				_WebOption.Add ("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				_WebOption.STATUS_CODE = "HIDDEN";
				_WebOption.VIEW_STAGEU_CODE = "HIDDEN";
			}
			// Option keys are table.column names; Render passes the selected key to
			// AddXWhereClause as the column.
			_WebOption.Add ("ZUPREFXM.PREFIX_CODE", _Captions.Caption(UID_CODE, "lbl_PREFIX_CODE"));
			_WebOption.Add ("ZUPREFXM.PREFIX_NAME01", _Captions.Caption(UID_CODE, "lbl_PREFIX_NAME01"));
			_WebOption.Add ("ZUPREFXM.PREFIX_VALUE", _Captions.Caption(UID_CODE, "lbl_PREFIX_VALUE"));
			
			// The lookup gets the option list attached before it is added to the window.
			_WebLookup.UGET_CODE = "QDD02102A";
			_WebLookup.Trans = Trans;
			_WebLookup.DbName = DbName;
			_WebLookup.XWebOption = this._WebOption;
			oWindow.AddLookUp(this._WebLookup);
			var oXOption = new XOption();
			oXOption.UID_CODE = UID_CODE;
			oXOption.Trans = Trans;
			// Processed only after all controls are added, so its dependencies can cover them.
			var oXDepend = new XDepend();
			oXDepend.UID_CODE = UID_CODE;
			oXDepend.Trans = Trans;

			var oXZZCDF = new ZZCDF();
			oXZZCDF.UID_CODE = UID_CODE;
			oXZZCDF.Trans = Trans;
			
			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = DbName;
			// Each fixed control follows the same pattern; PREFIX_CODE lists only ADDNEW in
			// STATUS_CODE, while the other four list ADDNEW,UPDATE.
			this.objZUPREFXM_PREFIX_CODE.Name = "Txt_ZUPREFXM_PREFIX_CODE";
			this.objZUPREFXM_PREFIX_CODE.OnBlurEvents = "";
			this.objZUPREFXM_PREFIX_CODE.Length = 20; 
			this.objZUPREFXM_PREFIX_CODE.Height = 0; 
			this.objZUPREFXM_PREFIX_CODE.Decimal_Point = 0; 
			this.objZUPREFXM_PREFIX_CODE.STATUS_CODE = "ADDNEW";
			this.objZUPREFXM_PREFIX_CODE.Compulsory =  true ;
			this.objZUPREFXM_PREFIX_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_PREFIX_CODE");  
			this.objZUPREFXM_PREFIX_CODE.COLSPAN = 1; 
			this.objZUPREFXM_PREFIX_CODE.ROWSPAN = 1; 
			// Fixed controls use Index 102000, 103000, 105000, 106000 and 107000; custom fields
			// take their Index from ORDINAL.
			this.objZUPREFXM_PREFIX_CODE.Index = 102000;
			this.objZUPREFXM_PREFIX_CODE.NEW_LINE = true; 
			this.objZUPREFXM_PREFIX_CODE.NEW_CELL = true; 
			this.objZUPREFXM_PREFIX_CODE.LINE_REVEAL = false; 
			oXForm.AddObject(this.objZUPREFXM_PREFIX_CODE);
			this.objZUPREFXM_PREFIX_NAME01.Name = "Txt_ZUPREFXM_PREFIX_NAME01";
			this.objZUPREFXM_PREFIX_NAME01.OnBlurEvents = "";
			this.objZUPREFXM_PREFIX_NAME01.Length = 40; 
			this.objZUPREFXM_PREFIX_NAME01.Height = 0; 
			this.objZUPREFXM_PREFIX_NAME01.Decimal_Point = 0; 
			this.objZUPREFXM_PREFIX_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
			this.objZUPREFXM_PREFIX_NAME01.Compulsory =  true ;
			this.objZUPREFXM_PREFIX_NAME01.Caption = _Captions.Caption(UID_CODE,"lbl_PREFIX_NAME01");  
			this.objZUPREFXM_PREFIX_NAME01.COLSPAN = 1; 
			this.objZUPREFXM_PREFIX_NAME01.ROWSPAN = 1; 
			this.objZUPREFXM_PREFIX_NAME01.Index = 103000;
			this.objZUPREFXM_PREFIX_NAME01.NEW_LINE = true; 
			this.objZUPREFXM_PREFIX_NAME01.NEW_CELL = true; 
			this.objZUPREFXM_PREFIX_NAME01.LINE_REVEAL = false; 
			oXForm.AddObject(this.objZUPREFXM_PREFIX_NAME01);
			this.objZUPREFXM_PREFIX_VALUE.Name = "Txt_ZUPREFXM_PREFIX_VALUE";
			this.objZUPREFXM_PREFIX_VALUE.OnBlurEvents = "";
			this.objZUPREFXM_PREFIX_VALUE.Length = 20; 
			this.objZUPREFXM_PREFIX_VALUE.Height = 0; 
			this.objZUPREFXM_PREFIX_VALUE.Decimal_Point = 0; 
			this.objZUPREFXM_PREFIX_VALUE.STATUS_CODE = "ADDNEW,UPDATE";
			this.objZUPREFXM_PREFIX_VALUE.Compulsory =  true ;
			this.objZUPREFXM_PREFIX_VALUE.Caption = _Captions.Caption(UID_CODE,"lbl_PREFIX_VALUE");  
			this.objZUPREFXM_PREFIX_VALUE.COLSPAN = 1; 
			this.objZUPREFXM_PREFIX_VALUE.ROWSPAN = 1; 
			this.objZUPREFXM_PREFIX_VALUE.Index = 105000;
			this.objZUPREFXM_PREFIX_VALUE.NEW_LINE = true; 
			this.objZUPREFXM_PREFIX_VALUE.NEW_CELL = true; 
			this.objZUPREFXM_PREFIX_VALUE.LINE_REVEAL = false; 
			oXForm.AddObject(this.objZUPREFXM_PREFIX_VALUE);
			// LAST_NO and TOTAL_WIDTH are digit boxes, matching the ToInt conversions in setValue;
			// their lengths are 8 and 2.
			this.objZUPREFXM_LAST_NO.Name = "Txt_ZUPREFXM_LAST_NO";
			this.objZUPREFXM_LAST_NO.OnBlurEvents = "";
			this.objZUPREFXM_LAST_NO.Length = 8; 
			this.objZUPREFXM_LAST_NO.Height = 0; 
			this.objZUPREFXM_LAST_NO.Decimal_Point = 0; 
			this.objZUPREFXM_LAST_NO.STATUS_CODE = "ADDNEW,UPDATE";
			this.objZUPREFXM_LAST_NO.Compulsory =  true ;
			this.objZUPREFXM_LAST_NO.Caption = _Captions.Caption(UID_CODE,"lbl_LAST_NO");  
			this.objZUPREFXM_LAST_NO.COLSPAN = 1; 
			this.objZUPREFXM_LAST_NO.ROWSPAN = 1; 
			this.objZUPREFXM_LAST_NO.Index = 106000;
			this.objZUPREFXM_LAST_NO.NEW_LINE = true; 
			this.objZUPREFXM_LAST_NO.NEW_CELL = true; 
			this.objZUPREFXM_LAST_NO.LINE_REVEAL = false; 
			oXForm.AddObject(this.objZUPREFXM_LAST_NO);
			this.objZUPREFXM_TOTAL_WIDTH.Name = "Txt_ZUPREFXM_TOTAL_WIDTH";
			this.objZUPREFXM_TOTAL_WIDTH.OnBlurEvents = "";
			this.objZUPREFXM_TOTAL_WIDTH.Length = 2; 
			this.objZUPREFXM_TOTAL_WIDTH.Height = 0; 
			this.objZUPREFXM_TOTAL_WIDTH.Decimal_Point = 0; 
			this.objZUPREFXM_TOTAL_WIDTH.STATUS_CODE = "ADDNEW,UPDATE";
			this.objZUPREFXM_TOTAL_WIDTH.Compulsory =  true ;
			this.objZUPREFXM_TOTAL_WIDTH.Caption = _Captions.Caption(UID_CODE,"lbl_TOTAL_WIDTH");  
			this.objZUPREFXM_TOTAL_WIDTH.COLSPAN = 1; 
			this.objZUPREFXM_TOTAL_WIDTH.ROWSPAN = 1; 
			this.objZUPREFXM_TOTAL_WIDTH.Index = 107000;
			this.objZUPREFXM_TOTAL_WIDTH.NEW_LINE = true; 
			this.objZUPREFXM_TOTAL_WIDTH.NEW_CELL = true; 
			this.objZUPREFXM_TOTAL_WIDTH.LINE_REVEAL = false; 
			oXForm.AddObject(this.objZUPREFXM_TOTAL_WIDTH);
			// Loads the custom field rows for UID_CODE; each row becomes one control.
			oXZZCDF.Process();
			foreach (VContexts zzrows in oXZZCDF.ZZCDFS)
			{
				AComponent vObject;
				// The control type follows CDF_TP_CODE: D gives a date box, L a check box, N a
				// float box, and any other value, empty included, a text box.
				if (zzrows.getValue("CDF_TP_CODE") == "D") {
					vObject = new WebDateBox();
				}
				else if (zzrows.getValue("CDF_TP_CODE") == "L") {
					vObject = new WebCheckBox();
				}
				else if (zzrows.getValue("CDF_TP_CODE") == "N") {
					vObject = new WebFloatBox();
				}
				else {
					vObject = new WebTextBox();
				}
				// The control name is Txt_CDF_ plus the row's code, so a code X1 yields
				// Txt_CDF_X1.
				vObject.Name = "Txt_CDF_" + zzrows.getValue("CDF_CODE");
				vObject.Length = zzrows.getInteger("CDF_LENGTH");
				vObject.Height = 1; 
				vObject.Decimal_Point = zzrows.getInteger("DECIMAL_POINT"); 
				vObject.STATUS_CODE = zzrows.getValue("STATUS_CODE");
				// A column that is not nullable becomes compulsory.
				vObject.Compulsory = !zzrows.getBoolean("COLUMN_NULLABLE");
				// A non-empty LABEL_ID is resolved through the captions; otherwise the raw
				// CDF_NAME01 is shown.
				if (zzrows.getValue("LABEL_ID") != "") 
				{
					vObject.Caption = _Captions.Caption(UID_CODE, zzrows.getValue("LABEL_ID"));  
				}
				else 
				{
					vObject.Caption = zzrows.getValue("CDF_NAME01");  
				}
				vObject.COLSPAN = 1; 
				vObject.ROWSPAN = 1; 
				vObject.Index = zzrows.getInteger("ORDINAL");
				vObject.NEW_LINE = true; 
				vObject.NEW_CELL = true; 
				vObject.LINE_REVEAL = false; 
				// Each custom control goes both into _ZZCDFElect and onto the form.
				this._ZZCDFElect.Add(vObject);
				oXForm.AddObject(vObject);
			}
			
			// Only when AccessRight returns true are the security, right, stage and audit captions
			// given names and captions and passed to AuthObject.
			if (this._DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE")) {
				this.objZUPREFXM_USECURITY_CODE1.NEW_LINE = true; 
				this.objZUPREFXM_USECURITY_CODE1.Name = "Txt_ZUPREFXM_USECURITY_CODE1";
				this.objZUPREFXM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE1");
				oXForm.AuthObject(this.objZUPREFXM_USECURITY_CODE1);
				this.objZUPREFXM_USECURITY_CODE2.Name = "Txt_ZUPREFXM_USECURITY_CODE2";
				this.objZUPREFXM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE2");
				oXForm.AuthObject(this.objZUPREFXM_USECURITY_CODE2);

				this.objZUPREFXM_USECURITY_CODE3.NEW_LINE = true; 
				this.objZUPREFXM_USECURITY_CODE3.Name = "Txt_ZUPREFXM_USECURITY_CODE3";
				this.objZUPREFXM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE3");
				oXForm.AuthObject(this.objZUPREFXM_USECURITY_CODE3);
				this.objZUPREFXM_USECURITY_CODE4.Name = "Txt_ZUPREFXM_USECURITY_CODE4";
				this.objZUPREFXM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE4");
				oXForm.AuthObject(this.objZUPREFXM_USECURITY_CODE4);

				this.objZUPREFXM_USECURITY_CODE5.NEW_LINE = true; 
				this.objZUPREFXM_USECURITY_CODE5.Name = "Txt_ZUPREFXM_USECURITY_CODE5";
				this.objZUPREFXM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE5");
				oXForm.AuthObject(this.objZUPREFXM_USECURITY_CODE5);
				this.objZUPREFXM_USECURITY_CODE6.Name = "Txt_ZUPREFXM_USECURITY_CODE6";
				this.objZUPREFXM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE6");
				oXForm.AuthObject(this.objZUPREFXM_USECURITY_CODE6);

				this.objZUPREFXM_USECURITY_RIGHT.NEW_LINE = true; 
				this.objZUPREFXM_USECURITY_RIGHT.Name = "Txt_ZUPREFXM_USECURITY_RIGHT";
				this.objZUPREFXM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_RIGHT");
				oXForm.AuthObject(this.objZUPREFXM_USECURITY_RIGHT);

				// Unlike its neighbours, this caption sets NEW_LINE to false.
				this.objZUPREFXM_USTAGE_CODE.NEW_LINE = false; 
				this.objZUPREFXM_USTAGE_CODE.Name = "Txt_ZUPREFXM_USTAGE_CODE";
				this.objZUPREFXM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_USTAGE_CODE");
				oXForm.AuthObject(this.objZUPREFXM_USTAGE_CODE);
			
				this.objZUPREFXM_UZADD_DATE.NEW_LINE = true; 
				this.objZUPREFXM_UZADD_DATE.Name = "Txt_ZUPREFXM_UZADD_DATE";
				this.objZUPREFXM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE,"lbl_UZADD_DATE");
				oXForm.AuthObject(this.objZUPREFXM_UZADD_DATE);

				this.objZUPREFXM_UZADD_USER.Name = "Txt_ZUPREFXM_UZADD_USER";
				this.objZUPREFXM_UZADD_USER.Caption = _Captions.Caption(UID_CODE,"lbl_UZADD_USER");
				oXForm.AuthObject(this.objZUPREFXM_UZADD_USER);

				this.objZUPREFXM_UZCHG_DATE.NEW_LINE = true; 
				this.objZUPREFXM_UZCHG_DATE.Name = "Txt_ZUPREFXM_UZCHG_DATE";
				this.objZUPREFXM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE,"lbl_UZCHG_DATE");
				oXForm.AuthObject(this.objZUPREFXM_UZCHG_DATE);

				this.objZUPREFXM_UZCHG_USER.Name = "Txt_ZUPREFXM_UZCHG_USER";
				this.objZUPREFXM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE,"lbl_UZCHG_USER");
				oXForm.AuthObject(this.objZUPREFXM_UZCHG_USER);
			
			}
			
			// Added through AddObject whatever the permission result, with STATUS_CODE HIDDEN.
			this.objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			this.objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_UXDIR_CODE");
			this.objDATA_VFS_UXDIR_CODE.NEW_CELL = true; 
			this.objDATA_VFS_UXDIR_CODE.NEW_LINE = true; 
			this.objDATA_VFS_UXDIR_CODE.Index = 102002; 
			this.objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN"; 
			oXForm.AddObject(this.objDATA_VFS_UXDIR_CODE);
			
			// Also passed to AuthObject, but outside the permission block; its Text is fixed to
			// the view code.
			this.objZUPREFXM_XUID_CODE.NEW_LINE = true; 
			this.objZUPREFXM_XUID_CODE.Name = "Txt_ZUPREFXM_XUID_CODE";
			this.objZUPREFXM_XUID_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_XUID_CODE");
			this.objZUPREFXM_XUID_CODE.Text = "UID02102A";
			oXForm.AuthObject(this.objZUPREFXM_XUID_CODE);
			_Captions.Caption(UID_CODE,"lbl_XUID_CODE");
			
			
			// Runs after every control has been added, and the result is attached before the form
			// is registered on the window.
			oXDepend.Process();
			oXForm.AddXDepend(oXDepend.Depends);
			oWindow.AddWebForm(oXForm);
			
			// The grid is configured before its own OnInit: page size 15, VIEW status, and the
			// same query code written to the status bag.
			this._WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			this._WebCellsPanel.Name = "Wxf";
			this._WebCellsPanel.UID_CODE = UID_CODE;
			this._WebCellsPanel.USQL_CODE = "QID02102A";
			this._WebCellsPanel.STATUS_CODE = "VIEW";
			this._WebCellsPanel.IsRender = true;
			this._WebCellsPanel.DbName = DbName;
			this._WebCellsPanel.PageSize = 15;
			this._WebCellsPanel.OnInit(objHttpContext);
			this._WebCellsPanel.WxfLook_Up = true;
			// The grid is added to the window only when it has a query code.
			if (_WebCellsPanel.USQL_CODE != "")
			{
				oWindow.AddWxfPanel(this._WebCellsPanel);
			}
			// The window's OnInit runs last, after panels, lookup, form and grid have all been
			// added.
			oWindow.DbName = DbName;	
			oWindow.OnInit(objHttpContext);
		}
		
		/// <summary>
		/// Set WebForm to edit UID02102AEntity 
		/// </summary>
		public void setValue()
		{

			// The key comes from the control text; on a first request (IsPostBack empty), a
			// non-empty request value lnk_ZUPREFXM_PREFIX_CODE overrides it.
			this._UID02102AEntity.PREFIX_CODE = _Convert.ToString(this.objZUPREFXM_PREFIX_CODE.Text);
			if (_STATUS_DATA["IsPostBack"] == "")
			{
				if (ZZGeneral.XRequest("lnk_ZUPREFXM_PREFIX_CODE") != "") 
				{
					this._UID02102AEntity.PREFIX_CODE = ZZGeneral.XRequest("lnk_ZUPREFXM_PREFIX_CODE");
				}
			}
			// Only the five fixed fields are copied; custom field controls and audit captions are
			// not read back here.
			this._UID02102AEntity.PREFIX_NAME01 = _Convert.ToString(this.objZUPREFXM_PREFIX_NAME01.Text);
			this._UID02102AEntity.PREFIX_VALUE = _Convert.ToString(this.objZUPREFXM_PREFIX_VALUE.Text);
			// Digit box text is converted to integers through _Convert.
			this._UID02102AEntity.LAST_NO = _Convert.ToInt(this.objZUPREFXM_LAST_NO.Text);
			this._UID02102AEntity.TOTAL_WIDTH = _Convert.ToInt(this.objZUPREFXM_TOTAL_WIDTH.Text);
		}
		
		/// <summary>
		/// Retrieve UID02102AEntity and show WebForm
		/// </summary>
		public void getValue()
		{
		
			// The key is also stored in the panels under UID02102A / XPREFIX_CODE.
			objWebPanels["UID02102A", "XPREFIX_CODE"] = _Convert.ToString(_UID02102AEntity.PREFIX_CODE);
			this.objZUPREFXM_PREFIX_CODE.Text = _Convert.ToString(_UID02102AEntity.PREFIX_CODE);
			this.objZUPREFXM_PREFIX_NAME01.Text = _Convert.ToString(_UID02102AEntity.PREFIX_NAME01);
			this.objZUPREFXM_PREFIX_VALUE.Text = _Convert.ToString(_UID02102AEntity.PREFIX_VALUE);
			// Integer fields are turned back into text through _Convert.
			this.objZUPREFXM_LAST_NO.Text = _Convert.ToString(_UID02102AEntity.LAST_NO);
			this.objZUPREFXM_TOTAL_WIDTH.Text = _Convert.ToString(_UID02102AEntity.TOTAL_WIDTH);
			// Security and audit values are assigned directly, without _Convert; USECURITY_RIGHT
			// goes through ToString.
			this.objZUPREFXM_USECURITY_CODE1.Text = _UID02102AEntity.USECURITY_CODE1;
			this.objZUPREFXM_USECURITY_CODE2.Text = _UID02102AEntity.USECURITY_CODE2;
			this.objZUPREFXM_USECURITY_CODE3.Text = _UID02102AEntity.USECURITY_CODE3;
			this.objZUPREFXM_USECURITY_CODE4.Text = _UID02102AEntity.USECURITY_CODE4;
			this.objZUPREFXM_USECURITY_CODE5.Text = _UID02102AEntity.USECURITY_CODE5;
			this.objZUPREFXM_USECURITY_CODE6.Text = _UID02102AEntity.USECURITY_CODE6;
			this.objZUPREFXM_USECURITY_RIGHT.Text = _UID02102AEntity.USECURITY_RIGHT.ToString();

			this.objZUPREFXM_UZADD_DATE.Text = _UID02102AEntity.UZADD_DATE;
			this.objZUPREFXM_UZADD_USER.Text = _UID02102AEntity.UZADD_USER;
			this.objZUPREFXM_UZCHG_DATE.Text = _UID02102AEntity.UZCHG_DATE;
			this.objZUPREFXM_UZCHG_USER.Text = _UID02102AEntity.UZCHG_USER;
		}
	
		/// <summary>
		/// Render WebForm via HtmlTextWriter
		/// </summary>
		/// <param name="objTextWriter">HtmlTextWriter, response to web browser</param>
		public void Render(HtmlTextWriter objTextWriter)
		{

			// Panel values carry the grid's view status and the current stage for this view.
			objWebPanels.setValue("UID02102A", "view_status", this._WebCellsPanel.VIEW_STATUS);
			
			objWebPanels["UID02102A","stage"] = ZZVIEW_STAGEU_CODE;
			
			// Three toolbars are built, base, FUNS and PRINT, each given the entity's
			// DATA_STATUS_CODE; each must run Process before its XWebBTNS is read.
			var oWebBTNS = new dbToolbar();
			oWebBTNS.BTNS_CODE = "BASIC;";
			oWebBTNS.UID_CODE = UID_CODE;
			oWebBTNS.Trans = Trans;
			oWebBTNS.DATA_STATUS_CODE = _UID02102AEntity.DATA_STATUS_CODE;
			oWebBTNS.Process();
			objWebBTNS = oWebBTNS.XWebBTNS;

			var dbVar_btns_UID02102A_FUNS = new ZZBTNS();
			dbVar_btns_UID02102A_FUNS.BTNS_CODE = "UID02102A_FUNS;Basic_VFS";
			dbVar_btns_UID02102A_FUNS.UID_CODE = UID_CODE;
			dbVar_btns_UID02102A_FUNS.BTN_CLASS_CODE = "FUNS";
			dbVar_btns_UID02102A_FUNS.Trans = Trans;
			dbVar_btns_UID02102A_FUNS.DATA_STATUS_CODE = _UID02102AEntity.DATA_STATUS_CODE;
			dbVar_btns_UID02102A_FUNS.Process();

			var dbVar_btns_UID02102A_PRINT = new ZZBTNS();
			dbVar_btns_UID02102A_PRINT.BTNS_CODE = "ADVANCE;UID02102A";
			dbVar_btns_UID02102A_PRINT.UID_CODE = UID_CODE;
			dbVar_btns_UID02102A_PRINT.BTN_CLASS_CODE = "PRINT";
			dbVar_btns_UID02102A_PRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			dbVar_btns_UID02102A_PRINT.Trans = Trans;
			dbVar_btns_UID02102A_PRINT.DATA_STATUS_CODE = _UID02102AEntity.DATA_STATUS_CODE;
			dbVar_btns_UID02102A_PRINT.Process();

			// Toolbars are added to the window in this order: base, FUNS, PRINT.
			oWindow.AddToolBar(this.objWebBTNS);
			oWindow.AddToolBar(dbVar_btns_UID02102A_FUNS.XWebBTNS);
			oWindow.AddToolBar(dbVar_btns_UID02102A_PRINT.XWebBTNS);

			// The stage caption is filled here, not in getValue.
			this.objZUPREFXM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
			// The view codes are written back so they carry over to the next request.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			this.oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			this.oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			this._WebCellsPanel.Trans = Trans;
			this._WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			this._WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			this._WebCellsPanel.ZZEventArgs = ZZEventArgs;
			// The grid receives the entity's PK_DATA as its pointer value.
			this._WebCellsPanel.Pointer_Value = _UID02102AEntity.PK_DATA;
			if (this._WebCellsPanel.USQL_CODE != "")
			{
				// A filter is added only when both option and lookup text are non-empty.
				if (this._WebOption.Text != "" && this._WebLookup.Text != "")
				{
					// The built list has a leading separator:
					// ";ZUPREFXM.PREFIX_CODE;ZUPREFXM.PREFIX_NAME01;ZUPREFXM.PREFIX_VALUE".
					string wStr = "";
					wStr = wStr + ";" + "ZUPREFXM.PREFIX_CODE";
					wStr = wStr + ";" + "ZUPREFXM.PREFIX_NAME01";
					wStr = wStr + ";" + "ZUPREFXM.PREFIX_VALUE";
					ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + this._WebOption.Text);
					// An option text containing ';' is treated as a column list under
					// ZZLOOKUP_ANY_COLUMN; the exact key ZZLOOKUP_ANY_COLUMN is replaced by wStr;
					// any other value is one column, so option ZUPREFXM.PREFIX_NAME01 with lookup
					// AB gives AddXWhereClause("", "ZUPREFXM.PREFIX_NAME01", "AB").
					if (this._WebOption.Text.IndexOf (";") >= 0) 
					{
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", this._WebOption.Text, this._WebLookup.Text);
					}
					else 
					{
						if (this._WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
						{
							_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", wStr, this._WebLookup.Text);
						}
						else 
						{
							_WebCellsPanel.AddXWhereClause("", this._WebOption.Text, this._WebLookup.Text);
						}
					}
				}
			}
			// Process runs after any filter has been added and the view codes are set.
			_WebCellsPanel.Process();
			// The window gets the updated status bag and the exception list before rendering.
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = "UID02102A";
			oWindow.Template = "";
			oWindow.Trans = Trans;
			oWindow.Exceptions = Exceptions;
			oWindow.Render(objTextWriter);
		}
		
		/// <summary>
		/// Entity of UID02102A, UID02102AEntity
		/// </summary>
		public UID02102AE Entity
		{
			// Replacing the entity changes what setValue, getValue and Render work on.
			get { return _UID02102AEntity; }
			set { _UID02102AEntity = value; }
		}

		/// <summary>
		/// Text of the quick lookup
		/// </summary>
		public string ZZLookup
		{
			// Passes straight through to the lookup control's text, which Render uses as the
			// filter value.
			get { return _WebLookup.Text; }
			set { _WebLookup.Text = value; }

		}

        public string ZZWebOption
        {
            // Passes straight through to the option control's text; expected values are the keys
            // added in OnInit.
            get { return _WebOption.Text; }
            set { _WebOption.Text = value; }

        }

        public WebPanels ZZPanels
        {
            // Reads or replaces the panels instance that getValue and Render write into.
            get { return this.objWebPanels; }
            set { objWebPanels = value; }
        }
		
		public string DbName
		{
			// OnInit overwrites any value set earlier.
			get { return this._DbName; }
			set { this._DbName = value; }
		}
		
		public string ZZLiveBlock
		{
			// OnInit overwrites this from the status bag and uses it as the live-block key.
			get { return this._ZZLiveBlock; }
			set { this._ZZLiveBlock = value; }
		}
		public string ZZLOGON_ID
		{
			get { return this._ZZLOGON_ID; }
			set { this._ZZLOGON_ID = value; }
		}
		public string ZZEventOpts
		{
			get { return this._ZZEventOpts; }
			set { this._ZZEventOpts = value; }
		}
		public string ZZVIEW_STATUS_CODE
		{
			// Read from the status bag in OnInit and written back in Render.
			get { return this._ZZVIEW_STATUS_CODE; }
			set { this._ZZVIEW_STATUS_CODE = value; }
		}
		public string ZZVIEW_STAGEU_CODE
		{
			get { return this._ZZVIEW_STAGEU_CODE; }
			set { this._ZZVIEW_STAGEU_CODE = value; }
		}
		public string ZZEventStatus
		{
			get { return this._ZZEventStatus; }
			set { this._ZZEventStatus = value; }
		}
		public string ZZEventStage
		{
			get { return this._ZZEventStage; }
			set { this._ZZEventStage = value; }
		}
		public string ZZEventArgs
		{
			// Passed to the grid in Render.
			get { return this._ZZEventArgs; }
			set { this._ZZEventArgs = value; }
		}
		public string LOGON_LANG
		{
			get { return this._LOGON_LANG; }
			set { this._LOGON_LANG = value; }
		}
		// -- Add-On -- 
		public string ATVT_CODE
		{
			get { return _ATVT_CODE ;}
			set { _ATVT_CODE = value ;}
		}
		public string DATA_STATUS_CODE
		{
			// Separate from the entity's DATA_STATUS_CODE, which the toolbars use.
			get { return _DATA_STATUS_CODE ;}
			set { _DATA_STATUS_CODE = value ;}
		}
	}
}
