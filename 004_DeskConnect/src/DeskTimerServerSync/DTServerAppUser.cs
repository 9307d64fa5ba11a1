using System;
using System.Collections.Generic;

namespace DeskConnect.DeskTimerServerSync
{
    /// <summary>
    /// The appointments of a server user, with the rights and the category filter the server
    /// grants.
    /// </summary>
    public class DTServerAppUser : DTServerUser
    {
        public enum RIGHTS
        {
            ReadAll, ReadWrite, None
        };

        public enum CATEGORIES
        {
            alle = 0, normal = 1, normalund = 2, normalauser = 3, nur = 4
        };

        private readonly LinkedList<string> _categoriesAppointments = new LinkedList<string>();

        public RIGHTS RightsAppointment { get; set; }

        public CATEGORIES CategoryFilterAppointments { get; set; }

        public LinkedList<string> CategoriesAppointments
        {
            get { return _categoriesAppointments; }
        }

        /// <summary>
        /// Reads a USER line of the server, "name|appointment rights|category filter|todo
        /// rights", for example "u1|ReadWrite|alle|ReadAll"; null when it has not four parts.
        /// </summary>
        public static DTServerAppUser ParseDeskTimerServerUserStrings(string value)
        {
            if (value == null)
            {
                return null;
            }
            // A name containing '|' changes the part count and gives null.
            string[] userargs = value.Split('|');
            if (userargs.Length != 4)
            {
                return null;
            }
            DTServerAppUser user = new DTServerAppUser();
            user.Name = userargs[0];
            // The alias starts out equal to the name.
            user.Alias = user.Name;
            // Enum.Parse is case-sensitive, throws on an unknown name and also accepts a numeric
            // string such as "1".
            user.RightsAppointment = (RIGHTS)Enum.Parse(typeof(RIGHTS), userargs[1]);
            user.CategoryFilterAppointments = (CATEGORIES)Enum.Parse(typeof(CATEGORIES), userargs[2]);
            return user;
        }

        public String getRightsAsString(RIGHTS right)
        {
            switch (right)
            {
                case RIGHTS.None:
                    return "-";
                case RIGHTS.ReadAll:
                    return "lesen";
                case RIGHTS.ReadWrite:
                    return "lesen und schreiben";
                default:
                    // Reached by a numeric value that is not a named member.
                    return "?";
            }
        }

        public String getCategoryFilterAsString(CATEGORIES filter)
        {
            // Example: with ["A", "B"] and nur this gives "nur A, B". An empty list leaves nothing
            // after the prefix.
            string categories = String.Join(", ", CategoriesAppointments);
            switch (filter)
            {
                case CATEGORIES.alle:
                    return "alle";
                case CATEGORIES.normal:
                    return "ohne Kategorie";
                case CATEGORIES.normalund:
                    return "ohne Kategorie und " + categories;
                case CATEGORIES.normalauser:
                    return "ohne Kategorie außer " + categories;
                case CATEGORIES.nur:
                    return "nur " + categories;
                default:
                    return "?";
            }
        }
    }
}
