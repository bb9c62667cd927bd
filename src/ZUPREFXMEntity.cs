/*
 * Holds one row of table ZUPREFXM as an EntityObject whose public properties each carry an
 * AttributeMapping that names the table and the column holding that property's value. Every
 * property is a plain get/set over a private field with no checks, so any value is stored as
 * given, null strings and negative numbers included. Each field starts at a non-null default: an
 * empty string, zero, or DateTime.MinValue for the two dates. Only the attribute ties a property
 * to its column, so renaming a property leaves its mapped column unchanged.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// A row of ZUPREFXM, the number prefixes: code, name, value, last number used, total width.
    /// </summary>
    public class ZUPREFXMEntity : EntityObject
    {
        /// <summary>
        /// Starts as the empty string rather than null, so an unassigned code reads as "" until the
        /// setter stores something else.
        /// </summary>
        private string _PREFIX_CODE = "";
        /// <summary>
        /// Every ColumnName in this class equals its property's name and every TableName is
        /// ZUPREFXM; a new property needs an attribute of the same form to be mapped at all.
        /// </summary>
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
        /// <summary>
        /// Starts at 0, and the setter checks nothing, so no rule here keeps it non-negative or
        /// within the width that TOTAL_WIDTH holds.
        /// </summary>
        private int _LAST_NO = 0;
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "LAST_NO")]
        public int LAST_NO
        {
            get { return _LAST_NO; }
            set { _LAST_NO = value; }
        }
        /// <summary>
        /// An int that starts at 0; the setter takes any value, zero and negative ones included.
        /// </summary>
        private int _TOTAL_WIDTH = 0;
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "TOTAL_WIDTH")]
        public int TOTAL_WIDTH
        {
            get { return _TOTAL_WIDTH; }
            set { _TOTAL_WIDTH = value; }
        }
        /// <summary>
        /// DateTime.MinValue is the starting value, so a reader cannot tell a date that was never
        /// assigned from one explicitly set to MinValue.
        /// </summary>
        private DateTime _ZADD_DATE = DateTime.MinValue;
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }
        private string _ZADD_USER = "";
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }
        private DateTime _ZCHG_DATE = DateTime.MinValue;
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }
        private string _ZCHG_USER = "";
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }
        /// <summary>
        /// The six security codes are separate string columns with the same shape, each starting as
        /// "" and set on its own.
        /// </summary>
        private string _ZSECURITY_CODE1 = "";
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }
        private string _ZSECURITY_CODE2 = "";
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }
        private string _ZSECURITY_CODE3 = "";
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }
        private string _ZSECURITY_CODE4 = "";
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }
        private string _ZSECURITY_CODE5 = "";
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }
        private string _ZSECURITY_CODE6 = "";
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }
        /// <summary>
        /// Unlike the six string codes above it, this one is an int and starts at 0.
        /// </summary>
        private int _ZSECURITY_RIGHT = 0;
        [AttributeMapping(TableName = "ZUPREFXM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }
    }
}
