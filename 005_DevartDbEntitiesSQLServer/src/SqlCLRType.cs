/*
 * Models a CLR user-defined type in the SQL Server metadata model. It adds length, fixed-length,
 * binary-ordering, type-name and ProgID parts to those of SqlTypeBase. Each part lives in a
 * nullable or string field that stays empty until an internal setter fills it. The three part
 * overrides answer, by part name, whether this type has the part, whether its field holds a value,
 * and the boxed value itself; names they do not know pass down to SqlTypeBase. The public getters
 * read through GetPartValue, and setting the assembly ID clears the cached assembly reference.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
    /// <summary>
    /// Sealed type entity whose Category is CLR; it cannot be derived further, so the parts below
    /// are the complete list beyond those SqlTypeBase provides.
    /// </summary>
    public sealed class SqlCLRType : SqlTypeBase
    {
        #region Entity Type

        public override string EntityType { [MethodImpl(MethodImplOptions.NoInlining)] get { return SQLServerEntityTypes.CLRType; } }

        #endregion

        #region Category

        sealed public override SqlTypeCategory Category { [MethodImpl(MethodImplOptions.NoInlining)] get { return SqlTypeCategory.CLR; } }

        #endregion

        #region MinimumServerVersion

        /// <summary>
        /// Version floor for this entity type: the 2005 minimum, the same version at which the 2005
        /// table in SqlTypeBase.Initialize first lists CLR as built in.
        /// </summary>
        protected override Version MinimumServerVersion { [MethodImpl(MethodImplOptions.NoInlining)] get { return SqlServerVersions.SQLServer2005Min; } }

        #endregion

        #region Parts Operations

        /// <summary>
        /// Claims six part names for this class. A listed name whose field is still empty is
        /// supported but not available, and any other name is judged by SqlTypeBase.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartSupported(string partName)
        {
            switch (partName)
            {
                case SqlPartNames.MaxLength:
                case SqlPartNames.IsFixedLength:
                case SqlPartNames.IsBinaryOrdered:
                case SqlPartNames.TypeFullName:
                case SqlPartNames.TypeQualifiedName:
                case SqlPartNames.ProgID:
                    return true;

                default:
                    return base.OverrideIsPartSupported(partName);
            }
        }

        /// <summary>
        /// A part counts as available once its field is set: nullable fields by HasValue, string
        /// fields by being non-null. The stored value itself is never checked, so a MaxLength of 0
        /// is still available.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartAvailable(string partName)
        {
            switch (partName)
            {
                case SqlPartNames.MaxLength:
                    return this.maxLength.HasValue;
                case SqlPartNames.IsFixedLength:
                    return this.isFixedLength.HasValue;
                case SqlPartNames.IsBinaryOrdered:
                    return this.isBinaryOrdered.HasValue;
                case SqlPartNames.TypeFullName:
                    return this.typeFullName != null;
                case SqlPartNames.TypeQualifiedName:
                    return this.typeQualifiedName != null;
                case SqlPartNames.ProgID:
                    return this.progID != null;

                default:
                    return base.OverrideIsPartAvailable(partName);
            }
        }

        /// <summary>
        /// Boxes the stored value. For the nullable parts, .Value throws InvalidOperationException
        /// when the field is empty, so this expects a true OverrideIsPartAvailable for the same
        /// name first; string parts return the field as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override object OverrideGetPart(string partName)
        {
            switch (partName)
            {
                case SqlPartNames.MaxLength:
                    return this.maxLength.Value;
                case SqlPartNames.IsFixedLength:
                    return this.isFixedLength.Value;
                case SqlPartNames.IsBinaryOrdered:
                    return this.isBinaryOrdered.Value;
                case SqlPartNames.TypeFullName:
                    return this.typeFullName;
                case SqlPartNames.TypeQualifiedName:
                    return this.typeQualifiedName;
                case SqlPartNames.ProgID:
                    return this.progID;

                default:
                    return base.OverrideGetPart(partName);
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
                // Passes the nullable field by ref, along with the part name, to GetPartValue;
                // IsFixedLength and IsBinaryOrdered read the same way.
                return GetPartValue<long>(ref this.maxLength, SqlPartNames.MaxLength);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.maxLength = value;
            }
        }

        #endregion

        #region IsFixedLength

        private bool? isFixedLength;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public bool IsFixedLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetPartValue<bool>(ref this.isFixedLength, SqlPartNames.IsFixedLength);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.isFixedLength = value;
            }
        }

        #endregion

        #region IsBinaryOrdered

        private bool? isBinaryOrdered;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public bool IsBinaryOrdered
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetPartValue<bool>(ref this.isBinaryOrdered, SqlPartNames.IsBinaryOrdered);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.isBinaryOrdered = value;
            }
        }

        #endregion

        #region TypeFullName

        private string typeFullName;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public string TypeFullName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Unlike the nullable parts, the string field is passed by value, so GetPartValue
                // receives only the current reference and cannot store into typeFullName;
                // TypeQualifiedName and ProgID follow the same pattern.
                return GetPartValue<string>(typeFullName, SqlPartNames.TypeFullName);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.typeFullName = value;
            }
        }

        #endregion

        #region TypeQualifiedName

        private string typeQualifiedName;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public string TypeQualifiedName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetPartValue<string>(typeQualifiedName, SqlPartNames.TypeQualifiedName);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.typeQualifiedName = value;
            }
        }

        #endregion

        #region ProgID

        private string progID;

        /// <summary>
        /// Metadata operation.
        /// </summary>
        public string ProgID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetPartValue<string>(progID, SqlPartNames.ProgID);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this.progID = value;
            }
        }

        #endregion

        #region AssemblyId

        /// <summary>
        /// Minus one marks an assembly ID that has not been set; any value is stored as given, with
        /// no check here.
        /// </summary>
        private const int DefaultAssemblyId = -1;
        private int assemblyId = DefaultAssemblyId;

        private SqlAssembly assemblyRef;

        internal int AssemblyId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return assemblyId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Changing the ID drops the cached assemblyRef, so it cannot keep pointing at the
                // assembly of the previous ID.
                assemblyId = value;
                this.assemblyRef = null;
            }
        }

        #endregion
    }
}
