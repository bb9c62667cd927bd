// Stand-in for the Dot.StreamObject data library: entities mapped by [AttributeMapping] are read
// and written on PostgreSQL through Npgsql, every value passed as a parameter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace Dot.StreamObject
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        private string _TableName = "";
        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }
        private string _ColumnName = "";
        public string ColumnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value; }
        }
        private string _Name = "";
        public string Name
        {
            get { return _Name == "" ? _ColumnName : _Name; }
            set { _Name = value; }
        }
    }

    public class EntityObject
    {
        private bool _Verified = false;
        public bool Verified
        {
            get { return _Verified; }
            set { _Verified = value; }
        }
    }

    public class LogisticException : Exception
    {
        private string _Name;
        private string _Logistic;
        private string _Refx;
        public LogisticException(string Name, string Logistic, string Refx) : base(Name + " " + Logistic + " " + Refx)
        {
            _Name = Name;
            _Logistic = Logistic;
            _Refx = Refx;
        }
        public string Name
        {
            get { return _Name; }
        }
        public string Logistic
        {
            get { return _Logistic; }
        }
        public string Refx
        {
            get { return _Refx; }
        }
    }

    /// <summary>
    /// One row of values by name, any case; a missing value reads as "".
    /// </summary>
    public class VContexts : Dictionary<string, object>
    {
        public VContexts() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
        public string getValue(string KEY)
        {
            object o;
            return TryGetValue(KEY, out o) && o != null ? o.ToString() : "";
        }
        public int getInteger(string KEY)
        {
            int i;
            int.TryParse(getValue(KEY), out i);
            return i;
        }
        public bool getBoolean(string KEY)
        {
            string o = getValue(KEY).ToUpper();
            return o == "TRUE" || o == "YES";
        }
    }

    public class Util
    {
        public static bool IsNullOrEmpty(object o)
        {
            return o == null || o.ToString() == "";
        }
    }

    public class Spliter
    {
        private string _Text;
        private char _Separator = '|';
        private char _Separatorb = '=';
        private bool _DecodeBase64 = false;
        private VContexts _Values = new VContexts();
        public Spliter(string Text)
        {
            _Text = Text;
        }
        public char Separator
        {
            get { return _Separator; }
            set { _Separator = value; }
        }
        public char Separatorb
        {
            get { return _Separatorb; }
            set { _Separatorb = value; }
        }
        public bool DecodeBase64
        {
            get { return _DecodeBase64; }
            set { _DecodeBase64 = value; }
        }
        public void Split()
        {
            foreach (string oPart in _Text.Split(new char[] { _Separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                string oPair = _DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(oPart)) : oPart;
                int i = oPair.IndexOf(_Separatorb);
                if (i > 0)
                {
                    _Values[oPair.Substring(0, i)] = oPair.Substring(i + 1);
                }
            }
        }
        public string this[string KEY]
        {
            get { return _Values.getValue(KEY); }
        }
    }

    /// <summary>
    /// Rows of a statement: declared columns, then each row with its PK_DATA.
    /// </summary>
    public class Wxf
    {
        private List<AttributeMapping> _Columns = new List<AttributeMapping>();
        private List<VContexts> _Rows = new List<VContexts>();
        private VContexts _Row = new VContexts();
        public List<AttributeMapping> Columns
        {
            get { return _Columns; }
        }
        public List<VContexts> Rows
        {
            get { return _Rows; }
        }
        public void XDeclareStart()
        {
            _Columns.Clear();
            _Rows.Clear();
        }
        public void XDeclare(AttributeMapping oColumn)
        {
            _Columns.Add(oColumn);
        }
        public void XDeclareFinal()
        {
        }
        public void AddNew()
        {
            _Row = new VContexts();
        }
        public object this[string NAME]
        {
            get { return _Row[NAME]; }
            set { _Row[NAME] = value; }
        }
        public string PK_DATA
        {
            get { return _Row.getValue("PK_DATA"); }
            set { _Row["PK_DATA"] = value; }
        }
        public void Update()
        {
            _Rows.Add(_Row);
        }
    }

    /// <summary>
    /// A connection to the database that DbName names. Writeable holds one connection and its
    /// transaction until Close; otherwise each command takes a connection of its own.
    /// </summary>
    public class StreamContext
    {
        // The test "column contains the text" that lookups use.
        public const string CONTAINS = "strpos(upper(CAST({0} AS TEXT)), upper({1})) > 0";
        private string _DbName;
        private NpgsqlConnection _Connection;
        private NpgsqlTransaction _Transaction;
        private Dictionary<string, object> _Parameters = new Dictionary<string, object>();

        public StreamContext(string DbName)
        {
            _DbName = DbName;
        }
        public bool Writeable
        {
            get { return _Transaction != null; }
            set
            {
                if (value && _Transaction == null)
                {
                    _Connection = new NpgsqlConnection(_DbName);
                    _Connection.Open();
                    _Transaction = _Connection.BeginTransaction();
                }
            }
        }
        public void Commit()
        {
            if (_Transaction != null)
            {
                _Transaction.Commit();
                _Transaction = _Connection.BeginTransaction();
            }
        }
        public void RollBack()
        {
            if (_Transaction != null)
            {
                _Transaction.Rollback();
                _Transaction = _Connection.BeginTransaction();
            }
        }
        public void Close()
        {
            if (_Connection != null)
            {
                _Connection.Close();
                _Connection = null;
                _Transaction = null;
            }
        }

        /// <summary>
        /// Keeps a value for the commands of this context and gives the name to write in their SQL.
        /// </summary>
        public string Parameter(object VALUE)
        {
            string NAME = "@x" + _Parameters.Count;
            _Parameters[NAME] = VALUE ?? DBNull.Value;
            return NAME;
        }
        private T Run<T>(string SQL, Func<NpgsqlCommand, T> WORK)
        {
            NpgsqlConnection oConnection = _Connection ?? new NpgsqlConnection(_DbName);
            if (_Connection == null)
            {
                oConnection.Open();
            }
            try
            {
                using (NpgsqlCommand oCommand = new NpgsqlCommand(SQL, oConnection, _Transaction))
                {
                    foreach (string NAME in Regex.Matches(SQL, @"@x\d+").Cast<Match>().Select(o => o.Value).Distinct())
                    {
                        oCommand.Parameters.AddWithValue(NAME, _Parameters[NAME]);
                    }
                    return WORK(oCommand);
                }
            }
            finally
            {
                if (_Connection == null)
                {
                    oConnection.Close();
                }
            }
        }
        public int Execute(string SQL)
        {
            return Run(SQL, o => o.ExecuteNonQuery());
        }
        public List<VContexts> Rows(string SQL)
        {
            return Run(SQL, oCommand =>
            {
                List<VContexts> oRows = new List<VContexts>();
                using (NpgsqlDataReader oReader = oCommand.ExecuteReader())
                {
                    while (oReader.Read())
                    {
                        VContexts oRow = new VContexts();
                        for (int i = 0; i < oReader.FieldCount; i++)
                        {
                            oRow[oReader.GetName(i)] = oReader.IsDBNull(i) ? null : oReader.GetValue(i);
                        }
                        oRows.Add(oRow);
                    }
                }
                return oRows;
            });
        }
        public List<string> PrimaryKey(string TABLE_NAME)
        {
            return Rows("SELECT a.attname FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = ANY(i.indkey)"
                + " WHERE i.indisprimary AND i.indrelid = to_regclass(" + Parameter(TABLE_NAME) + ")").Select(o => o.getValue("attname")).ToList();
        }

        internal static List<AttributeMapping> Mappings(Type TYPE)
        {
            return TYPE.GetProperties().Select(o => o.GetCustomAttribute<AttributeMapping>()).Where(o => o != null).ToList();
        }
        private static PropertyInfo Property(Type TYPE, AttributeMapping MAPPING)
        {
            return TYPE.GetProperties().First(o => o.GetCustomAttribute<AttributeMapping>() != null && o.GetCustomAttribute<AttributeMapping>().ColumnName == MAPPING.ColumnName);
        }
        private object Value(EntityObject ENTITY, AttributeMapping MAPPING)
        {
            object o = Property(ENTITY.GetType(), MAPPING).GetValue(ENTITY);
            return o is DateTime && (DateTime)o == DateTime.MinValue ? null : o;
        }
        private void Fill(EntityObject ENTITY, VContexts ROW)
        {
            foreach (AttributeMapping o in Mappings(ENTITY.GetType()))
            {
                PropertyInfo oProperty = Property(ENTITY.GetType(), o);
                if (ROW[o.ColumnName] != null)
                {
                    oProperty.SetValue(ENTITY, Convert.ChangeType(ROW[o.ColumnName], oProperty.PropertyType));
                }
            }
            ENTITY.Verified = true;
        }
        private string KeyClause(EntityObject ENTITY)
        {
            List<AttributeMapping> oMappings = Mappings(ENTITY.GetType());
            List<string> oKeys = PrimaryKey(oMappings[0].TableName);
            return string.Join(" AND ", oMappings.Where(o => oKeys.Contains(o.ColumnName, StringComparer.OrdinalIgnoreCase))
                .Select(o => o.ColumnName + " = " + Parameter(Value(ENTITY, o))));
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve CRITERIA) where T : EntityObject, new()
        {
            return Rows(CRITERIA.Make(this)).Select(o =>
            {
                T oEntity = new T();
                Fill(oEntity, o);
                return oEntity;
            }).ToList();
        }
        public EntityObject RetrieveEntity(CriteriaRetrieve CRITERIA)
        {
            foreach (VContexts o in Rows(CRITERIA.Make(this)))
            {
                EntityObject oEntity = (EntityObject)Activator.CreateInstance(CRITERIA.EntityType);
                Fill(oEntity, o);
                return oEntity;
            }
            return null;
        }
        public void RetrieveEntity(EntityObject ENTITY)
        {
            foreach (VContexts o in Rows("SELECT * FROM " + Mappings(ENTITY.GetType())[0].TableName + " WHERE " + KeyClause(ENTITY)))
            {
                Fill(ENTITY, o);
            }
        }
        public void SaveChanges(EntityObject ENTITY)
        {
            List<AttributeMapping> oMappings = Mappings(ENTITY.GetType());
            if (ENTITY.Verified)
            {
                Execute("UPDATE " + oMappings[0].TableName + " SET "
                    + string.Join(", ", oMappings.Select(o => o.ColumnName + " = " + Parameter(Value(ENTITY, o)))) + " WHERE " + KeyClause(ENTITY));
            }
            else
            {
                Execute("INSERT INTO " + oMappings[0].TableName + " (" + string.Join(", ", oMappings.Select(o => o.ColumnName))
                    + ") VALUES (" + string.Join(", ", oMappings.Select(o => Parameter(Value(ENTITY, o)))) + ")");
            }
            ENTITY.Verified = true;
        }
        public void DeleteEntity(EntityObject ENTITY)
        {
            Execute("DELETE FROM " + Mappings(ENTITY.GetType())[0].TableName + " WHERE " + KeyClause(ENTITY));
        }
    }

    /// <summary>
    /// A select on the table of an entity type: conditions, order and the number of rows (Top, 0 = all).
    /// </summary>
    public class CriteriaRetrieve
    {
        private Type _EntityType;
        private int _Top = 0;
        private List<Condition> _Conditions = new List<Condition>();
        private List<string> _OrderBy = new List<string>();
        public CriteriaRetrieve(Type EntityType)
        {
            _EntityType = EntityType;
        }
        public Type EntityType
        {
            get { return _EntityType; }
        }
        public int Top
        {
            get { return _Top; }
            set { _Top = value; }
        }
        public Condition NewCondition()
        {
            Condition oCondition = new Condition(this);
            _Conditions.Add(oCondition);
            return oCondition;
        }
        public void OrderBy(string COLUMN_NAME, bool ASC)
        {
            string COLUMN = Column(COLUMN_NAME);
            if (COLUMN != null)
            {
                _OrderBy.Add(COLUMN + (ASC ? " ASC" : " DESC"));
            }
        }
        /// <summary>
        /// The mapped column that COLUMN_NAME or TABLE.COLUMN_NAME names, else null.
        /// </summary>
        internal string Column(string COLUMN_NAME)
        {
            List<AttributeMapping> oMappings = StreamContext.Mappings(_EntityType);
            string[] oParts = COLUMN_NAME.Split('.');
            if (oParts.Length > 2 || (oParts.Length == 2 && !oParts[0].Equals(oMappings[0].TableName, StringComparison.OrdinalIgnoreCase)))
            {
                return null;
            }
            return oMappings.Select(o => o.ColumnName).FirstOrDefault(o => o.Equals(oParts.Last(), StringComparison.OrdinalIgnoreCase));
        }
        internal string Make(StreamContext Trans)
        {
            string WHERE = string.Join(" AND ", _Conditions.Select(o => o.Make(Trans)).Where(o => o != ""));
            return "SELECT * FROM " + StreamContext.Mappings(_EntityType)[0].TableName + (WHERE == "" ? "" : " WHERE " + WHERE)
                + (_OrderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _OrderBy)) + (_Top > 0 ? " LIMIT " + _Top : "");
        }
    }

    /// <summary>
    /// Terms that all must hold, and child conditions of which one must hold.
    /// </summary>
    public class Condition
    {
        private CriteriaRetrieve _Retrieve;
        private List<Func<StreamContext, string>> _Terms = new List<Func<StreamContext, string>>();
        private List<Condition> _Conditions = new List<Condition>();
        internal Condition(CriteriaRetrieve Retrieve)
        {
            _Retrieve = Retrieve;
        }
        private void Add(string COLUMN_NAME, string FORMAT, string VALUE)
        {
            string COLUMN = _Retrieve.Column(COLUMN_NAME);
            if (COLUMN != null)
            {
                _Terms.Add(o => string.Format(FORMAT, COLUMN, o.Parameter(VALUE)));
            }
        }
        public void Equals(string COLUMN_NAME, string VALUE)
        {
            Add(COLUMN_NAME, "{0} = {1}", VALUE);
        }
        public void GreaterThan(string COLUMN_NAME, string VALUE)
        {
            Add(COLUMN_NAME, "{0} > {1}", VALUE);
        }
        public void LessThan(string COLUMN_NAME, string VALUE)
        {
            Add(COLUMN_NAME, "{0} < {1}", VALUE);
        }
        public void Expression(string COLUMN_NAME, string VALUE)
        {
            Add(COLUMN_NAME, StreamContext.CONTAINS, VALUE);
        }
        public Condition NewCondition()
        {
            Condition oCondition = new Condition(_Retrieve);
            _Conditions.Add(oCondition);
            return oCondition;
        }
        internal string Make(StreamContext Trans)
        {
            List<string> oTerms = _Terms.Select(o => o(Trans)).ToList();
            List<string> oGroup = _Conditions.Select(o => o.Make(Trans)).Where(o => o != "").ToList();
            if (oGroup.Count > 0)
            {
                oTerms.Add("((" + string.Join(") OR (", oGroup) + "))");
            }
            return string.Join(" AND ", oTerms);
        }
    }

    /// <summary>
    /// The rows of CommandText, at most Top of them (0 = all), read one at a time.
    /// </summary>
    public class QueryRows
    {
        private StreamContext _Trans;
        private string _CommandText = "";
        private int _Top = 0;
        private List<VContexts> _Rows = new List<VContexts>();
        private int _Position = 0;
        public QueryRows(StreamContext Trans)
        {
            _Trans = Trans;
        }
        public string CommandText
        {
            get { return _CommandText; }
            set { _CommandText = value; }
        }
        public int Top
        {
            get { return _Top; }
            set { _Top = value; }
        }
        public void Open()
        {
            _Rows = _Trans.Rows(_CommandText);
            if (_Top > 0 && _Rows.Count > _Top)
            {
                _Rows.RemoveRange(_Top, _Rows.Count - _Top);
            }
            _Position = 0;
        }
        public bool EOF
        {
            get { return _Position >= _Rows.Count; }
        }
        public object this[int INDEX]
        {
            get { return _Rows[_Position].Values.ElementAt(INDEX); }
        }
        public void MoveNext()
        {
            _Position++;
        }
        public void Close()
        {
            _Rows.Clear();
        }
    }
}
