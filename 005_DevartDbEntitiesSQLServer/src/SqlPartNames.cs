namespace Devart.DbEntities.SQLServer
{
    
    
    /// <summary>
    /// Part keys read by the type entities (SqlTypeBase, SqlPrimitiveType and SqlCLRType). Each
    /// value equals its name and matches the per-kind constants of the same name.
    /// </summary>
    internal static class SqlPartNames
    {
        
        public const string ID = "ID";
        
        public const string Types = "Types";
        
        public const string DataType = "DataType";
        
        public const string BaseDataType = "BaseDataType";
        
        public const string IsUserDefined = "IsUserDefined";
        
        public const string SystemTypeRef = "SystemTypeRef";
        
        public const string MaxLength = "MaxLength";
        
        public const string Precision = "Precision";
        
        public const string Scale = "Scale";
        
        public const string CollationName = "CollationName";
        
        public const string IsNullable = "IsNullable";
        
        public const string HasDefault = "HasDefault";
        
        public const string HasRule = "HasRule";
        
        public const string TypeFullName = "TypeFullName";
        
        public const string TypeQualifiedName = "TypeQualifiedName";
        
        public const string IsBinaryOrdered = "IsBinaryOrdered";
        
        public const string ProgID = "ProgID";
        
        public const string IsFixedLength = "IsFixedLength";
    }
}
