/*
 * Full-text index entity that refers to its key index by ID. It finds that index lazily in its
 * parent's Indexes collection and caches it. It needs at least SQL Server 2000 and exposes neither
 * an ID nor a Name part.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
    public sealed class SqlFullTextIndex : SqlIndexBase
    {
        #region Fields
        /// <summary>
        /// -1 means no key index has been assigned.
        /// </summary>
        private int keyIndexID = -1;
        private SqlRelationalIndex index;
        #endregion

        #region Properties
        public override string EntityType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "FullTextIndex"; }
        }

        protected override Version MinimumServerVersion {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return SqlServerVersions.SQLServer2000Min; }
        }

    public SqlRelationalIndex KeyIndexRef {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get {
        if (index != null)
          return index;
        if (keyIndexID < 0)
          throw new PartNotAvailableException("KeyIndexRef", this);
        IDbEntity parent = Parent;
        // The key index is looked up among the indexes of the same parent object.
        IDbEntityCollection indexes = (IDbEntityCollection) parent.GetPart("Indexes");
        IDbEntity idbEntity = indexes.GetEntityByID(keyIndexID);
        // An ID with no matching index raises DbEntityNotFoundException.
        if (idbEntity == null)
          throw new DbEntityNotFoundException(keyIndexID, string.Format(SqlEntitiesSR.EntityNotFoundByID, "Index", keyIndexID));
        index = (SqlRelationalIndex) idbEntity;
        return index;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set {
        if (value != null) {
          if (!value.IsPartAvailable("ID"))
            throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
          // The ID goes through KeyIndexID, which clears the cache. The cache is set only after
          // that, on the next line; doing it the other way round would leave it null.
          KeyIndexID = (int) value.ID;
        }
        this.index = value;
      }
    }

        internal int KeyIndexID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return keyIndexID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { keyIndexID = value; index = null; }
        }

        /// <summary>
        /// With no ID part, this index cannot itself be found by ID the way it finds its key index.
        /// </summary>
        protected internal override bool IsIDSupported {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return false; }
        }

        protected internal override bool IsNameSupported {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return false; }
        }
        #endregion

    }
}
