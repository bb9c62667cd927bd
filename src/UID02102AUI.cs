/*
 * Handles one request for the UID02102A page by connecting a view (_UID02102AV) that holds page
 * state and the entity with a model (_UID02102AM) that does the data work. OnInit first pulls the
 * database name, event arguments and view status from the view. Process then opens a writeable
 * StreamContext, shares it with the model and calls base.Process inside error handling that rolls
 * back and always closes. The retrieve, default, update, add, delete and user-defined handlers
 * each pass the view's entity to the model and commit only when no exceptions come back. Every
 * handler hands the resulting exceptions to the view, and Render calls getValue before drawing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// UID02102AUI 的摘要描述
	/// </summary>
	public class UID02102AUI : BaseAction
	{
		/// <summary>
		/// Used as the source tag on every ZZTrace call in this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02102AC";
		private const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// Shared by OnRetrieve and OnUserDef; each call overwrites UDEF_CODE, and Data keeps
		/// whatever keys an earlier call in the same request wrote.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		//產生一個MODEL
		private UID02102AM _UID02102AM = new UID02102AM();	
		//建立最新版WebUI相關的物件
		WebLookup objWebLookup = new WebLookup();
		WebOption objWebOption = new WebOption();
		/// <summary>
		/// Only ACTIVETAB touches this panel, by restoring its VIEW_STATUS from the saved panel
		/// contexts.
		/// </summary>
		WebCellsPanel oWebWxfPanel = new WebCellsPanel();

		private ZZCaptions _Captions = new ZZCaptions();		
		//建立一個VIEW
		private UID02102AV _UID02102AV = new UID02102AV();

    public UID02102AUI()
		{
		}
		/// <summary>
		/// Prepares the query according to cDefined_Code, then always calls the model's Retrieves
		/// with the view's current entity, including for codes that match no branch, such as the
		/// "NEXT" that OnDelete passes.
		/// </summary>
		public override void OnRetrieve(string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;

			UID02102AE oUID02102AE = _UID02102AV.Entity;
			// Each LOOKUP stores its lookup text and column under the "UID02102A" panel so that a
			// later ACTIVETAB request can restore them.
			if (cDefined_Code == "LOOKUP")
			{
				//0.請在S_ZWSYREGL_DEFAULT中註冊ZZLOOKUP_OPTION的值為columnname，就搖號該欄位
				//1.請在S_ZWSYREGL_DEFAULT中註冊ZZLOOKUP_OPTION的值為ZZLOOKUP_ANY_COLUMN，就搖號所有欄位
				if (_UID02102AV.ZZWebOption!="")
				{
					if (_UID02102AV.ZZWebOption!="ZZLOOKUP_ANY_COLUMN")
					{
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02102AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02102AV.ZZWebOption;

						_UID02102AV.ZZPanels["UID02102A","lookup"] = _UID02102AV.ZZLookup;
						_UID02102AV.ZZPanels["UID02102A","column"] = _UID02102AV.ZZWebOption;

					}else
					{
            // Each name is added with a leading ';', so the list ends up as
            // ";ZUPREFXM.PREFIX_CODE;ZUPREFXM.PREFIX_NAME01;ZUPREFXM.PREFIX_VALUE".
            string lcLookup = "";

            lcLookup += ";ZUPREFXM.PREFIX_CODE";
            lcLookup += ";ZUPREFXM.PREFIX_NAME01";
            lcLookup += ";ZUPREFXM.PREFIX_VALUE";

						_XEventArgs.Data["LOOKUP_DATA"] = _UID02102AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = lcLookup;

						_UID02102AV.ZZPanels["UID02102A","lookup"] = _UID02102AV.ZZLookup;
						// The panel keeps the marker rather than the built list, so a restored
						// option takes this branch again next time.
						_UID02102AV.ZZPanels["UID02102A","column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}else
				{
					// With no option registered, the lookup searches PREFIX_CODE only.
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02102AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "PREFIX_CODE";
					_UID02102AV.ZZPanels["UID02102A","lookup"] = _UID02102AV.ZZLookup;
					_UID02102AV.ZZPanels["UID02102A","column"] = "PREFIX_CODE";
				}
			}
			else if (cDefined_Code == "PICKUP")
			{
				// ZZEventOpts holds '|'-separated key=value pairs in Base64, the same form PK_DATA
				// produces; only PREFIX_CODE is read from it.
				Spliter oSpliter = new Spliter(_UID02102AV.ZZEventOpts);
								oSpliter.Separator = '|';
				oSpliter.Separatorb = '=';
				oSpliter.DecodeBase64 = true;
				oSpliter.Split();
				oUID02102AE.PREFIX_CODE = oSpliter["PREFIX_CODE"];

			}
			else if (cDefined_Code == "ACTIVETAB")
			{
				// Restores lookup text, column option and stage that were saved in the panels, so
				// the retrieve below repeats the earlier search.
				_UID02102AV.ZZLookup = _UID02102AV.ZZPanels["UID02102A","lookup"];
				_UID02102AV.ZZWebOption = _UID02102AV.ZZPanels["UID02102A","column"];
				_UID02102AV.ZZEventStage = _UID02102AV.ZZPanels["UID02102A","stage"];

				oWebWxfPanel.VIEW_STATUS = _UID02102AV.ZZPanels.getVContexts("UID02102A","view_status");


        // 處理難纏的外鍵
				oUID02102AE.PREFIX_CODE = _UID02102AV.ZZPanels["UID02102A","XPREFIX_CODE"];

			}
      ZZTrace.Debug(ZFILE_NAME,"...123456...DATA_STATUS_CODE1 ");

      UID02102AE oUID02102AE1 = _UID02102AM.Retrieves(_XEventArgs, oUID02102AE);

      ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID02102AE1.DATA_STATUS_CODE);
      foreach (LogisticException oItem in oUID02102AE1.Exceptions)
      {
        ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oItem.Name + " - " + oItem.Logistic + " - " + oItem.Refx);
      }
      ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oUID02102AE1.Exceptions.Count);
      ZZTrace.Debug(ZFILE_NAME, oUID02102AE1.PREFIX_CODE);

			// In either branch the view's entity and status codes change only when the model marks
			// the result "Verified"; otherwise the view keeps what it had.
			if (cDefined_Code == "LOOKUP")
			{
				if (oUID02102AE1.DATA_STATUS_CODE == "Verified")
				{
					//原來是ACTIVE改為LOOKUP，因為LOOKUP之下根本不需要考虑ACTIVE，所以代碼看起來整潔不少。
					_UID02102AV.Entity = oUID02102AE1;
					_UID02102AV.ZZVIEW_STATUS_CODE = _UID02102AV.ZZEventStatus;
					_UID02102AV.ZZVIEW_STAGEU_CODE = _UID02102AV.ZZEventStage;
				}
			}
			else
			{
				if (oUID02102AE1.DATA_STATUS_CODE == "Verified")
				{
					_UID02102AV.Entity = oUID02102AE1;
					_UID02102AV.ZZVIEW_STATUS_CODE = _UID02102AV.ZZEventStatus;
					_UID02102AV.ZZVIEW_STAGEU_CODE = _UID02102AV.ZZEventStage;
				}
			}

			// Assigned on every path, so an empty list from a successful retrieve replaces any
			// exceptions the view held before.
			_UID02102AV.Exceptions = oUID02102AE1.Exceptions;
		}

		public override void OnDefault()
		{
      // When exceptions come back, no commit happens here and Process later closes the
      // transaction.
      UID02102AE oUID02102AE = _UID02102AM.Default(_UID02102AV.Entity);
			if ( oUID02102AE.Exceptions.Count==0 )
			{
				base.Trans.Commit();
				_UID02102AV.Entity = oUID02102AE;
				_UID02102AV.ZZVIEW_STATUS_CODE = _UID02102AV.ZZEventStatus;
				_UID02102AV.ZZVIEW_STAGEU_CODE = _UID02102AV.ZZEventStage;
			}
			
			_UID02102AV.Exceptions = oUID02102AE.Exceptions;
		}

		public override void OnUpdate()
		{
      UID02102AE oUID02102AE = _UID02102AM.Update(_UID02102AV.Entity);

      ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID02102AE.DATA_STATUS_CODE);
      foreach (LogisticException oItem in oUID02102AE.Exceptions)
      {
        ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oItem.Name + " - " + oItem.Logistic + " - " + oItem.Refx);
      }
      ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oUID02102AE.Exceptions.Count);

			if(oUID02102AE.Exceptions.Count==0)
			{
				base.Trans.Commit();
        _UID02102AV.Entity = oUID02102AE;
				_UID02102AV.ZZVIEW_STATUS_CODE = _UID02102AV.ZZEventStatus;
				_UID02102AV.ZZVIEW_STAGEU_CODE = _UID02102AV.ZZEventStage;
				
			}
			_UID02102AV.Exceptions = oUID02102AE.Exceptions;
		}

		public override void OnAddNew()
		{
      UID02102AE oUID02102AE = _UID02102AM.AddNew(_UID02102AV.Entity);

      ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID02102AE.DATA_STATUS_CODE);
      foreach (LogisticException oItem in oUID02102AE.Exceptions)
      {
        ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oItem.Name + " - " + oItem.Logistic + " - " + oItem.Refx);
      }
      ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oUID02102AE.Exceptions.Count);

			if(oUID02102AE.Exceptions.Count==0)
			{
				base.Trans.Commit();
				_UID02102AV.Entity = oUID02102AE;
				_UID02102AV.ZZVIEW_STATUS_CODE = _UID02102AV.ZZEventStatus;
				_UID02102AV.ZZVIEW_STAGEU_CODE = _UID02102AV.ZZEventStage;
				
			}

			_UID02102AV.Exceptions = oUID02102AE.Exceptions;
		}

		/// <summary>
		/// After the delete is committed, OnRetrieve("NEXT") reloads an entity into the view; its
		/// exception list is then replaced by the delete's list.
		/// </summary>
		public override void OnDelete()
		{
			UID02102AE oUID02102AE = _UID02102AM.Delete(_UID02102AV.Entity);

			if(oUID02102AE.Exceptions.Count==0)
			{
				base.Trans.Commit();
				OnRetrieve("NEXT");
				_UID02102AV.ZZVIEW_STATUS_CODE = _UID02102AV.ZZEventStatus;
				_UID02102AV.ZZVIEW_STAGEU_CODE = _UID02102AV.ZZEventStage;

			}
			_UID02102AV.Exceptions = oUID02102AE.Exceptions;
		}

		/// <summary>
		/// Fills Events, the current view status and the fixed sender "UID02102A" before calling
		/// the model; unlike the other handlers, it never commits.
		/// </summary>
		public override void OnUserDef(string cAction_Code, string cDefined_Code) 
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02102AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02102A";
			UID02102AE oUID02102AE = _UID02102AM.UserDefine(_XEventArgs,_UID02102AV.Entity);

			if(oUID02102AE.Exceptions.Count==0)
			{
				_UID02102AV.Entity = oUID02102AE;
				_UID02102AV.ZZVIEW_STATUS_CODE = _UID02102AV.ZZEventStatus;
				_UID02102AV.ZZVIEW_STAGEU_CODE = _UID02102AV.ZZEventStage;
        ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			
			_UID02102AV.Exceptions = oUID02102AE.Exceptions;
		}
    /// <summary>
    /// The order matters: the transaction must exist before the model receives it, and Initialize
    /// runs only after Trans and ZZLiveBlock are set. A LogisticException is added to the view as
    /// it is, while any other exception is wrapped with its message. Failures during rollback are
    /// traced in the first handler and ignored in the second, and Close runs on every path.
    /// </summary>
    public override void Process()
    {     
      try
      {
        base.Trans = new StreamContext(DbName);
        base.Trans.Writeable=true;

        _UID02102AM.Trans = base.Trans;
        _UID02102AM.ZZLiveBlock = _UID02102AV.ZZLiveBlock;
        _UID02102AM.Initialize();

        base.Process();
        ZZTrace.Debug(ZFILE_NAME, "Process");
      } 
      catch (LogisticException ex) 
      {
                 
        _UID02102AV.Exceptions.Add(ex); 
        ZZTrace.Error(ZFILE_NAME, ex);

        try
        {
          base.Trans.RollBack();
        }
        catch (Exception exx)
        {    
          ZZTrace.Error(ZFILE_NAME, exx);
        }

      } 
      catch (Exception ex) 
      {
        _UID02102AV.Exceptions.Add(new LogisticException("UID02102A", ex.Message, ""));
        ZZTrace.Error(ZFILE_NAME, ex);

        try
        {
          base.Trans.RollBack();
        }
        catch (Exception) 
        {
          
        }
      }
      finally 
      {
        base.Trans.Close();
        ZZTrace.Debug(ZFILE_NAME, "Finally");
        
      }
    }

    /// <summary>
    /// The view is initialised first because the database name, event arguments, status and logon
    /// id are all read from it; setValue comes last.
    /// </summary>
    public override void OnInit(HttpContext objHttpContext)
    {
      _UID02102AV.OnInit(objHttpContext);

      base.DbName = _UID02102AV.DbName;
      base.ZZEventArgs = _UID02102AV.ZZEventArgs;
      base.ZZVIEW_STATUS_CODE = _UID02102AV.ZZVIEW_STATUS_CODE;
      _UID02102AM.ZZLOGON_ID = _UID02102AV.ZZLOGON_ID;

      _UID02102AV.setValue();
    }
    /// <summary>
    /// getValue runs before Render so the view collects its values before drawing.
    /// </summary>
    public override void Render(HtmlTextWriter objTextWriter)
    {
      _UID02102AV.getValue();
      _UID02102AV.Render(objTextWriter);
    }
	}
}
