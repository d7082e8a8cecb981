namespace ShareAPI.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ShareAPI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string fs_Cancel
        {
            get
            {
                return ResourceManager.GetString("fs_Cancel", resourceCulture);
            }
        }

        public static string fs_cat_Animals
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Animals", resourceCulture);
            }
        }

        public static string fs_cat_Autos
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Autos", resourceCulture);
            }
        }

        public static string fs_cat_Comedy
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Comedy", resourceCulture);
            }
        }

        public static string fs_cat_Education
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Education", resourceCulture);
            }
        }

        public static string fs_cat_Entertainment
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Entertainment", resourceCulture);
            }
        }

        public static string fs_cat_Film
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Film", resourceCulture);
            }
        }

        public static string fs_cat_Games
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Games", resourceCulture);
            }
        }

        public static string fs_cat_Howto
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Howto", resourceCulture);
            }
        }

        public static string fs_cat_Music
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Music", resourceCulture);
            }
        }

        public static string fs_cat_News
        {
            get
            {
                return ResourceManager.GetString("fs_cat_News", resourceCulture);
            }
        }

        public static string fs_cat_Nonprofit
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Nonprofit", resourceCulture);
            }
        }

        public static string fs_cat_People
        {
            get
            {
                return ResourceManager.GetString("fs_cat_People", resourceCulture);
            }
        }

        public static string fs_cat_Sports
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Sports", resourceCulture);
            }
        }

        public static string fs_cat_Tech
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Tech", resourceCulture);
            }
        }

        public static string fs_cat_Travel
        {
            get
            {
                return ResourceManager.GetString("fs_cat_Travel", resourceCulture);
            }
        }

        public static string fs_Desc_Hint
        {
            get
            {
                return ResourceManager.GetString("fs_Desc_Hint", resourceCulture);
            }
        }

        public static string fs_Next
        {
            get
            {
                return ResourceManager.GetString("fs_Next", resourceCulture);
            }
        }

        public static string fs_Password
        {
            get
            {
                return ResourceManager.GetString("fs_Password", resourceCulture);
            }
        }

        public static string fs_SignIn
        {
            get
            {
                return ResourceManager.GetString("fs_SignIn", resourceCulture);
            }
        }

        public static string fs_SignIn2
        {
            get
            {
                return ResourceManager.GetString("fs_SignIn2", resourceCulture);
            }
        }

        public static string fs_SignInFail
        {
            get
            {
                return ResourceManager.GetString("fs_SignInFail", resourceCulture);
            }
        }

        public static string fs_SignInFailWithouChannel
        {
            get
            {
                return ResourceManager.GetString("fs_SignInFailWithouChannel", resourceCulture);
            }
        }

        public static string fs_SignUp
        {
            get
            {
                return ResourceManager.GetString("fs_SignUp", resourceCulture);
            }
        }

        public static string fs_SignUp2
        {
            get
            {
                return ResourceManager.GetString("fs_SignUp2", resourceCulture);
            }
        }

        public static string fs_Tag_Hint
        {
            get
            {
                return ResourceManager.GetString("fs_Tag_Hint", resourceCulture);
            }
        }

        public static string fs_Title_Hint
        {
            get
            {
                return ResourceManager.GetString("fs_Title_Hint", resourceCulture);
            }
        }

        public static string fs_UserName
        {
            get
            {
                return ResourceManager.GetString("fs_UserName", resourceCulture);
            }
        }

        public static string fs_YouTube
        {
            get
            {
                return ResourceManager.GetString("fs_YouTube", resourceCulture);
            }
        }
    }
}
