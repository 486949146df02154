namespace Devart.DbEntities {
    using System.Runtime.CompilerServices;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DbEntitiesSR {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DbEntitiesSR() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Devart.DbEntities.DbEntitiesSR", typeof(DbEntitiesSR).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static string EntitiesHaveSameID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("EntitiesHaveSameID", resourceCulture);
            }
        }
        
        internal static string OverrideGetPartNotImplemented {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("OverrideGetPartNotImplemented", resourceCulture);
            }
        }
        
        internal static string OverrideIsPartAvailableNotImplemented {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("OverrideIsPartAvailableNotImplemented", resourceCulture);
            }
        }
        
        internal static string PartNotAvailable {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("PartNotAvailable", resourceCulture);
            }
        }
        
        internal static string PartNotSupported {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("PartNotSupported", resourceCulture);
            }
        }
        
        internal static string ReadOnlyCollection {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return ResourceManager.GetString("ReadOnlyCollection", resourceCulture);
            }
        }
    }
}
