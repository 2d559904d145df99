namespace Data_Acquisition.Properties {
    /// <summary>
    ///   一個宣告為強類型的資源類別，用以查詢當地語系化的
    ///   字串等等。
    /// </summary>
    // 這個類別是自動由 StronglyTypedResourceBuilder
    // 類別透過類似 ResGen 或 Visual Studio 的工具來產生。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // (利用 /str 選項)，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   取得這個類別所使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Data_Acquisition.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   針對使用這個強類型資源類別的所有資源查閱，覆寫目前執行緒的 CurrentUICulture
        ///   屬性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_About {
            get {
                object obj = ResourceManager.GetObject("button_About", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_About_gray {
            get {
                object obj = ResourceManager.GetObject("button_About_gray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_About_Hove {
            get {
                object obj = ResourceManager.GetObject("button_About_Hove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Help {
            get {
                object obj = ResourceManager.GetObject("button_Help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Help_Hove {
            get {
                object obj = ResourceManager.GetObject("button_Help_Hove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Home {
            get {
                object obj = ResourceManager.GetObject("button_Home", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Home_gray {
            get {
                object obj = ResourceManager.GetObject("button_Home_gray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Home_Hove {
            get {
                object obj = ResourceManager.GetObject("button_Home_Hove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Reader {
            get {
                object obj = ResourceManager.GetObject("button_Reader", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Reader_gray {
            get {
                object obj = ResourceManager.GetObject("button_Reader_gray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Reader_Hove {
            get {
                object obj = ResourceManager.GetObject("button_Reader_Hove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Rpt {
            get {
                object obj = ResourceManager.GetObject("button_Rpt", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Rpt_gray {
            get {
                object obj = ResourceManager.GetObject("button_Rpt_gray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_Rpt_Hove {
            get {
                object obj = ResourceManager.GetObject("button_Rpt_Hove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_User {
            get {
                object obj = ResourceManager.GetObject("button_User", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_User_gray {
            get {
                object obj = ResourceManager.GetObject("button_User_gray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 無法顯示的本機資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_User_Hove {
            get {
                object obj = ResourceManager.GetObject("button_User_Hove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
