using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
    /// <summary>
    /// Base for built-in, alias and CLR type entities. Holds the system type ID behind a type and
    /// the per-version tables of built-in types.
    /// </summary>
    public abstract class SqlTypeBase : SqlSchemaEntity
    {
        #region Consts, Variables, Constructors

        /// <summary>
        /// Non-existent BaseTypeID.
        /// </summary>
        private const int DefaultBaseTypeID = -1;

        /// <summary>
        /// Starts at -1 so BaseTypeRef and BaseDataType can tell "not loaded" (negative) from a
        /// loaded ID. A type whose system type ID equals its own ID is a system type itself.
        /// </summary>
        private int systemTypeID = DefaultBaseTypeID;

        /// <summary>
        /// Shared by all instances; guards the one-time build of the static dictionaries in
        /// Initialize.
        /// </summary>
        private static object syncRoot = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlTypeBase"/> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected SqlTypeBase()
        {
        }

        #endregion

        #region Parts Operations

        #region IsPartSupported, IsPartAvailable, GetPart metadata operations

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartSupported(string partName)
        {
            switch (partName)
            {
                case SqlPartNames.IsUserDefined:
                case SqlPartNames.DataType:
                case SqlPartNames.BaseDataType:
                    return true;

                default:
                    return base.OverrideIsPartSupported(partName);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartAvailable(string partName)
        {
            switch (partName)
            {
                case SqlPartNames.IsUserDefined:
                    return this.isUserDefined.HasValue;
                case SqlPartNames.DataType:
                    return IsPartAvailable(SqlPartNames.ID);
                case SqlPartNames.BaseDataType:
                    // Zero counts as unavailable here, while BaseTypeRef and BaseDataType only
                    // reject negative IDs, so a zero ID passes those getters but is reported as
                    // not available.
                    return this.systemTypeID > 0;

                default:
                    return base.OverrideIsPartAvailable(partName);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override object OverrideGetPart(string partName)
        {
            switch (partName)
            {
                case SqlPartNames.IsUserDefined:
                    // Callers must check OverrideIsPartAvailable first; Value on an unset nullable
                    // throws InvalidOperationException.
                    return this.isUserDefined.Value;
                case SqlPartNames.DataType:
                    return DataType;
                case SqlPartNames.BaseDataType:
                    return BaseDataType;

                default:
                    return base.OverrideGetPart(partName);
            }
        }

        #endregion
        
        #region IsUserDefined

        private bool? isUserDefined;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public bool IsUserDefined
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetPartValue<bool>(ref isUserDefined, SqlPartNames.IsUserDefined);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.isUserDefined = value;
            }
        }

        #endregion

        #region BaseTypeRef

        private SqlPrimitiveType systemTypeRef;

        /// <summary>
        /// Metadata operation.
        /// "Get" Example: "e.BaseType" - the base type of the user-defined type is returned.
        /// "Set" Example: "ut1.BaseType = pt1" - the specified system type is set as the base type of the user-defined type.
        /// </summary>
        public SqlPrimitiveType BaseTypeRef
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.systemTypeRef != null)
                    return this.systemTypeRef;

                // A negative ID means the base type was never loaded, so there is nothing to
                // resolve.
                if (this.systemTypeID < 0)
                    throw new PartNotAvailableException(SqlPartNames.SystemTypeRef, this);

                // A type whose system type ID is its own ID has no base type, so null is returned
                // rather than a self-reference.
                if (this.systemTypeID == (int)ID)
                    return null;

                IDbEntityCollection refObjCol;
                // User-defined types sit under a schema, so the catalog is two levels up. Built-in
                // types hang directly off the catalog.
                if (IsUserDefined)
                {
                    IDbEntity schema = Parent;
                    IDbEntity catalog = schema.Parent;
                    refObjCol = catalog.GetPart(SqlPartNames.Types) as IDbEntityCollection;
                }
                else
                {
                    IDbEntity catalog = Parent;
                    refObjCol = catalog.GetPart(SqlPartNames.Types) as IDbEntityCollection;
                }
                // The lookup result is cached in systemTypeRef below, so the collection is
                // searched only on the first successful get.
                IDbEntity refObj = refObjCol.GetEntityByID(this.systemTypeID);
                if (refObj == null)
                    throw new DbEntityNotFoundException(this.systemTypeID, String.Format(SqlEntitiesSR.EntityNotFoundByID, SQLServerEntityTypes.PrimitiveType, this.systemTypeID));
                
                // The cast throws InvalidCastException if the ID resolves to an entity that is not
                // a primitive type.
                systemTypeRef = (SqlPrimitiveType)refObj;
                return systemTypeRef;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                // Null clears only the cached reference and keeps the old ID, so the getter will
                // look it up again from that ID.
                if (value != null)
                {
                    // The ID is copied eagerly so SystemTypeID and the cached reference stay
                    // consistent.
                    if (!value.IsPartAvailable(SqlPartNames.ID))
                        throw new InvalidOperationException(String.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
                    this.systemTypeID = (int)value.ID;
                }
                this.systemTypeRef = value;
            }
        }

        #endregion

        #region DataType, BaseDataType

        /// <summary>
        /// Reads the entity's own ID as the data type. IDs that are not built-in for the connected
        /// server version map to Unknown instead of throwing.
        /// </summary>
        public SqlDataType DataType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                try
                {
                    // Getting ID throws PartNotAvailableException when it is not loaded. That
                    // exception is rethrown under the DataType part name so callers see which part
                    // failed.
                    SqlDataType x = (SqlDataType)(int)ID;
                    if (!IsBuiltinDataType(x, ServerInfo))
                        x = SqlDataType.Unknown;
                    return x;
                }
                catch (PartNotAvailableException exc)
                {
                    throw new PartNotAvailableException(SqlPartNames.DataType, this, String.Empty, exc);
                }
            }
        }

        /// <summary>
        /// Unlike DataType, an unsupported base type ID throws instead of returning Unknown.
        /// </summary>
        public SqlDataType BaseDataType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.systemTypeID < 0)
                    throw new PartNotAvailableException(SqlPartNames.BaseDataType, this);

                // Casts systemTypeID through the SystemTypeID property to SqlDataType.
                SqlDataType x = (SqlDataType)SystemTypeID;
                if (!IsBuiltinDataType(x, ServerInfo))
                    throw new InvalidOperationException(string.Format(SqlEntitiesSR.NotSupportedBuiltinType, this.SystemTypeID, this.ServerInfo.Version.ToString()));

                return x;
            }
        }

        #endregion

        #endregion
        
        /// <summary>
        /// The setter drops the cached BaseTypeRef so the next get resolves the new ID.
        /// </summary>
        internal int SystemTypeID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.systemTypeID;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.systemTypeID = value;
                this.systemTypeRef = null;
            }
        }

        #region Category

        public abstract SqlTypeCategory Category { get; }

        #endregion

        #region IsBuiltinDataType

        /// <summary>
        /// Keys are type codes. Values are the base type, which differs from the key only for
        /// aliases: SysName maps to NVarChar, and from 2008 on HierarchyID, Geometry and Geography
        /// map to CLR.
        /// </summary>
        private static Dictionary<SqlDataType, SqlDataType> builtinTypeDict2000;
        private static Dictionary<SqlDataType, SqlDataType> builtinTypeDict2005;
        private static Dictionary<SqlDataType, SqlDataType> builtinTypeDict2008;

        /// <summary>
        /// Double-checked lock: the outer null test skips locking once built. builtinTypeDict2000
        /// is assigned before the 2005 and 2008 tables are filled, so another thread can pass the
        /// outer test and see them null or half-filled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static private void Initialize()
        {
            if (builtinTypeDict2000 == null)
            {
                lock (syncRoot)
                {
                    if (builtinTypeDict2000 == null)
                    {
                        // http://msdn.microsoft.com/en-us/library/ms173590(VS.80).aspx
                        // Built-in types in SQL Server 2000
                        builtinTypeDict2000 = new Dictionary<SqlDataType, SqlDataType>();
                        // Numeric
                        builtinTypeDict2000.Add(SqlDataType.Bit, SqlDataType.Bit);
                        builtinTypeDict2000.Add(SqlDataType.TinyInt, SqlDataType.TinyInt);
                        builtinTypeDict2000.Add(SqlDataType.SmallInt, SqlDataType.SmallInt);
                        builtinTypeDict2000.Add(SqlDataType.Integer, SqlDataType.Integer);
                        builtinTypeDict2000.Add(SqlDataType.BigInt, SqlDataType.BigInt);
                        builtinTypeDict2000.Add(SqlDataType.Decimal, SqlDataType.Decimal);
                        builtinTypeDict2000.Add(SqlDataType.Numeric, SqlDataType.Numeric);
                        builtinTypeDict2000.Add(SqlDataType.Real, SqlDataType.Real);
                        builtinTypeDict2000.Add(SqlDataType.Float, SqlDataType.Float);
                        builtinTypeDict2000.Add(SqlDataType.SmallMoney, SqlDataType.SmallMoney);
                        builtinTypeDict2000.Add(SqlDataType.Money, SqlDataType.Money);
                        // Date and Time
                        builtinTypeDict2000.Add(SqlDataType.SmallDateTime, SqlDataType.SmallDateTime);
                        builtinTypeDict2000.Add(SqlDataType.DateTime, SqlDataType.DateTime);
                        builtinTypeDict2000.Add(SqlDataType.TimeStamp, SqlDataType.TimeStamp);
                        // Uniqueidentifier
                        builtinTypeDict2000.Add(SqlDataType.UniqueIdentifier, SqlDataType.UniqueIdentifier);
                        // Character Strings
                        builtinTypeDict2000.Add(SqlDataType.Char, SqlDataType.Char);
                        builtinTypeDict2000.Add(SqlDataType.NChar, SqlDataType.NChar);
                        builtinTypeDict2000.Add(SqlDataType.VarChar, SqlDataType.VarChar);
                        builtinTypeDict2000.Add(SqlDataType.NVarChar, SqlDataType.NVarChar);
                        builtinTypeDict2000.Add(SqlDataType.SysName, SqlDataType.NVarChar);
                        builtinTypeDict2000.Add(SqlDataType.Text, SqlDataType.Text);
                        builtinTypeDict2000.Add(SqlDataType.NText, SqlDataType.NText);
                        // Binary Strings
                        builtinTypeDict2000.Add(SqlDataType.Binary, SqlDataType.Binary);
                        builtinTypeDict2000.Add(SqlDataType.VarBinary, SqlDataType.VarBinary);
                        builtinTypeDict2000.Add(SqlDataType.Image, SqlDataType.Image);
                        // Misc
                        builtinTypeDict2000.Add(SqlDataType.Variant, SqlDataType.Variant);
                        builtinTypeDict2000.Add(SqlDataType.Table, SqlDataType.Table);

                        // Each version's table copies the previous one, so every later version
                        // supports all earlier types.
                        builtinTypeDict2005 = new Dictionary<SqlDataType,SqlDataType>(builtinTypeDict2000);
                        // XML Data Type was added
                        builtinTypeDict2005.Add(SqlDataType.XML, SqlDataType.XML);
                        // In this version, SysUDTs(CLR UDT) were added
                        builtinTypeDict2005.Add(SqlDataType.CLR, SqlDataType.CLR);

                        builtinTypeDict2008 = new Dictionary<SqlDataType, SqlDataType>(builtinTypeDict2005);
                        // The Built-in Type DateTime2 Date DateTimeOffset Time  are added since SQL Server 2008
                        builtinTypeDict2008.Add(SqlDataType.Time, SqlDataType.Time);
                        builtinTypeDict2008.Add(SqlDataType.Date, SqlDataType.Date);
                        builtinTypeDict2008.Add(SqlDataType.DateTime2, SqlDataType.DateTime2);
                        builtinTypeDict2008.Add(SqlDataType.DateTimeOffset, SqlDataType.DateTimeOffset);
                        // In SQL Server 2008 SYSTEM defined SysUDTs(Geometry etc) were converted to CLR type
                        builtinTypeDict2008.Add(SqlDataType.HierarchyID, SqlDataType.CLR);
                        builtinTypeDict2008.Add(SqlDataType.Geometry, SqlDataType.CLR);
                        builtinTypeDict2008.Add(SqlDataType.Geography, SqlDataType.CLR);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only servers from 2000 through 2011; any other version throws
        /// NotSupportedException. Versions from 2008 up share the 2008 table, so 2011 has no table
        /// of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public bool IsBuiltinDataType(SqlDataType dataType, SqlServerInfo serverInfo)
        {
            if (serverInfo == null)
                throw new ArgumentNullException("serverInfo");
            if (serverInfo.Version < SqlServerVersions.SQLServer2000Min || serverInfo.Version > SqlServerVersions.SQLServer2011Max)
                throw new NotSupportedException(string.Format(SqlEntitiesSR.ServerVersionNotSupported, serverInfo.Version));

            Initialize();
            // Checks run from newest to oldest so each version falls into the highest table whose
            // minimum it reaches.
            if (serverInfo.Version >= SqlServerVersions.SQLServer2008Min)
                return builtinTypeDict2008.ContainsKey(dataType);
            else
            if (serverInfo.Version >= SqlServerVersions.SQLServer2005Min)
                return builtinTypeDict2005.ContainsKey(dataType);
            else
                return builtinTypeDict2000.ContainsKey(dataType);
        }

        /// <summary>
        /// Returns the base type for a built-in code, or Unknown when the code is not built-in for
        /// that version. Example: SysName yields NVarChar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public SqlDataType GetBaseType(SqlDataType dataType, SqlServerInfo serverInfo)
        {
            if (serverInfo == null)
                throw new ArgumentNullException("serverInfo");
            if (serverInfo.Version < SqlServerVersions.SQLServer2000Min || serverInfo.Version > SqlServerVersions.SQLServer2011Max)
                throw new NotSupportedException(string.Format(SqlEntitiesSR.ServerVersionNotSupported, serverInfo.Version));

            Initialize();
            SqlDataType result;
            if (serverInfo.Version >= SqlServerVersions.SQLServer2008Min)
            {
                if (!builtinTypeDict2008.TryGetValue(dataType, out result))
                    result = SqlDataType.Unknown;
            }
            else
            if (serverInfo.Version >= SqlServerVersions.SQLServer2005Min)
            {
                if (!builtinTypeDict2005.TryGetValue(dataType, out result))
                    result = SqlDataType.Unknown;
            }
            else
            {
                if (!builtinTypeDict2000.TryGetValue(dataType, out result))
                    result = SqlDataType.Unknown;
            }
            return result;
        }

        #endregion
    }
}
