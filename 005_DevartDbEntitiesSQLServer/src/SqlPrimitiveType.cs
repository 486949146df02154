/*
 * Models a primitive SQL Server type, either a system type or an alias built on one. It carries
 * nullability, length, scale, precision and collation parts, plus whether it is an alias and
 * whether a default or rule is bound. Part values sit in nullable or string fields filled by
 * internal setters. The three part overrides report, per part name, support, availability (field
 * set) and the boxed value, passing unknown names to SqlTypeBase. Default and rule bindings are
 * kept as integer IDs where a negative value means unknown, and setting an ID clears its cached
 * entity reference.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
    /// <summary>
    /// Unlike SqlCLRType this class is not sealed, but Category is sealed here so any subclass
    /// keeps the Primitive category.
    /// </summary>
    public class SqlPrimitiveType : SqlTypeBase
    {
        #region Entity Type

        public override string EntityType { [MethodImpl(MethodImplOptions.NoInlining)] get { return SQLServerEntityTypes.PrimitiveType; } }

        #endregion

        #region Category

        sealed public override SqlTypeCategory Category { [MethodImpl(MethodImplOptions.NoInlining)] get { return SqlTypeCategory.Primitive; } }
        #endregion

        #region Parts Operations

        /// <summary>
        /// Five part names belong to this class; the rest, including IsUserDefined and
        /// BaseDataType, are answered by SqlTypeBase.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartSupported(string partName)
        {
            switch (partName)
            {
                case SqlPartNames.IsNullable:
                case SqlPartNames.MaxLength:
                case SqlPartNames.Scale:
                case SqlPartNames.Precision:
                case SqlPartNames.CollationName:
                    return true;

                default:
                    return base.OverrideIsPartSupported(partName);
            }
        }

        /// <summary>
        /// Availability reflects only whether a field was set, not its value: Scale 0 or IsNullable
        /// false both count as available.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartAvailable(string partName)
        {
            switch (partName)
            {
                case SqlPartNames.IsNullable:
                    return this.isNullable.HasValue;
                case SqlPartNames.MaxLength:
                    return this.maxLength.HasValue;
                case SqlPartNames.Scale:
                    return this.scale.HasValue;
                case SqlPartNames.Precision:
                    return this.precision.HasValue;
                case SqlPartNames.CollationName:
                    return this.collationName != null;

                default:
                    return base.OverrideIsPartAvailable(partName);
            }
        }

        /// <summary>
        /// For the nullable cases, .Value throws InvalidOperationException when the field is unset,
        /// so this relies on a prior true OverrideIsPartAvailable for the same name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override object OverrideGetPart(string partName)
        {
            switch (partName)
            {
                case SqlPartNames.IsNullable:
                    return this.isNullable.Value;
                case SqlPartNames.MaxLength:
                    return this.maxLength.Value;
                case SqlPartNames.Scale:
                    return this.scale.Value;
                case SqlPartNames.Precision:
                    return this.precision.Value;
                case SqlPartNames.CollationName:
                    return this.collationName;

                default:
                    return base.OverrideGetPart(partName);
            }
        }

        #endregion

        #region IsNullable

        private bool? isNullable;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public bool IsNullable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // GetPartValue receives the nullable field by ref together with the part name.
                // MaxLength, Scale and Precision read the same way, while CollationName passes its
                // string by value.
                return GetPartValue<bool>(ref this.isNullable, SqlPartNames.IsNullable);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.isNullable = value;
            }
        }

        #endregion

        #region MaxLength

        private long? maxLength;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public long MaxLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetPartValue<long>(ref this.maxLength, SqlPartNames.MaxLength);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.maxLength = value;
            }
        }

        #endregion

        #region Scale
        
        private int? scale;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public int Scale
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetPartValue<int>(ref this.scale, SqlPartNames.Scale);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.scale = value;
            }
        }

        #endregion
        #region Precision

        private int? precision;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public int Precision
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetPartValue<int>(ref this.precision, SqlPartNames.Precision);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.precision = value;
            }
        }

        #endregion
        #region CollationName

        private string collationName;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public string CollationName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetPartValue<string>(collationName, SqlPartNames.CollationName);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.collationName = value;
            }
        }

        #endregion

        #region IsAlias

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public bool IsAlias
        {
            // Compares the base system type ID with this type's own ID, both from SqlTypeBase. For
            // example, a type with ID 257 and SystemTypeID 231 is an alias, while one with ID 56
            // and SystemTypeID 56 is not.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // When the user-defined datatype type is built on a system-type, 
                // the type is recognized as an alias type.
                return SystemTypeID != (int)ID;
            }
        }

        #endregion

        #region HasDefault, DefaultID

        /// <summary>
        /// Three states: -1 (the initial value) means not known, 0 makes HasDefault false, and a
        /// positive ID makes it true.
        /// </summary>
        private const int DefaultDefaultID = -1;
        private int defaultID = DefaultDefaultID;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public bool HasDefault
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Any negative ID makes the part unavailable, not just -1. For example, DefaultID
                // 0 gives false and 12 gives true.
                if (defaultID < 0)
                    throw new PartNotAvailableException(SqlPartNames.HasDefault, this);

                return defaultID > 0;
            }
        }

        private SqlDefault defaultRef;

        internal int DefaultID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return defaultID;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Storing a new ID clears defaultRef, so a cached SqlDefault cannot outlive the ID
                // it belonged to.
                defaultID = value;
                this.defaultRef = null;
            }
        }

        #endregion

        #region HasRule, RuleID

        /// <summary>
        /// Same three-state encoding as DefaultID: negative means unknown, 0 means no rule, and a
        /// positive value means a rule ID is set.
        /// </summary>
        private const int DefaultRuleID = -1;
        private int ruleID = DefaultRuleID;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public bool HasRule
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Mirrors HasDefault: RuleID -1 throws PartNotAvailableException, 0 returns false,
                // and 7 returns true.
                if (ruleID < 0)
                    throw new PartNotAvailableException(SqlPartNames.HasRule, this);

                return ruleID > 0;
            }
        }

        private SqlRule ruleRef;

        internal int RuleID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ruleID;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Clears ruleRef for the same reason the DefaultID setter clears defaultRef.
                ruleID = value;
                this.ruleRef = null;
            }
        }
        #endregion
    }
}
