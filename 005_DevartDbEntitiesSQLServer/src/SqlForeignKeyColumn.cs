/*
 * Models one column pair of a foreign key and stores each side either as a cached column object or
 * as a numeric column ID. Each getter returns the cached column if it has one. Otherwise it looks
 * up the stored ID in a table's Columns collection and caches the result. Setting a column records
 * its ID. Setting an ID clears the cache, so the next get looks the column up again.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
    public sealed class SqlForeignKeyColumn : SqlGenericEntity
    {
        /// <summary>
        /// Cache for ParentColumnRef, whose ID lives in childColumnID.
        /// </summary>
        private SqlColumn child_column;
        /// <summary>
        /// Cache for ReferencedColumnRef, whose ID lives in parentColumnID.
        /// </summary>
        private SqlColumn parent_column;
        public override string EntityType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "ForeignKeyColumn"; }
        }

        /// <summary>
        /// This entity has no Name part of its own.
        /// </summary>
        protected internal override bool IsNameSupported {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return false; }
        }

        public SqlColumn ParentColumnRef {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (child_column != null)
                    return child_column;
                // An ID of -1 means no column has been assigned, which is reported as an
                // unavailable part.
                if (childColumnID < 0)
                    throw new PartNotAvailableException("ParentColumnRef", this);

                // Parent must be a SqlForeignKey. The column is searched for in the Columns of the
                // foreign key's own parent table.
                SqlForeignKey foreignKey = (SqlForeignKey) Parent;
                IDbEntity table = foreignKey.Parent;
                IDbEntityCollection columns = (IDbEntityCollection) table.GetPart("Columns");

                // An ID with no matching column raises DbEntityNotFoundException rather than
                // returning null.
                IDbEntity idbEntity = columns.GetEntityByID(childColumnID);
                if (idbEntity == null)
                    throw new DbEntityNotFoundException(childColumnID, string.Format(SqlEntitiesSR.EntityNotFoundByID, "Column", childColumnID));

                child_column = (SqlColumn) idbEntity;
                return child_column;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set {
                // Setting null clears only the cache and keeps the old ID, so a later get finds
                // the column again by that ID.
                if (value != null) {
                    if (!value.IsPartAvailable("ID"))
                        throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
                    // The entity's ID is narrowed to int. The column must already have its ID
                    // loaded, or the setter throws.
                    childColumnID = (int) value.ID;
                }
                this.child_column = value;
            }
        }

        public SqlColumn ReferencedColumnRef {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (parent_column != null)
                    return parent_column;
                if (parentColumnID < 0)
                    throw new PartNotAvailableException("ReferencedColumnRef", this);

                SqlForeignKey foreignKey = (SqlForeignKey) Parent;
                // Unlike ParentColumnRef, this looks in the table named by the foreign key's
                // TableRef, not in the key's parent.
                IDbEntity table = foreignKey.TableRef;
                IDbEntityCollection columns = (IDbEntityCollection) table.GetPart("Columns");

                IDbEntity idbEntity = columns.GetEntityByID(parentColumnID);
                if (idbEntity == null)
                    throw new DbEntityNotFoundException(parentColumnID, string.Format(SqlEntitiesSR.EntityNotFoundByID, "Column", parentColumnID));

                parent_column = (SqlColumn) idbEntity;
                return parent_column;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set {
                if (value != null) {
                    if (!value.IsPartAvailable("ID"))
                        throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
                    parentColumnID = (int) value.ID;
                }
                this.parent_column = value;
            }
        }

        /// <summary>
        /// Starts at -1, meaning unset, until a column or an ID is assigned.
        /// </summary>
        private int childColumnID = -1;
        internal int ParentColumnID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return childColumnID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { childColumnID = value; child_column = null; }
        }

        private int parentColumnID = -1;
        internal int ReferencedColumnID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return parentColumnID; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { parentColumnID = value; parent_column = null; }
        }
    }
}
