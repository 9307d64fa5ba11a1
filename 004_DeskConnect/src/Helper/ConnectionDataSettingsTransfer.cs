/*
 * Copies connection details (address, user, password, save flag and cookies) from a ConnectionData
 * object into the application's default settings, and back again. Cookies are kept in settings as
 * a plain list and are rebuilt into a new cookie container on load, keyed by the stored address.
 */
using System.Net;
using System;
using DeskConnect.Properties;

namespace DeskConnect.Helper
{
    public class ConnectionDataSettingsTransfer
    {
        public static void TransferToSettings(ConnectionData source)
        {
            if (source != null)
            {
                Settings settings = Settings.Default;
                settings.syncentry_curl = source.Uri;
                settings.syncentry_cuser = source.User;
                settings.syncentry_cpwd = source.Password;
                settings.syncentry_csaveconnection = source.SaveConnection;
                // The stored list is cleared before copying, so cookies from an earlier save do
                // not remain when the source has no address or container.
                settings.CookieList.Clear();
                if (source.Uri != null && source.CookieContainer != null)
                {
                    CookieCollection cc = source.CookieContainer.GetCookies(new Uri(source.Uri));
                    if (cc != null)
                    {
                        foreach (Cookie c in cc)
                        {
                            settings.CookieList.Add(c);
                        }
                    }
                }
            }
        }

        public static ConnectionData TransferFromSettings(ConnectionData dest)
        {
            // A null dest is returned as null with settings untouched.
            if (dest != null)
            {
                Settings settings = Settings.Default;
                dest.Uri = settings.syncentry_curl;
                dest.User = settings.syncentry_cuser;
                dest.Password = settings.syncentry_cpwd;
                dest.SaveConnection = settings.syncentry_csaveconnection;

                // A fresh container replaces any existing one, so dest ends up holding only the
                // stored cookies.
                dest.CookieContainer = new CookieContainer();
                foreach (Cookie c in settings.CookieList)
                {
                    dest.CookieContainer.Add(new Uri(dest.Uri), c);
                }

            }
            return dest;
        }
    }
}
