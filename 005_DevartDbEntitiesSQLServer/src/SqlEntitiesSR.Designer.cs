namespace Devart.DbEntities.SQLServer {
    using System.Runtime.CompilerServices;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SqlEntitiesSR {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal SqlEntitiesSR() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Devart.DbEntities.SQLServer.SqlEntitiesSR", typeof(SqlEntitiesSR).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return resourceCulture;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CheckConstraintTableLevel {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("CheckConstraintTableLevel", resourceCulture);
            }
        }
        
        internal static string EntityMustHaveID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("EntityMustHaveID", resourceCulture);
            }
        }
        
        internal static string EntityMustHaveName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("EntityMustHaveName", resourceCulture);
            }
        }
        
        internal static string EntityNotFoundByID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("EntityNotFoundByID", resourceCulture);
            }
        }
        
        internal static string EntityNotSupportedByServer {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("EntityNotSupportedByServer", resourceCulture);
            }
        }
        
        internal static string IndexMustBeUnique {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("IndexMustBeUnique", resourceCulture);
            }
        }
        
        internal static string MaxServerVersionSupport {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("MaxServerVersionSupport", resourceCulture);
            }
        }
        
        internal static string MinServerVersionSupport {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("MinServerVersionSupport", resourceCulture);
            }
        }
        
        internal static string NotSupportedBuiltinType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("NotSupportedBuiltinType", resourceCulture);
            }
        }
        
        internal static string PartIsReadOnly {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("PartIsReadOnly", resourceCulture);
            }
        }
        
        internal static string ServerVersionNotSupported {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("ServerVersionNotSupported", resourceCulture);
            }
        }
        
        internal static string TypeIDMustBeGreaterZero {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("TypeIDMustBeGreaterZero", resourceCulture);
            }
        }
    }
}
