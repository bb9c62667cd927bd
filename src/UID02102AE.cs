/*
 * Holds one ZUPREFXM row for the UID02102A page, together with the status, exception and
 * page-state values that travel with it between the view, the model and the action class in
 * UID02102AUI. Only the five properties that carry AttributeMapping are tied to ZUPREFXM columns;
 * the others have no column mapping here. After each model call the action reads DATA_STATUS_CODE
 * and Exceptions to decide whether to commit and whether to show the returned entity.
 */
using Dot.StreamObject;
using System.Collections.Generic;

namespace Ixlelin.UserPanel
{
	/// <summary>
  /// UID02102AE 的摘要描述
	/// </summary>
  public class UID02102AE : EntityObject
	{
    #region 屬性設定值
    /// <summary>
    /// PREFIX_CODE is the only value PK_DATA packs, so it acts as the row key that the action's
    /// PICKUP branch reads back.
    /// </summary>
    private string _PREFIX_CODE = "";
    [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "PREFIX_CODE")]
    public string PREFIX_CODE
    {
      get { return _PREFIX_CODE; }
      set { _PREFIX_CODE = value; }
    }
    private string _PREFIX_NAME01 = "";
    [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "PREFIX_NAME01")]
    public string PREFIX_NAME01
    {
      get { return _PREFIX_NAME01; }
      set { _PREFIX_NAME01 = value; }
    }
    private string _PREFIX_VALUE = "";
    [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "PREFIX_VALUE")]
    public string PREFIX_VALUE
    {
      get { return _PREFIX_VALUE; }
      set { _PREFIX_VALUE = value; }
    }
    private int _LAST_NO = 0;
    [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "LAST_NO")]
    public int LAST_NO
    {
      get { return _LAST_NO; }
      set { _LAST_NO = value; }
    }
    private int _TOTAL_WIDTH = 0;
    [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "TOTAL_WIDTH")]
    public int TOTAL_WIDTH
    {
      get { return _TOTAL_WIDTH; }
      set { _TOTAL_WIDTH = value; }
    }
    /// <summary>
    /// The action commits only when this list is empty after a model call, and it always passes the
    /// list to the view, so an entity with any item here counts as a failed operation.
    /// </summary>
    public List<LogisticException> Exceptions = new List<LogisticException>();

    private string _DATA_ATVT_CODE = "";
    public string DATA_ATVT_CODE
    {
      get { return _DATA_ATVT_CODE; }
      set { _DATA_ATVT_CODE = value; }
    }
    /// <summary>
    /// Starts as "Unproven"; OnRetrieve in the action replaces the view's entity only when the
    /// model returns "Verified", so an entity the model leaves unmarked is never shown after a
    /// retrieve.
    /// </summary>
    private string _DATA_STATUS_CODE = "Unproven";
    public string DATA_STATUS_CODE
    {
      get { return _DATA_STATUS_CODE; }
      set { _DATA_STATUS_CODE = value; }
    }
    private string _ATVT_CODE = "";
    public string ATVT_CODE
    {
      get { return _ATVT_CODE; }
      set { _ATVT_CODE = value; }
    }
    private string _P_DATA = "";
    public string P_DATA
    {
      get { return _P_DATA; }
      set { _P_DATA = value; }
    }

    private Wxf _Wxf = new Wxf();
    public Wxf Wxf
    {
      get { return _Wxf; }
      set { _Wxf = value; }
    }

    /// <summary>
    /// Builds "PREFIX_CODE=" plus the code (for code A1 that gives "PREFIX_CODE=A1") and passes it
    /// to ZZGeneral.Base64Encoder; the PICKUP branch reads this same key=value form by splitting on
    /// '|' and '=' with Base64 decoding turned on, then taking PREFIX_CODE.
    /// </summary>
    public string PK_DATA
    {
      get { return Framework.Util.ZZGeneral.Base64Encoder("PREFIX_CODE=" + PREFIX_CODE); }
    }

    private string _USECURITY_CODE1 = "";
    public string USECURITY_CODE1
    {
      get { return _USECURITY_CODE1; }
      set { _USECURITY_CODE1 = value; }
    }
    private string _USECURITY_CODE2 = "";
    public string USECURITY_CODE2
    {
      get { return _USECURITY_CODE2; }
      set { _USECURITY_CODE2 = value; }
    }
    private string _USECURITY_CODE3 = "";
    public string USECURITY_CODE3
    {
      get { return _USECURITY_CODE3; }
      set { _USECURITY_CODE3 = value; }
    }
    private string _USECURITY_CODE4 = "";
    public string USECURITY_CODE4
    {
      get { return _USECURITY_CODE4; }
      set { _USECURITY_CODE4 = value; }
    }
    private string _USECURITY_CODE5 = "";
    public string USECURITY_CODE5
    {
      get { return _USECURITY_CODE5; }
      set { _USECURITY_CODE5 = value; }
    }
    private string _USECURITY_CODE6 = "";
    public string USECURITY_CODE6
    {
      get { return _USECURITY_CODE6; }
      set { _USECURITY_CODE6 = value; }
    }
    private int _USECURITY_RIGHT = 50;
    public int USECURITY_RIGHT
    {
      get { return _USECURITY_RIGHT; }
      set { _USECURITY_RIGHT = value; }
    }
    private string _UZADD_DATE = "";
    public string UZADD_DATE
    {
      get { return _UZADD_DATE; }
      set { _UZADD_DATE = value; }
    }
    private string _UZADD_USER = "";
    public string UZADD_USER
    {
      get { return _UZADD_USER; }
      set { _UZADD_USER = value; }
    }
    private string _UZCHG_DATE = "";
    public string UZCHG_DATE
    {
      get { return _UZCHG_DATE; }
      set { _UZCHG_DATE = value; }
    }
    private string _UZCHG_USER = "";
    public string UZCHG_USER
    {
      get { return _UZCHG_USER; }
      set { _UZCHG_USER = value; }
    }
    #endregion

		#region Entity的建構子(Public)
    public UID02102AE()
    {
    }
		#endregion
	}
}
