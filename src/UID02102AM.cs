/*
 * Maintains the ZUPREFXM table rows keyed by PREFIX_CODE, each holding a name, a value, a last
 * number and a total width, for a user panel entity (UID02102AE). Initialize hands the caller's
 * transaction, live block and logon id to the permission, default, setting and conversion helpers
 * that every other method relies on. Each operation first asks the document-permission helper for
 * a right on "UID02102A", then narrows its query with a data-permission condition. Problems are
 * reported by adding LogisticException items to the entity's Exceptions list and returning it, not
 * by throwing. Found or saved rows are copied back onto the same entity, which the caller gets
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;

using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// 前綴參數維護
    /// </summary>
    public class UID02102AM : BLogic
    {
        // const
        private const String ZFILE_NAME = "UID02102AM";

        /// <summary>
        /// Shared query builder, replaced on each Update and Delete call.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        /// <summary>
        /// Shared condition; Retrieves, Update and Delete each overwrite it before use, so it
        /// carries nothing from one call to the next.
        /// </summary>
        private Condition objCondition;

        /// <summary>
        /// Supplies field defaults for this panel; the constructor tags it with the panel code.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();

        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();
        private Ixlelin.Framework.Util.XConvert _Convert = new Ixlelin.Framework.Util.XConvert();

        private const String IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Sets only the panel code; the helpers get their transaction and logon later, in
        /// Initialize.
        /// </summary>
        public UID02102AM()
        {
            objDefault.UID_CODE = "UID02102A";
        }

        /// <summary>
        /// The helpers receive Trans, ZZLiveBlock and ZZLOGON_ID only here, so this runs after
        /// those base properties are set and before any other method that uses the helpers.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            objDefault.ZZLOGON_ID = this.ZZLOGON_ID;
            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;
            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;
            // Binds data permissions to the ZUPREFXM table before DataAccessRight computes them;
            // the Retrieves, Update and Delete conditions and the security codes in AddNew come
            // from this state.
            _DataPermission.TABLE_NAME = "ZUPREFXM";
            _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            _DataPermission.DataAccessRight();
            _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DocsPermission.Trans = this.Trans;
            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;
        }



        /// <summary>
        /// Adds one DataMiss exception per required field that is missing and returns the same
        /// entity, so callers check Exceptions.Count afterwards.
        /// </summary>
        public UID02102AE Verify(UID02102AE _Entity)
        {
            // The code is trimmed and written back before the check, so a value of only spaces is
            // checked, and later stored, as its trimmed form.
            _Entity.PREFIX_CODE = _Entity.PREFIX_CODE.Trim();
            if (Util.IsNullOrEmpty(_Entity.PREFIX_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.PREFIX_NAME01))
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_NAME01", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.PREFIX_VALUE))
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_VALUE", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.LAST_NO))
            {
                _Entity.Exceptions.Add(new LogisticException("LAST_NO", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.TOTAL_WIDTH))
            {
                _Entity.Exceptions.Add(new LogisticException("TOTAL_WIDTH", "DataMiss", ""));
            }

            return _Entity;
        }

        /// <summary>
        /// Returns a new list holding the same entity objects in input order, since the single
        /// overload returns the entity it was given.
        /// </summary>
        public List<UID02102AE> Verify(List<UID02102AE> _Entitys)
        {
            List<UID02102AE> __Entitys = new List<UID02102AE>();
            foreach (UID02102AE __Entity in _Entitys)
            {
                __Entitys.Add(Verify(__Entity));
            }
            return __Entitys;
        }

        /// <summary>
        /// Passes each field's current value to the default helper and stores what it returns, once
        /// per field.
        /// </summary>
        public UID02102AE Default(UID02102AE _Entity)
        {
            _Entity.PREFIX_CODE = objDefault.getDefault("PREFIX_CODE", _Entity.PREFIX_CODE);
            _Entity.PREFIX_NAME01 = objDefault.getDefault("PREFIX_NAME01", _Entity.PREFIX_NAME01);
            _Entity.PREFIX_VALUE = objDefault.getDefault("PREFIX_VALUE", _Entity.PREFIX_VALUE);
            _Entity.LAST_NO = objDefault.getDefault("LAST_NO", _Entity.LAST_NO);
            _Entity.TOTAL_WIDTH = objDefault.getDefault("TOTAL_WIDTH", _Entity.TOTAL_WIDTH);

            return _Entity;
        }

        /// <summary>
        /// Builds a new list of the same objects in order; an empty input gives an empty list.
        /// </summary>
        public List<UID02102AE> Default(List<UID02102AE> _Entitys)
        {
            List<UID02102AE> __Entitys = new List<UID02102AE>();
            foreach (UID02102AE __Entity in _Entitys)
            {
                __Entitys.Add(Default(__Entity));
            }
            return __Entitys;
        }

        /// <summary>
        /// Runs the panel's grid query (statement "QID02102A") with up to three filters and fills a
        /// stream table on the entity, one record per result row.
        /// </summary>
        public UID02102AE Search(XEventArgs objEventArgs, UID02102AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02102A", this.ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02102A", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement objTable = new ZZSQLStatement();
            objTable.Trans = this.Trans;
            objTable.UID_CODE = "UID02102A";
            objTable.ZZLiveBlock = this.ZZLiveBlock;
            // The statement builder is limited to one more row than the QueryRows Top set below.
            objTable.Restrict = objEventArgs.Top + 1;
            objTable.Process("QID02102A");

            ZZQLite objQLite = objTable.oZZQLite;
            // Each filter pairs the T1..T3 entries with the V1..V3 entries from the event data.
            objQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            objQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            objQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            objQLite.Make();

            QueryRows objQuery = new QueryRows(this.Trans);
            objQuery.CommandText = objQLite.SQLStatement;
            objQuery.Top = objEventArgs.Top;
            objQuery.Open();

            Dot.StreamObject.Wxf objwxf = new Dot.StreamObject.Wxf();
            objwxf.XDeclareStart();
            // Columns are declared in AttributeMappings order; the row loop reads values by the
            // same order, so the two loops must stay aligned.
            foreach (AttributeMapping objCell in objQLite.AttributeMappings)
            {
                objwxf.XDeclare(objCell);
            }
            objwxf.XDeclareFinal();

            ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
            objZZCOLUMN.Trans = this.Trans;

            string PK_DATA = "";
            int i = 0;
            while (!objQuery.EOF)
            {
                PK_DATA = "";
                objwxf.AddNew();
                // The column index restarts for each row because the query values are read by
                // position, matching the order of AttributeMappings.
                i = 0;
                foreach (AttributeMapping objCell in objQLite.AttributeMappings)
                {
                    Object objdata = objQuery[i];

                    objwxf[objCell.Name] = objdata;
                    objZZCOLUMN.getDefault(objCell.TableName, objCell.ColumnName);
                    // Builds the row key from primary-key columns only: each contributes
                    // Base64Encoder("COLUMN=value"), joined with "|". For example, with key
                    // columns PREFIX_CODE and X, the text is the encoding of "PREFIX_CODE=<code>",
                    // then "|", then the encoding of "X=<value>".
                    if (objZZCOLUMN.PK_COLUMN_BIT)
                    {
                        if (PK_DATA != "")
                            PK_DATA += "|";
                        PK_DATA += Ixlelin.Framework.Util.ZZGeneral.Base64Encoder(objCell.ColumnName + "=" + objdata);
                    }
                    i++;
                }
                objwxf.PK_DATA = PK_DATA;
                objwxf.Update();
                objQuery.MoveNext();
            }
            objQuery.Close();

            _Entity.Wxf = objwxf;
            return _Entity;
        }

        /// <summary>
        /// Loads one record for the navigation or lookup action named in UDEF_CODE and copies its
        /// fields onto the entity; only the first row returned is used.
        /// </summary>
        public UID02102AE Retrieves(XEventArgs objEventArgs, UID02102AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02102A", this.ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02102A", "NotAccessRight", ""));
                return _Entity;
            }

            List<UID02102AE> __Entitys = new List<UID02102AE>();

            CriteriaRetrieve objRetrieve = new CriteriaRetrieve(typeof(ZUPREFXMEntity));
            objRetrieve.Top = objEventArgs.Top;
            objCondition = objRetrieve.NewCondition();

            // The "ZZOrderByAsc" setting sets the normal order of PREFIX_CODE; each action flips
            // or keeps it so that the wanted row comes first.
            bool ZZOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");
            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    objRetrieve.OrderBy("PREFIX_CODE", ZZOrderByAsc);
                    break;
                case "LAST":
                    // LAST reverses the order, so the first row returned is the last one in normal
                    // order.
                    objRetrieve.OrderBy("PREFIX_CODE", !ZZOrderByAsc);
                    break;
                case "NEXT":
                    // NEXT starts from P_DATA when it is not empty, otherwise from the shown code.
                    // In ascending order with codes A, B, C and B shown, it asks for codes > B in
                    // ascending order, so row 0 is C.
                    if (_Entity.P_DATA == "")
                    {
                        if (ZZOrderByAsc)
                        {
                            objCondition.GreaterThan("PREFIX_CODE", _Entity.PREFIX_CODE);
                        }
                        else
                        {
                            objCondition.LessThan("PREFIX_CODE", _Entity.PREFIX_CODE);
                        }
                    }
                    else
                    {
                        if (ZZOrderByAsc)
                        {
                            objCondition.GreaterThan("PREFIX_CODE", _Entity.P_DATA);
                        }
                        else
                        {
                            objCondition.LessThan("PREFIX_CODE", _Entity.P_DATA);
                        }
                    }
                    objRetrieve.OrderBy("PREFIX_CODE", ZZOrderByAsc);
                    break;
                // PREV searches the other side and reverses the order, so the nearest earlier code
                // comes first: with A, B, C ascending and B shown, codes < B in descending order
                // give A.
                case "PREV":
                    if (ZZOrderByAsc)
                    {
                        objCondition.LessThan("PREFIX_CODE", _Entity.PREFIX_CODE);
                    }
                    else
                    {
                        objCondition.GreaterThan("PREFIX_CODE", _Entity.PREFIX_CODE);
                    }
                    objRetrieve.OrderBy("PREFIX_CODE", !ZZOrderByAsc);
                    break;
                case "CANCEL":
                    objRetrieve.OrderBy("PREFIX_CODE", ZZOrderByAsc);
                    break;
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    String LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    String LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
                    // The trailing ";" makes the split always end with an empty entry, so "A;B"
                    // gives A, B and "", each passed to Expression with the same lookup data.
                    LOOKUP_COLUMN_NAME += ";";
                    String[] LOOKUP_COLUMN_NAMEs = LOOKUP_COLUMN_NAME.Split(';');
                    for (int i = 0; i < LOOKUP_COLUMN_NAMEs.Length; i++)
                    {
                        String strCOLUMN_NAME = LOOKUP_COLUMN_NAMEs[i];
                        // With more than one event data entry, each column gets its own
                        // sub-condition from NewCondition; otherwise every expression is added to
                        // the main condition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition objConditionOR = objCondition.NewCondition();
                            objConditionOR.Expression(strCOLUMN_NAME, LOOKUP_DATA);
                        }
                        else
                        {
                            objCondition.Expression(strCOLUMN_NAME, LOOKUP_DATA);
                        }
                    }
                    objRetrieve.OrderBy("PREFIX_CODE", ZZOrderByAsc);
                    break;
                case "ACTIVETAB":
                    // With an empty code no filter is added, so the first row in normal order is
                    // loaded.
                    if (_Entity.PREFIX_CODE != "")
                    {
                        objCondition.Equals("PREFIX_CODE", _Entity.PREFIX_CODE);
                    }
                    objRetrieve.OrderBy("PREFIX_CODE", ZZOrderByAsc);
                    break;
                default:
                    if (_Entity.PREFIX_CODE != "")
                    {
                        objCondition.Equals("PREFIX_CODE", _Entity.PREFIX_CODE);
                    }
                    objRetrieve.OrderBy("PREFIX_CODE", ZZOrderByAsc);
                    break;
            }

            // The data-permission condition is added after the action's filters, so every action
            // only sees rows the user may access.
            _DataPermission.AccessCondition(objCondition);
            List<ZUPREFXMEntity> __ZUPREFXMEntitys = this.Trans.RetrieveEntitys<ZUPREFXMEntity>(objRetrieve);
            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + __ZUPREFXMEntitys.Count);
            // An empty result for NEXT, PREV, FIRST or LAST returns at once with DataEOF, DataBOF
            // or DataBlank and leaves the entity's fields as they were.
            if (__ZUPREFXMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (__ZUPREFXMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (__ZUPREFXMEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataBlank", "DataBlank"));
                return _Entity;
            }

            // An empty LOOKUP or ACTIVETAB result leaves the entity unchanged, with no exception
            // added.
            if (__ZUPREFXMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {

            }
            else if (__ZUPREFXMEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {

            }
            else if (__ZUPREFXMEntitys.Count == 0)
            {
                // An empty CANCEL result still marks the entity Verified; other empty results
                // change nothing.
                if (objEventArgs.UDEF_CODE == "CANCEL")
                    _Entity.DATA_STATUS_CODE = DATA_STATUS_CODEs.Verified;
            }
            else
            {
                // Copies the business fields, the audit dates (formatted as strings) and users,
                // and the six security codes from the first row, then marks the entity Verified.
                ZUPREFXMEntity objEntity = __ZUPREFXMEntitys[0];
                ZZTrace.IXLELIN_DEBUG_LOG = true;
                _Entity.PREFIX_CODE = objEntity.PREFIX_CODE;
                _Entity.PREFIX_NAME01 = objEntity.PREFIX_NAME01;
                _Entity.PREFIX_VALUE = objEntity.PREFIX_VALUE;
                _Entity.LAST_NO = objEntity.LAST_NO;
                _Entity.TOTAL_WIDTH = objEntity.TOTAL_WIDTH;
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                _Entity.UZADD_USER = objEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
                _Entity.DATA_STATUS_CODE = DATA_STATUS_CODEs.Verified;
            }

            return _Entity;
        }

        /// <summary>
        /// Inserts a new row when the user has the ADDNEW right, the entity passes Verify and its
        /// code is not already stored.
        /// </summary>
        public UID02102AE AddNew(UID02102AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02102A", this.ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02102A", "NotAddnewRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "ADDNEW";
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            ZUPREFXMEntity objEntity = new ZUPREFXMEntity();
            ZZHDKeyLib objKeyLib = new ZZHDKeyLib();
            objKeyLib.Trans = this.Trans;
            objEntity.PREFIX_CODE = _Entity.PREFIX_CODE;
            this.Trans.RetrieveEntity(objEntity);
            // The row is loaded by key; Verified set on it after retrieval means the code exists,
            // which gives DataExist instead of an insert.
            if (objEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataExist", _Entity.PREFIX_CODE));
            }
            else
            {
                objEntity.ZADD_DATE = DateTime.Now;
                objEntity.ZADD_USER = this.ZZLOGON_ID;
                // Data permissions are computed again for ZUPREFXM so the new row takes the
                // current user's security codes and right.
                _DataPermission.TABLE_NAME = "ZUPREFXM";
                _DataPermission.DataAccessRight();
                objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
                objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
                objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
                objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
                objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
                objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
                objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

                // Audit and security values are copied back to the entity before the row is saved,
                // so the caller sees what the row will hold.
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                _Entity.UZADD_USER = objEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
                objEntity.PREFIX_CODE = _Entity.PREFIX_CODE;
                objEntity.PREFIX_NAME01 = _Entity.PREFIX_NAME01;
                objEntity.PREFIX_VALUE = _Entity.PREFIX_VALUE;
                objEntity.LAST_NO = _Entity.LAST_NO;
                objEntity.TOTAL_WIDTH = _Entity.TOTAL_WIDTH;
                this.Trans.SaveChanges(objEntity);
                _Entity.DATA_STATUS_CODE = DATA_STATUS_CODEs.Verified;
            }
            return _Entity;
        }

        /// <summary>
        /// Saves the edited fields onto the stored row with the same code, stamping change date and
        /// user, when the UPDATE right, Verify and the update condition all pass.
        /// </summary>
        public UID02102AE Update(UID02102AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02102A", this.ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02102A", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";
            // An empty code gets a DataMiss here; Verify then runs as well, so every missing field
            // is reported in one pass.
            if (_Entity.PREFIX_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataMiss", ""));
            }
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(ZUPREFXMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("PREFIX_CODE", _Entity.PREFIX_CODE);
            // The update condition limits the lookup to rows this user may change; a row outside
            // it is reported as DataNotFd, the same as a row that does not exist.
            _DataPermission.UpdateCondition(objCondition);
            EntityObject objEntity = this.Trans.RetrieveEntity(objRetrieveEntity);
            if (objEntity != null)
            {
                ZUPREFXMEntity __Entity = (ZUPREFXMEntity)objEntity;
                if (__Entity.Verified)
                {
                    __Entity.ZCHG_DATE = DateTime.Now;
                    __Entity.ZCHG_USER = this.ZZLOGON_ID;
                    // The code used to find the row is written back unchanged, so this never
                    // renames a record.
                    __Entity.PREFIX_CODE = _Entity.PREFIX_CODE;
                    __Entity.PREFIX_NAME01 = _Entity.PREFIX_NAME01;
                    __Entity.PREFIX_VALUE = _Entity.PREFIX_VALUE;
                    __Entity.LAST_NO = _Entity.LAST_NO;
                    __Entity.TOTAL_WIDTH = _Entity.TOTAL_WIDTH;
                    this.Trans.SaveChanges(__Entity);

                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(__Entity.ZADD_DATE);
                    _Entity.UZADD_USER = __Entity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(__Entity.ZCHG_DATE);
                    _Entity.UZCHG_USER = __Entity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = __Entity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = __Entity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = __Entity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = __Entity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = __Entity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = __Entity.ZSECURITY_CODE6;
                    _Entity.DATA_STATUS_CODE = DATA_STATUS_CODEs.Verified;
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataNotFd", ""));
            }

            return _Entity;
        }

        /// <summary>
        /// Removes the row with the entity's code when the DELETE right and the delete condition
        /// allow it; unlike AddNew and Update, no Verify is run.
        /// </summary>
        public UID02102AE Delete(UID02102AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02102A", this.ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02102A", "NotDeleteRight", ""));
                return _Entity;
            }
            _Entity.ATVT_CODE = "DELETE";
            // An empty code returns at once, before any query is built.
            if (_Entity.PREFIX_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataMiss", ""));
                return _Entity;
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(ZUPREFXMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("PREFIX_CODE", _Entity.PREFIX_CODE);
            _DataPermission.DeleteCondition(objCondition);
            EntityObject objEntity = this.Trans.RetrieveEntity(objRetrieveEntity);
            if (objEntity != null)
            {
                if (objEntity.Verified)
                {
                    // Nothing is copied back after the delete; the entity gains no exception and
                    // its status is left as it was.
                    this.Trans.DeleteEntity(objEntity);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PREFIX_CODE", "DataNotFd", ""));
            }
            return _Entity;
        }

        /// <summary>
        /// Returns the entity unchanged for any event arguments.
        /// </summary>
        public UID02102AE UserDefine(XEventArgs objEventArgs, UID02102AE _Entity)
        {
            return _Entity;
        }
    }
}
