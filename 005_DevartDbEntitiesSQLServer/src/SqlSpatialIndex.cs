/*
 * Backing state and part plumbing for a spatial index. A null field means its part is not loaded.
 * The three Override methods map each part name to its field and defer any other name to the base
 * class. Partitions is built as a collection window. It draws on the database's Partitions
 * collection and a match test that keeps the partitions of this index on its parent object,
 * linking each one back as it is matched.
 */
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
    public sealed partial class SqlSpatialIndex : SqlIndexBase
    {
        #region Fields
        /// <summary>
        /// Nullable fields tell "not loaded" (null) apart from a real default such as 0 or false.
        /// </summary>
        private SqlSpatialIndexType? type;
        private string tesselationScheme;
        private double? bbXMin;
        private double? bbYMin;
        private double? bbXMax;
        private double? bbYMax;
        private SqlGridDensity? density1;
        private SqlGridDensity? density2;
        private SqlGridDensity? density3;
        private SqlGridDensity? density4;
        private int? cells_per_object;
        private int? fill_factor;
        private bool? pad_index;
        private bool? statistics_norecompute;
        private bool? allowRowLocks;
        private bool? allowPageLocks;
        /// <summary>
        /// -1 means no data space has been assigned.
        /// </summary>
        private int dataSpaceID = -1;
        private SqlDataSpace space = null;
        /// <summary>
        /// Filled either by the Partitions setter or by CreateWindowForPartitionsOnDatabase.
        /// </summary>
        private IDbEntityCollection collPartitions;
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartSupported(string partName)
        {
            // Every scalar part is supported whenever the entity is. Only Partitions depends on
            // the server version, being supported from the 2011 version up.
            switch (partName)
            {
                case "Type":
                case "TesselationScheme":
                case "BBoxXMin":
                case "BBoxYMin":
                case "BBoxXMax":
                case "BBoxYMax":
                case "Density1":
                case "Density2":
                case "Density3":
                case "Density4":
                case "CellsPerObject":
                case "FillFactor":
                case "IsPadded":
                case "StatisticsNoRecompute":
                case "AllowRowLocks":
                case "AllowPageLocks":
                return true;
                case "Partitions":
                return SqlServerVersions.IsSQLServer2011OrHigher(ServerInfo.Version);
                default:
                return base.OverrideIsPartSupported(partName);
            }
        }
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override bool OverrideIsPartAvailable(string partName) {
            switch (partName) {
                case "Type":
                // A part is available exactly when its field holds a value.
                return type != null;
                
                case "TesselationScheme":
                return tesselationScheme != null;

                case "BBoxXMin":
                return bbXMin != null;
                
                case "BBoxYMin":
                return bbYMin != null;

                case "BBoxXMax":
                return bbXMax != null;
                
                case "BBoxYMax":
                return bbYMax != null;

                case "Density1":
                return density1 != null;
                
                case "Density2":
                return density2 != null;

                case "Density3":
                return density3 != null;
                
                case "Density4":
                return density4 != null;

                case "CellsPerObject":
                return cells_per_object != null;
                
                case "FillFactor":
                return fill_factor != null;

                case "IsPadded":
                return pad_index != null;

                case "StatisticsNoRecompute":
                return statistics_norecompute != null;
                
                case "AllowRowLocks":
                return allowRowLocks != null;

                case "AllowPageLocks":
                return allowPageLocks != null;

                case "Partitions":
                return IsEntityCollectionAvailable(collPartitions);

                default:
                return base.OverrideIsPartAvailable(partName);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override object OverrideGetPart(string partName) {
            switch (partName) {
                case "Type":
                // Value throws InvalidOperationException on a null field, so a part must be
                // available before it is read here.
                return type.Value;
                
                case "TesselationScheme":
                // TesselationScheme is returned as stored, and may be null.
                return tesselationScheme;
                
                case "BBoxXMin":
                return bbXMin.Value;

                case "BBoxYMin":
                return bbYMin.Value;
                
                case "BBoxXMax":
                return bbXMax.Value;

                case "BBoxYMax":
                return bbYMax.Value;
                
                case "Density1":
                return density1.Value;
                
                case "Density2":
                return density2.Value;
                
                case "Density3":
                return density3.Value;

                case "Density4":
                return density4.Value;
                
                case "CellsPerObject":
                return cells_per_object.Value;

                case "FillFactor":
                return fill_factor.Value;
                
                case "IsPadded":
                return pad_index.Value;

                case "StatisticsNoRecompute":
                return statistics_norecompute.Value;
                
                case "AllowRowLocks":
                return allowRowLocks.Value;

                case "AllowPageLocks":
                return allowPageLocks.Value;

                case "Partitions":
                return collPartitions;

                default:
                return base.OverrideGetPart(partName);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IDbEntityCollection GetItemsFromDB()
        {
            // The source is the partition list of the whole database, not only this index's.
            return ExtensionsForIDbEntity.FindParent<SqlDatabase>(this, "Database").Partitions;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CompareItemInDB(IDbEntity x)
        {
            SqlPartition partition = (SqlPartition)x;
            // A partition belongs to this index when its IndexID equals this index's ID and its
            // ObjectID equals the parent's ID.
            if (partition.IndexID == this.ID && partition.ObjectID == this.Parent.ID)
            {
                // A match also sets the partition's IndexRef and ObjectRef as a side effect. The
                // parent must be an IDbTableEntity, or the cast throws.
                partition.IndexRef = this;
                partition.ObjectRef = (IDbTableEntity)this.Parent;
                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CreateWindowForPartitionsOnDatabase()
        {
            // Passes the database lookup and the match test to the window as delegates.
            DbEntityCollectionWindow window = new DbEntityCollectionWindow(this.GetItemsFromDB, this.CompareItemInDB);
            // Replaces whatever Partitions collection was held before.
            this.collPartitions = window;
        }
        #endregion
    }
}
