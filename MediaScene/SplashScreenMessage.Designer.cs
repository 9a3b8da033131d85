namespace MediaScene {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SplashScreenMessage {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SplashScreenMessage() {
        }

        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MediaScene.SplashScreenMessage", typeof(SplashScreenMessage).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Save app success.
        /// </summary>
        public static string App_Ready {
            get {
                return ResourceManager.GetString("App_Ready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connection Failed.
        /// </summary>
        public static string Connection_Failed {
            get {
                return ResourceManager.GetString("Connection_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Check data.
        /// </summary>
        public static string Data_Check {
            get {
                return ResourceManager.GetString("Data_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Licence check....
        /// </summary>
        public static string Key_Check {
            get {
                return ResourceManager.GetString("Key_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid key, please enter a valid key to continue.
        /// </summary>
        public static string Key_Invalid {
            get {
                return ResourceManager.GetString("Key_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à To continue subscribe to Bellabex network.
        /// </summary>
        public static string Key_Needed {
            get {
                return ResourceManager.GetString("Key_Needed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Licence subscription...
        /// </summary>
        public static string Key_Subscribe {
            get {
                return ResourceManager.GetString("Key_Subscribe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Licence is valid.
        /// </summary>
        public static string Key_Valid {
            get {
                return ResourceManager.GetString("Key_Valid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Incorrect authentication key.
        /// </summary>
        public static string Licence_Error1 {
            get {
                return ResourceManager.GetString("Licence_Error1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The licence is already used, the application will work in demo version.
        /// </summary>
        public static string Licence_ErrorAlreadyUse {
            get {
                return ResourceManager.GetString("Licence_ErrorAlreadyUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible to record the licence !
        ///The device which install the licence must be the one which run the app, check your rights for file and folder..
        /// </summary>
        public static string Licence_ErrorApp {
            get {
                return ResourceManager.GetString("Licence_ErrorApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible to write key file!
        ///Check your rights for file and folder.
        /// </summary>
        public static string Licence_ErrorEcriture {
            get {
                return ResourceManager.GetString("Licence_ErrorEcriture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid authentication key.
        /// </summary>
        public static string Licence_ErrorInvalide {
            get {
                return ResourceManager.GetString("Licence_ErrorInvalide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à You must be logged on the website!.
        /// </summary>
        public static string Licence_ErrorLogToWebsite {
            get {
                return ResourceManager.GetString("Licence_ErrorLogToWebsite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The licence has been correctly deleted, the app will work in demo version.
        /// </summary>
        public static string Licence_ErrorSuppr {
            get {
                return ResourceManager.GetString("Licence_ErrorSuppr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The licence is inactive, the app will work in demo version.
        /// </summary>
        public static string Licence_Inactif {
            get {
                return ResourceManager.GetString("Licence_Inactif", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Server error,  try again later.
        /// </summary>
        public static string Licence_ServerIssue {
            get {
                return ResourceManager.GetString("Licence_ServerIssue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à New version available.
        /// </summary>
        public static string Update_Available {
            get {
                return ResourceManager.GetString("Update_Available", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Update download...
        /// </summary>
        public static string Update_Download {
            get {
                return ResourceManager.GetString("Update_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Update check failed.
        /// </summary>
        public static string Update_Failed {
            get {
                return ResourceManager.GetString("Update_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Update available, please subscribe to Bellabex network.
        /// </summary>
        public static string Update_Needed {
            get {
                return ResourceManager.GetString("Update_Needed", resourceCulture);
            }
        }
    }
}
