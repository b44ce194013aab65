#pragma warning disable 1591

namespace CydeLor.Droid {
    
    
    /// <summary>
    ///  Helper class that holds all assets the application has.
    ///  At runtime the Resource class is injected with all resources the application has.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
    public partial class Resource {


        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

    }
}
#pragma warning restore 1591
