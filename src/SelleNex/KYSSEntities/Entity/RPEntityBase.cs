// EntityBaseClass is this base class's other name in the code.
global using EntityBaseClass = SelleNex.KYSSEntities.Entity.RPEntityBase;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// Base of every entity: one row of the table that bears the class's name. The public
    /// properties that an entity class declares map to the same-named columns. A loaded row is
    /// kept by its rowid, so Save updates it and Delete removes it; an entity without one is new
    /// and Save inserts it. Columns that the class declares no property for are kept by name, read
    /// and written through GetProperty and SetProperty, and saved with the row. A property marked
    /// NotMapped is no column.
    /// </summary>
    public abstract class RPEntityBase
    {
        private static readonly ConcurrentDictionary<Type, PropertyInfo[]> _columns = new ConcurrentDictionary<Type, PropertyInfo[]>();

        private long _rowId;
        private EntityState? _state;

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The column values as loaded or last saved; null for an entity not yet saved.
        /// </summary>
        private Dictionary<string, object> _stored;

        /// <summary>
        /// What Save is to do with the entity: insert it (New, Add), update it (Existing), or
        /// nothing, as the import's SaveTable skips it (Skip).
        /// </summary>
        public enum EntityState
        {
            New,
            Existing,
            Skip,
            Add,

            /// <summary>
            /// Built in memory only, never loaded from a row.
            /// </summary>
            LocalForNotLoading
        }

        #region Properties

        public bool IsNewEntity => _rowId == 0;

        /// <summary>
        /// New (Save inserts) or Existing (Save updates); setting New or Add makes the next Save
        /// insert the entity as a new row, also when it was loaded; Skip marks a row that must
        /// not be saved.
        /// </summary>
        public EntityState CurrentEntityState
        {
            get { return _state ?? (IsNewEntity ? EntityState.New : EntityState.Existing); }
            set
            {
                _state = value == EntityState.New ? (EntityState?)null : value;
                if (value == EntityState.New || value == EntityState.Add)
                {
                    _rowId = 0;
                }
            }
        }

        /// <summary>
        /// The row's Guidfield, which identifies it in logs.
        /// </summary>
        public string IdentityFieldValue => GetPropertySafe("Guidfield");

        /// <summary>
        /// Notes about the entity that are not errors, such as why a conversion skipped it.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();

        public bool IsExistingEntity => !IsNewEntity;

        /// <summary>
        /// Whether any column differs from its loaded or saved value.
        /// </summary>
        public bool IsEntityModified => GetChangedFields().Count > 0;

        /// <summary>
        /// Why the last Save or Delete failed.
        /// </summary>
        public List<string> Errors { get; set; } = new List<string>();

        /// <summary>
        /// Why the last failed Save or Delete failed; null when none has.
        /// </summary>
        public string LastError => Errors.LastOrDefault();

        #endregion Properties

        #region Methods

        /// <summary>
        /// The table name, which is the class name.
        /// </summary>
        public virtual string GetTypeName()
        {
            return GetType().Name;
        }

        /// <summary>
        /// Inserts a new entity, else updates its row. Failures are kept in Errors and logged to
        /// the ambient logger; the result tells whether it was saved.
        /// </summary>
        public virtual bool Save()
        {
            var parameters = new Hashtable();
            var columns = Columns(GetType());
            try
            {
                if (IsNewEntity)
                {
                    var set = columns.Where(c => DbValue(c) != null).ToList();
                    set.ForEach(c => parameters[c.Name] = DbValue(c));
                    _values.Where(v => v.Value != null && !parameters.ContainsKey(v.Key)).ToList().ForEach(v => parameters[v.Key] = v.Value);
                    var names = parameters.Keys.Cast<string>().ToList();
                    var sql = $"INSERT INTO {GetTypeName()} ({string.Join(",", names.Select(c => "\"" + c + "\""))}) VALUES ({string.Join(",", names.Select(c => "@" + c))}); SELECT last_insert_rowid();";
                    _rowId = Convert.ToInt64(CommonDataProvider.Instance.GetDataTable(sql, parameters, false, CommonDataProvider.DefaultConnectionName).Rows[0][0]);
                }
                else
                {
                    columns.ToList().ForEach(c => parameters[c.Name] = DbValue(c));
                    _values.Where(v => !parameters.ContainsKey(v.Key)).ToList().ForEach(v => parameters[v.Key] = v.Value);
                    var names = parameters.Keys.Cast<string>().ToList();
                    parameters["__rowid"] = _rowId;
                    var sql = $"UPDATE {GetTypeName()} SET {string.Join(",", names.Select(c => "\"" + c + "\"=@" + c))} WHERE rowid=@__rowid";
                    CommonDataProvider.Instance.ExecuteQuery(sql, parameters, false, CommonDataProvider.DefaultConnectionName);
                }
                _stored = columns.ToDictionary(c => c.Name, c => c.GetValue(this));
                return true;
            }
            catch (Exception ex)
            {
                return Failed("save", ex);
            }
        }

        /// <summary>
        /// The value of a column as saved: a date that holds no date (DateTime.MinValue) is NULL.
        /// </summary>
        private object DbValue(PropertyInfo column)
        {
            var value = column.GetValue(this);
            return value is DateTime date && date == DateTime.MinValue ? null : value;
        }

        /// <summary>
        /// Removes the entity's row; a new entity has none to remove.
        /// </summary>
        public virtual bool Delete()
        {
            if (IsNewEntity)
            {
                return false;
            }
            try
            {
                var parameters = new Hashtable { { "__rowid", _rowId } };
                CommonDataProvider.Instance.ExecuteQuery($"DELETE FROM {GetTypeName()} WHERE rowid=@__rowid", parameters, false, CommonDataProvider.DefaultConnectionName);
                _rowId = 0;
                return true;
            }
            catch (Exception ex)
            {
                return Failed("delete", ex);
            }
        }

        /// <summary>
        /// The entity's columns by name, each with its value ("" for none).
        /// </summary>
        public Hashtable ToHashtable()
        {
            var values = new Hashtable();
            foreach (var column in Columns(GetType()))
            {
                values[column.Name] = column.GetValue(this) ?? "";
            }
            return values;
        }

        /// <summary>
        /// The value of a column as text: the property of that name, else the column kept by
        /// name. A name the entity has neither for is an error.
        /// </summary>
        public string GetProperty(string name)
        {
            var property = Column(name);
            if (property == null && !_values.ContainsKey(name))
            {
                throw new ArgumentException($"{GetTypeName()} has no field {name}.");
            }
            var value = property != null ? property.GetValue(this) : _values[name];
            return value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// As GetProperty, but empty for a name the entity has no field for.
        /// </summary>
        public string GetPropertySafe(string name)
        {
            return HasField(name) ? GetProperty(name) : "";
        }

        /// <summary>
        /// The names of the entity's fields: its properties' columns and the columns kept by name.
        /// </summary>
        public List<string> FieldNames => Columns(GetType()).Select(c => c.Name).Concat(_values.Keys).ToList();

        /// <summary>
        /// Whether the entity has a field of that name: a property, or a column kept by name.
        /// </summary>
        public bool HasField(string name)
        {
            return Column(name) != null || _values.ContainsKey(name);
        }

        /// <summary>
        /// Sets the property of that name (also a NotMapped one that stands for a column under
        /// another name, such as ETax.Tcode for Filing), converting the value to its type; else
        /// keeps the value as the column of that name.
        /// </summary>
        public void SetProperty(string name, object value)
        {
            var property = Column(name) ?? GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && Attribute.IsDefined(p, typeof(NotMappedAttribute)) && p.PropertyType == typeof(string) && p.CanWrite);
            if (property == null)
            {
                _values[name] = value is DBNull ? null : value;
            }
            else
            {
                property.SetValue(this, FromDbValue(value is string text && text == "" && property.PropertyType != typeof(string) ? null : value, property.PropertyType));
            }
        }

        /// <summary>
        /// The columns whose values differ from those loaded or last saved (for a new entity, those
        /// set), by name with their current values.
        /// </summary>
        public Hashtable GetChangedFields()
        {
            var changed = new Hashtable();
            foreach (var column in Columns(GetType()))
            {
                var value = column.GetValue(this);
                var stored = _stored == null ? FromDbValue(null, column.PropertyType) : _stored[column.Name];
                if (!Equals(value, stored))
                {
                    changed[column.Name] = value;
                }
            }
            return changed;
        }

        /// <summary>
        /// Sets the entity's property named (in any case) from its text, converted to the property's
        /// type ("" gives the type's default). A name that the entity lacks throws unless
        /// throwIfMissing is false; a read-only property throws.
        /// </summary>
        public static void SetProperty(RPEntityBase entity, string name, string value, bool throwIfMissing = true)
        {
            var property = FindProperty(entity, name, throwIfMissing);
            if (property == null)
            {
                return;
            }
            if (!property.CanWrite)
            {
                throw new ArgumentException("Property set method not found.");
            }
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (type == typeof(string) || !IsColumnType(type))
            {
                property.SetValue(entity, type == typeof(string) ? value : null);
            }
            else if (string.IsNullOrEmpty(value))
            {
                property.SetValue(entity, FromDbValue(null, property.PropertyType));
            }
            else if (type == typeof(bool))
            {
                property.SetValue(entity, StringExtensionsClass.ToBool(value));
            }
            else
            {
                property.SetValue(entity, FromDbValue(value, type));
            }
        }

        /// <summary>
        /// The text of the entity's property named (in any case); null for a property that holds
        /// no column value. A name that the entity lacks throws unless throwIfMissing is false.
        /// </summary>
        public static string GetProperty(RPEntityBase entity, string name, bool throwIfMissing = true)
        {
            var property = FindProperty(entity, name, throwIfMissing);
            if (property == null || !IsColumnType(property.PropertyType))
            {
                return null;
            }
            return Convert.ToString(property.GetValue(entity), CultureInfo.InvariantCulture);
        }

        private static PropertyInfo FindProperty(RPEntityBase entity, string name, bool throwIfMissing)
        {
            var property = entity.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null && throwIfMissing)
            {
                throw new ArgumentException($"{entity.GetTypeName()} has no field {name}.");
            }
            return property;
        }

        /// <summary>
        /// Takes into each blank column of this entity the same-named column of the source, if it
        /// has one.
        /// </summary>
        protected void CopyBlankFieldsFrom(RPEntityBase source)
        {
            var sourceColumns = Columns(source.GetType());
            foreach (var column in Columns(GetType()).Where(c => string.IsNullOrEmpty(Convert.ToString(c.GetValue(this)))))
            {
                var from = sourceColumns.FirstOrDefault(c => c.Name.Equals(column.Name, StringComparison.OrdinalIgnoreCase) && c.PropertyType == column.PropertyType);
                if (from != null)
                {
                    column.SetValue(this, from.GetValue(source));
                }
            }
        }

        private PropertyInfo Column(string name)
        {
            return Columns(GetType()).FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private bool Failed(string action, Exception ex)
        {
            var message = $"Failed to {action} {GetTypeName()}: {ex.Message}";
            Errors.Add(message);
            Entities.AmbientLogger.Current?.LogError(message);
            return false;
        }

        /// <summary>
        /// The kind of value the named column holds, by its declared type in the entity's table
        /// (DATETIME: Date, BIT: Boolean, MONEY: Money, DECIMAL: Decimal, INT: Integer, BIGINT:
        /// Long, else String); an unknown name throws.
        /// </summary>
        public CommonDataProvider.FieldTypes GetPropertyType(string name)
        {
            var table = CommonDataProvider.Instance.GetDataTable($"PRAGMA table_info({GetTypeName()})", new Hashtable(), false, CommonDataProvider.DefaultConnectionName);
            var column = table.Rows.Cast<DataRow>().FirstOrDefault(r => r["name"].ToString().Equals(name, StringComparison.OrdinalIgnoreCase));
            if (column == null)
            {
                throw new ArgumentException($"{GetTypeName()} has no column {name}.", nameof(name));
            }
            switch (column["type"].ToString().Split('(')[0].Trim().ToUpperInvariant())
            {
                case "DATE":
                case "DATETIME":
                case "SMALLDATETIME":
                    return CommonDataProvider.FieldTypes.Date;
                case "BIT":
                case "BOOLEAN":
                    return CommonDataProvider.FieldTypes.Boolean;
                case "MONEY":
                case "SMALLMONEY":
                    return CommonDataProvider.FieldTypes.Money;
                case "DECIMAL":
                case "NUMERIC":
                case "REAL":
                case "FLOAT":
                    return CommonDataProvider.FieldTypes.Decimal;
                case "INT":
                case "INTEGER":
                case "SMALLINT":
                case "TINYINT":
                    return CommonDataProvider.FieldTypes.Integer;
                case "BIGINT":
                    return CommonDataProvider.FieldTypes.Long;
                default:
                    return CommonDataProvider.FieldTypes.String;
            }
        }

        /// <summary>
        /// A new entity; with setDefaults its properties take the defaults of their table's
        /// columns (Schema.sql), as a stored row would.
        /// </summary>
        protected static T CreateEntity<T>(bool setDefaults) where T : RPEntityBase, new()
        {
            var entity = new T();
            if (setDefaults)
            {
                var table = CommonDataProvider.Instance.GetDataTable($"PRAGMA table_info({typeof(T).Name})", new Hashtable(), false, CommonDataProvider.DefaultConnectionName);
                foreach (DataRow row in table.Rows)
                {
                    var property = Columns(typeof(T)).FirstOrDefault(p => p.Name.Equals(row["name"].ToString(), StringComparison.OrdinalIgnoreCase));
                    // An expression default, such as a new guid, is left for the database to fill.
                    if (property != null && !(row["dflt_value"] is DBNull) && !row["dflt_value"].ToString().StartsWith("("))
                    {
                        property.SetValue(entity, FromDbValue(row["dflt_value"].ToString().Trim('\''), property.PropertyType));
                    }
                }
            }
            return entity;
        }

        /// <summary>
        /// The first row whose column holds the value, or a new entity when there is none.
        /// </summary>
        protected static T GetByColumn<T>(string column, object value) where T : RPEntityBase, new()
        {
            return GetList<T>(column + " = @value COLLATE NOCASE", new Hashtable { { "value", value } }).FirstOrDefault() ?? new T();
        }

        /// <summary>
        /// The rows whose columns (the keys, in any case) hold the values of the table; an empty
        /// table selects all.
        /// </summary>
        protected static List<T> GetListByValues<T>(Hashtable values) where T : RPEntityBase, new()
        {
            var parameters = new Hashtable();
            var where = values.Keys.Cast<object>().Select((key, i) =>
            {
                parameters["p" + i] = values[key];
                return $"\"{key}\" = @p{i} COLLATE NOCASE";
            }).ToList();
            return GetList<T>(string.Join(" AND ", where), parameters);
        }

        /// <summary>
        /// The rows whose columns (the keys, in any case) match the values as LIKE patterns.
        /// </summary>
        protected static List<T> GetListByPatterns<T>(Hashtable values) where T : RPEntityBase, new()
        {
            var parameters = new Hashtable();
            var where = values.Keys.Cast<object>().Select((key, i) =>
            {
                parameters["p" + i] = values[key];
                return $"\"{key}\" LIKE @p{i}";
            }).ToList();
            return GetList<T>(string.Join(" AND ", where), parameters);
        }

        /// <summary>
        /// The rows that the where clause selects, in the given order (else as stored); values
        /// come as parameters.
        /// </summary>
        protected static List<T> GetList<T>(string where, Hashtable parameters, string orderBy = "rowid") where T : RPEntityBase, new()
        {
            return Query<T>($"SELECT rowid AS __rowid, * FROM {typeof(T).Name}" + (string.IsNullOrEmpty(where) ? "" : " WHERE " + where) + " ORDER BY " + orderBy, parameters);
        }

        /// <summary>
        /// The entities that a query returns: its __rowid column keeps each row, and each other
        /// column sets the same-named property.
        /// </summary>
        protected static List<T> Query<T>(string sql, Hashtable parameters, string connectionName = CommonDataProvider.DefaultConnectionName) where T : RPEntityBase, new()
        {
            var table = CommonDataProvider.Instance.GetDataTable(sql, parameters, false, connectionName);
            return table.Rows.Cast<DataRow>().Select(r => Bind<T>(r, true)).ToList();
        }

        /// <summary>
        /// The entity that a row of another query holds: its __rowid column (when there is one)
        /// keeps the row, and the columns of the entity's properties set them; the query's other
        /// columns are not the entity's and are left out.
        /// </summary>
        protected static T DataBind<T>(DataRow row) where T : RPEntityBase, new()
        {
            return Bind<T>(row, false);
        }

        private static T Bind<T>(DataRow row, bool keepOtherColumns) where T : RPEntityBase, new()
        {
            var columns = Columns(typeof(T));
            var entity = new T { _rowId = row.Table.Columns.Contains("__rowid") ? Convert.ToInt64(row["__rowid"]) : 0 };
            foreach (var property in columns.Where(p => row.Table.Columns.Contains(p.Name)))
            {
                property.SetValue(entity, FromDbValue(row[property.Name], property.PropertyType));
            }
            foreach (DataColumn column in row.Table.Columns)
            {
                if (keepOtherColumns && column.ColumnName != "__rowid" && !columns.Any(p => string.Equals(p.Name, column.ColumnName, StringComparison.OrdinalIgnoreCase)))
                {
                    entity._values[column.ColumnName] = row[column] is DBNull ? null : row[column];
                }
            }
            entity._stored = columns.ToDictionary(c => c.Name, c => c.GetValue(entity));
            return entity;
        }

        private static PropertyInfo[] Columns(Type type)
        {
            return _columns.GetOrAdd(type, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType != typeof(RPEntityBase) && !Attribute.IsDefined(p, typeof(NotMappedAttribute)) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsColumnType(p.PropertyType))
                .ToArray());
        }

        private static bool IsColumnType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(string) || type.IsPrimitive || type == typeof(decimal) || type == typeof(DateTime);
        }

        private static object FromDbValue(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        #endregion Methods
    }
}
