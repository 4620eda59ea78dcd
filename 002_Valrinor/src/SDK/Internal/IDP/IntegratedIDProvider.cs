/*
 * Wraps an identity-provider implementation found by reflection. Create scans loaded
 * Assembly-CSharp assemblies for a public type in the Valrinor.SDK.IDP namespace whose name
 * matches the idp code, ignoring case, and instantiates it. The instance methods forward
 * Initialize, Login, Logout, Unregister and Refresh to that object by name, passing the caller's
 * Action<bool>, and the properties read accessToken, userId and isAuthorized the same way. The
 * code used at the last login is kept in PlayerPrefs: Login sets it, and Logout and Unregister
 * clear it. The static Initialize sets up Facebook when the shared data enables it.
 */
using System;
using System.Linq;
using System.Reflection;
using Valrinor.SDK.Editor;
using UnityEngine;
using Valrinor.Base;
using Valrinor.Base.Logger;

namespace Valrinor.SDK.Internal.IDP
{
    internal class IntegratedIDProvider
    {
        public string idpCode { get; private set; }
        /// <summary>
        /// Holds the matched implementation. It is null on an instance not built through Create,
        /// and then the getters return null or false.
        /// </summary>
        private System.Object impl { get; set; }
        private Type type { get; set; }


        public static void Initialize()
        {
            NZDebug.Verbose("IntegratedIDProvider::Initialize");
            if (NZSharedData.instance.useFacebook)
            {
                IntegratedIDProvider fb = Create(NZIdpAccount.NZIdpCode.Facebook);
                // The success flag is ignored here; only a log line is written.
                fb.Initialize(_ => { NZDebug.Verbose("FB Initialized"); });
            }
        }

        public static bool IsIntegrated(string idpCode)
        {
            // Only the Facebook code counts as integrated; every other code returns false.
            if (idpCode == NZIdpAccount.NZIdpCode.Facebook)
            {
                return true;
            }

            return false;
        }

        public static string lastIdpCode
        {
            get
            {
                // Returns the null default when no login has been recorded.
                string str = PlayerPrefs.GetString("NZ_LastIdpCode", null);
                return str;
            }
            private set
            {
                PlayerPrefs.SetString("NZ_LastIdpCode", value);
            }
        }

        public string accessToken
        {
            get
            {
                if (this.impl == null)
                {
                    return null;
                }
                // GetProperty returns null when the implementation has no public accessToken
                // property, and this line then throws. The value must also be a string, or the
                // cast fails.
                return (string)this.type.GetProperty("accessToken").GetValue(this.impl, new object[0]);
            }
        }
        public string userId
        {
            get
            {
                if (this.impl == null)
                {
                    return null;
                }
                return (string)this.type.GetProperty("userId").GetValue(this.impl, new object[0]);
            }
        }
        public bool isAuthorized
        {
            get
            {
                if (this.impl == null)
                {
                    return false;
                }
                return (bool)this.type.GetProperty("isAuthorized").GetValue(this.impl, new object[0]);
            }
        }

        public static IntegratedIDProvider Create(string idpCode)
        {
            IntegratedIDProvider provider = new IntegratedIDProvider();

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.FullName.Contains("Assembly-CSharp"))
                {
                    // Only public types in exactly this namespace are candidates. Because the
                    // comparison ignores case, a code "FACEBOOK" would match a type named
                    // Facebook.
                    var types = assembly.GetTypes().Where(x => x.IsPublic).Where(x=>x.Namespace == "Valrinor.SDK.IDP");
                    foreach (var type in types)
                    {
                        if (string.Compare(type.Name, idpCode, true) == 0)
                        {
                            provider.idpCode = idpCode;
                            provider.type = type;
                            // Activator.CreateInstance requires a public parameterless constructor
                            // on the implementation type.
                            provider.impl = Activator.CreateInstance(type);
                            return provider;
                        }
                    }
                }
            }

            NZDebug.Warning("IntegratedIDProvider::Create : impl not found / " + idpCode);
            // Callers receive null when no type matches.
            return null;
        }

        public void Initialize(Action<bool> callback)
        {
            NZDebug.Verbose("IntegratedIDProvider::Initialize" + this.idpCode);
            // Only Initialize catches reflection failures; Login, Logout, Unregister and Refresh
            // let them propagate to the caller.
            try
            {
                object[] param = new object[] { callback };
                // InvokeMember looks up a public instance method named Initialize that accepts the
                // single Action<bool> argument.
                this.type.InvokeMember("Initialize", BindingFlags.InvokeMethod, Type.DefaultBinder, impl, param);
            }
            catch (Exception e)
            {
                NZDebug.Error("IntegratedIDProvider::Initialize()");
                NZDebug.Exception(e);
            }
        }

        public void Login(Action<bool> callback)
        {
            NZDebug.Verbose("IntegratedIDProvider::Login" + this.idpCode);
            object[] param = new object[] { callback };
            this.type.InvokeMember("Login", BindingFlags.InvokeMethod, Type.DefaultBinder, impl, param);
            // The code is recorded as soon as the invoke returns, whatever the callback later
            // reports.
            lastIdpCode = idpCode;
        }

        public void Logout(Action<bool> callback)
        {
            NZDebug.Verbose("IntegratedIDProvider::Logout : " + this.idpCode);
            object[] param = new object[] { callback };
            this.type.InvokeMember("Logout", BindingFlags.InvokeMethod, Type.DefaultBinder, impl, param);
            lastIdpCode = null;
        }

        public void Unregister(Action<bool> callback)
        {
            NZDebug.Verbose("IntegratedIDProvider::Unregister" + this.idpCode);
            object[] param = new object[] { callback };
            this.type.InvokeMember("Unregister", BindingFlags.InvokeMethod, Type.DefaultBinder, impl, param);
            lastIdpCode = null;
        }

        public void Refresh(Action<bool> callback)
        {
            NZDebug.Verbose("IntegratedIDProvider::Refresh" + this.idpCode);
            object[] param = new object[] { callback };
            // Refresh leaves the stored last code unchanged.
            this.type.InvokeMember("Refresh", BindingFlags.InvokeMethod, Type.DefaultBinder, impl, param);
        }
    }
}
