/*
 * Public properties of a spatial index, plus a set of constants for tessellation scheme names.
 * Each scalar getter passes its nullable backing field and part name to GetPartValue. Each
 * internal setter only stores the value, and a stored value is what makes the part available in
 * OverrideIsPartAvailable. DataSpaceRef and Partitions link the index to its storage and to its
 * partitions in the enclosing database.
 */
using System;
using System.Runtime.CompilerServices;

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// String constants for the four tessellation scheme names that TesselationScheme may hold.
  /// </summary>
  public static class SqlTesselationSchemes
  {
    public static readonly string GEOMETRY_GRID = "GEOMETRY_GRID";
    public static readonly string GEOMETRY_AUTO_GRID = "GEOMETRY_AUTO_GRID";
    public static readonly string GEOGRAPHY_GRID = "GEOGRAPHY_GRID";
    public static readonly string GEOGRAPHY_AUTO_GRID = "GEOGRAPHY_AUTO_GRID";
  }

    public sealed partial class SqlSpatialIndex : SqlIndexBase
    {
        #region Properties
        public override string EntityType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "SpatialIndex"; }
        }

        /// <summary>
        /// Spatial indexes need at least the SQL Server 2008 version.
        /// </summary>
        protected override Version MinimumServerVersion {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return SqlServerVersions.SQLServer2008Min; }
        }

        public SqlSpatialIndexType Type {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<SqlSpatialIndexType>(ref type, "Type"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { type = value; }
        }

        public string TesselationScheme {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<string>(tesselationScheme, "TesselationScheme"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { tesselationScheme = value; }
        }

        /// <summary>
        /// The four BBox properties hold the bounding box, one nullable field each, so each corner
        /// value is loaded and reported separately.
        /// </summary>
        public double BBoxXMin {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<double>(ref bbXMin, "BBoxXMin"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { bbXMin = value; }
        }

        public double BBoxYMin {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<double>(ref bbYMin, "BBoxYMin"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { bbYMin = value; }
        }

        public double BBoxXMax {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<double>(ref bbXMax, "BBoxXMax"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { bbXMax = value; }
        }
        
        public double BBoxYMax {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<double>(ref bbYMax, "BBoxYMax"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { bbYMax = value; }
        }

        /// <summary>
        /// Density1 to Density4 each hold one grid level's density in its own field and part.
        /// </summary>
        public SqlGridDensity Density1 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<SqlGridDensity>(ref density1, "Density1"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { density1 = value; }
        }

        public SqlGridDensity Density2 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<SqlGridDensity>(ref density2, "Density2"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { density2 = value; }
        }

        public SqlGridDensity Density3 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<SqlGridDensity>(ref density3, "Density3"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { density3 = value; }
        }

        public SqlGridDensity Density4 {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<SqlGridDensity>(ref density4, "Density4"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { density4 = value; }
        }

        /// <summary>
        /// CellsPerObject, FillFactor and the four flags that follow use the same nullable-field
        /// pattern as the properties above.
        /// </summary>
        public int CellsPerObject {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<int>(ref cells_per_object, "CellsPerObject"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { cells_per_object = value; }
        }

        public int FillFactor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<int>(ref fill_factor, "FillFactor"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { fill_factor = value; }
        }

        public bool IsPadded {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<bool>(ref pad_index, "IsPadded"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { pad_index = value; }
        }

        public bool StatisticsNoRecompute {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<bool>(ref statistics_norecompute, "StatisticsNoRecompute"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { statistics_norecompute = value; }
        }

        public bool AllowRowLocks {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<bool>(ref allowRowLocks, "AllowRowLocks"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { allowRowLocks = value; }
        }

        public bool AllowPageLocks {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetPartValue<bool>(ref allowPageLocks, "AllowPageLocks"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { allowPageLocks = value; }
        }

        public SqlDataSpace DataSpaceRef {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // A cached data space is returned without checking it against the current
                // dataSpaceID.
                if (space != null)
                    return space;
                if (dataSpaceID < 0)
                    throw new PartNotAvailableException("DataSpaceRef", this);

                // The data space is searched for in the enclosing database, not in the index's
                // parent table.
                SqlDatabase db = ExtensionsForIDbEntity.FindParent<SqlDatabase>(this, "Database");

                // Filegroups are searched first. Partition schemes are searched only if nothing
                // was found and the part is supported and loaded.
                if (db.IsPartAvailable("FileGroups"))
                    space = (SqlDataSpace) db.FileGroups.GetEntityByID(dataSpaceID);

                if (space == null && db.IsPartSupportedAndAvailable("PartitionSchemes"))
                    space = (SqlDataSpace) db.PartitionSchemes.GetEntityByID(dataSpaceID);

                // The error names "FileGroup" even when the ID was also searched for among
                // partition schemes.
                if (space == null)
                    throw new DbEntityNotFoundException(dataSpaceID, string.Format(SqlEntitiesSR.EntityNotFoundByID, "FileGroup", dataSpaceID));

                return space;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set {
                if (value != null) {
                    if (!value.IsPartAvailable("ID"))
                        throw new InvalidOperationException(string.Format(SqlEntitiesSR.EntityMustHaveID, value.EntityType));
                    // Assigning a data space records its ID. The entity must already have an ID
                    // loaded, or the setter throws.
                    dataSpaceID = (int) value.ID;
                }
                space = value;
            }
        }

        internal int DataSpaceID {
          [MethodImpl(MethodImplOptions.NoInlining)]
          get { return dataSpaceID; }
          [MethodImpl(MethodImplOptions.NoInlining)]
          set { dataSpaceID = value;  space = null; }
        }

    /// <summary>
    /// Whether Partitions is supported depends on the server version; see OverrideIsPartSupported.
    /// </summary>
    public IDbEntityCollection Partitions {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return GetPartValue<IDbEntityCollection>(collPartitions, "Partitions"); }
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal set { collPartitions = value; }
    }
        #endregion
    }
}
